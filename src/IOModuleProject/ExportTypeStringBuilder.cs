/*
 * Builds comma-separated text in memory and writes it to the file at path only during clean-up.
 * Configure opens a UTF-8 StreamWriter that truncates or appends as requested, and it creates the
 * StringBuilder that every write method appends to. CleanUp or CleanUpAsync writes the whole
 * buffer in one call and disposes the writer. Nothing reaches the file before that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.IOModuleProject
{
    public class ExportTypeStringBuilder<T> : AExportType<T>
        where T : VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.IStringTableConverter
    {
        private StreamWriter stream;
        private StringBuilder stringBuilder;

        public ExportTypeStringBuilder(IExportDefinitionService exportDefService) : base(exportDefService)
        {

        }

        protected override void Configure(bool append)
        {
            // append true adds to the end of an existing file, and false overwrites it.
            stream = new StreamWriter(path, append, Encoding.UTF8);
            stringBuilder = new StringBuilder();
        }

        protected override void CleanUp()
        {
            stream.Write(stringBuilder.ToString());
            stream.Dispose();
        }

        protected override async Task CleanUpAsync()
        {
            await stream.WriteAsync(stringBuilder.ToString());
            stream.Dispose();
        }

        protected override void WriteRow(Dictionary<int, string> sections,string[] row)
        {
            // Cells are joined by commas, and the last cell has no trailing comma. When sections
            // has an entry at index i, its label, a comma and a line break come first. Example:
            // row {1, x, y} with sections {1: S} gives 1,S, followed by a new line x,y. An empty
            // row throws because the last index is -1.
            int rowlength = row.Length;
            for (int i = 0; i < rowlength-1; i++)
            {
                if (sections != null)
                {
                    if (sections.Keys.Contains(i))
                    {
                        stringBuilder.AppendFormat("{0},{1}", sections[i], Environment.NewLine);
                    }
                }
                stringBuilder.AppendFormat("{0},", row[i]);
            }
            // The last cell is handled outside the loop, so its section label is checked
            // separately here.
            if (sections != null)
            {
                if (sections.Keys.Contains(rowlength - 1))
                {
                    stringBuilder.AppendFormat("{0},{1}", sections[rowlength - 1], Environment.NewLine);
                }
            }

            stringBuilder.Append(row[rowlength-1]);
            stringBuilder.Append(Environment.NewLine);
        }


        protected override void WriteColumn(string[] row)
        {
            // Each value goes on its own line, and all but the last are followed by a comma: {a,
            // b} gives a, and then b.
            int rowlength = row.Length;
            for (int i = 0; i < rowlength - 1; i++)
            {
                stringBuilder.AppendFormat("{0},", row[i]);
                stringBuilder.Append(Environment.NewLine);
            }
            stringBuilder.Append(row[rowlength - 1]);
            stringBuilder.Append(Environment.NewLine);

        }

        protected override void WriteHederColumnMix(string[] header, string[] row)
        {
            // Header and value alternate line by line: header {Id, Name} with row {1, x} gives the
            // lines Id, then 1, then Name, then x, and only the final value lacks a comma.
            if (header.Length != row.Length) throw new Exception("Header and row must have same length for this export to work.");
            int rowlength = row.Length;
            for (int i = 0; i < rowlength - 1; i++)
            {
                stringBuilder.AppendFormat("{0},", header[i]);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.AppendFormat("{0},", row[i]);
                stringBuilder.Append(Environment.NewLine);
            }

            stringBuilder.AppendFormat("{0},", header[rowlength - 1]);
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append(row[rowlength - 1]);
            stringBuilder.Append(Environment.NewLine);
        }

        protected override void WriteHeaderDataMixAsRow(Dictionary<int , string> sections, string[] header, string[] row)
        {
            if (header.Length != row.Length) throw new Exception("Header and row must have same length for this export to work.");
            int rowlength = row.Length;
            // This loop covers every index, so each line is header,value with no special last
            // case. A section label gets its own line before index i: sections {0: S} gives S,
            // then Id,1 then Name,x.
            for (int i = 0; i < rowlength; i++)
            {
                if (sections != null)
                {
                    if (sections.Keys.Contains(i))
                    {
                        stringBuilder.AppendFormat("{0},{1}", sections[i], Environment.NewLine);
                    }
                }
                stringBuilder.AppendFormat("{0},{1}{2}", header[i], row[i],Environment.NewLine);
            }
           
        }
    }

}
