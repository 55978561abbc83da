/*
 * Writes a scheme text covering every entry of DefaultMap.Map. For each entry it writes the
 * entry's Comment line, then its type name followed by one comma per mapped field, then a line
 * break. The result replaces the file at path, or is added to its end when append is true.
 */
using VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.DataGridTemplates;
using System;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public static class DataGridSchemeWriter
    {
        public static void WriteScheme(string path, bool append = false)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var type in DefaultMap.Map)
            {
                Tool.Append(sb, "{0}", 0, true, type.Comment);
                Tool.Append(sb, "{0}", 0, false, type.Type.ToString());
                foreach (var field in type.FieldsMap)
                {
                    // The field itself is not read; only the count of entries matters, which
                    // leaves one empty cell per field after the type name.
                    Tool.Append(sb, ",", 0, false);
                }
                Tool.Append(sb, "", 0, true);
            }

            if (!append)
            {
                System.IO.File.WriteAllText(path, sb.ToString());
            }
            else
            {
                System.IO.File.AppendAllText(path, sb.ToString());
            }
        }
    }
}
