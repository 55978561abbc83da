/*
 * Base for CSV writers. It holds the rows, delimiter, target path and a CSV save dialog.
 * WriteToPath turns each string array into one delimited line of a UTF-8 file. Subclasses decide
 * in Export where Path comes from: Exporter uses Path as already set, and DialogExporter takes it
 * from the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;


namespace VELRATOR.IOModuleProject.Csv
{
	public abstract class ExportCsv
    {
        protected Dialog dialog;
        string path;
        List<string[]> data;
        /// <summary>
        /// If never set, this is the char default '\0', and that character is then written between
        /// fields.
        /// </summary>
        char delimiter;

        public abstract void Export();

        public ExportCsv()
        {
            dialog = new Win32SaveDialog(FileType.Csv);
        }

        public string Path { get => path; set => path = value; }
        public List<string[]> Data { get => data; set => data = value; }
        public char Delimiter { get => delimiter; set => delimiter = value; }

        protected void WriteToPath()
        {
            if (Path == null) throw new Exception("Path is null");
            // FileMode.Create replaces an existing file. The StreamWriter takes the FileStream and
            // closes it when the using block ends.
            using (var sr = new StreamWriter(new FileStream(Path, FileMode.Create), Encoding.UTF8))
            {
                var sb = new StringBuilder();
                foreach (var lines in Data)
                {
                    for (int i = 0; i < lines.Count(); i++)
                    {
                        // Any field containing a comma or semicolon is wrapped in double quotes,
                        // whatever Delimiter is. The array entry itself is replaced, so Data is
                        // changed: a;b becomes "a;b".
                        if (lines[i].Contains(',') || lines[i].Contains(';'))
                        {
                            lines[i] = string.Format("\"{0}\"", lines[i]);
                        }
                    }
                    int j = 0;
                    foreach (var str in lines)
                    {
                        // The delimiter follows every field but the last: {"x","y","z"} with ';'
                        // gives x;y;z. An empty array gives an empty line.
                        if (j != lines.Length - 1)
                        {
                            sb.AppendFormat("{0}{1}", str, Delimiter);
                        }
                        else
                        {
                            sb.AppendFormat("{0}", str);
                        }
                        j++;
                    }
                    sr.WriteLine(sb.ToString());
                    // Reusing one builder needs this reset; without it each line would repeat all
                    // earlier lines.
                    sb.Clear();
                }
            }
        }
    }
}
