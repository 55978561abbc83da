/*
 * Writes a CSV template for property rows from PropertyMap. For each entry it writes the comment,
 * then the type name followed by one comma per mapped field, and it overwrites the file unless
 * append is set.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator.Properties
{
    public static class PropSchemeWriter
    {
        public static void WriteScheme(string path, bool append = false)
        {
            var Map = PropertyMap.Map;
            var sb = new StringBuilder();
            // The leading newline keeps appended rows off the file's last existing line.
            sb.Append(Environment.NewLine);

            foreach(var m in Map)
            {
                Tool.Append(sb, "{0}", 0, true, m.Comment);
                Tool.Append(sb, "{0}", 0, false, m.Type.ToString());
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
