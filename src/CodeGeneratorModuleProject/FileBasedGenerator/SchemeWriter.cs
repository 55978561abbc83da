/*
 * Writes a CSV template for any type map. For each entry it writes the comment, then the type name
 * with one comma per mapped field, and it overwrites the file unless append is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public static class SchemeWriter
    {
        public static void WriteScheme<T, F>(string path, List<TypesToParams<T, F>> map, bool append = false)
        {
            var sb = new StringBuilder();

            foreach (var m in map)
            {
                Tool.Append(sb, "{0}", 0, true, m.Comment);
                Tool.Append(sb, "{0}", 0, false, m.Type.ToString());
                // Model in DefaultMap has two fields, so its row reads "Model,,".
                foreach (var f in m.FieldsMap)
                    Tool.Append(sb, ",", 0, false);

                Tool.Append(sb, "");
            }

            if (!append)
                File.WriteAllText(path, sb.ToString());
            else
                File.AppendAllText(path, sb.ToString());
        }
    }
}
