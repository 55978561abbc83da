/*
 * Writes export rows to the file at path through a CsvHelper writer, with commas as delimiters and
 * fields trimmed. Configure must run first: it opens the FileStream and wraps it in a UTF-8
 * StreamWriter and then a CsvWriter, and every write method uses these three fields. The write
 * methods emit records in different layouts. CleanUp or CleanUpAsync then disposes the chain, and
 * no further writes can go through it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.IOModuleProject
{
    public class ExportTypeCsvHelper<T> : AExportType<T>
        where T : IStringTableConverter
    {
        private FileStream fileStream;

        private StreamWriter stream;
        private CsvWriter csvWriter;

        public ExportTypeCsvHelper(IExportDefinitionService exportDefService) : base(exportDefService)
        {

        }

        protected override void Configure(bool append)
        {
            // Without append an existing file is truncated; with append, new records go after its
            // current end.
            if (!append)
            {
                fileStream = new FileStream(path,FileMode.Create);
                
            }
            else
            {
                fileStream = new FileStream(path,FileMode.Append);
            }
            // The StreamWriter holds the UTF-8 encoding of what this writer emits.
            stream = new StreamWriter(fileStream, Encoding.UTF8);
            csvWriter = new CsvWriter(stream);
            csvWriter.Configuration.TrimOptions = TrimOptions.Trim;
            csvWriter.Configuration.HasHeaderRecord = true;
            csvWriter.Configuration.Delimiter = ",";
            csvWriter.Configuration.CultureInfo = CultureInfo.CurrentCulture;
        }

        protected override void WriteRow(System.Collections.Generic.Dictionary<int, string> sections, string[] row)
        {
            // sections is ignored here, and each cell becomes one field of a single record.
            foreach(string str in row)
            {
                csvWriter.WriteField(str);
            }
            csvWriter.NextRecord();
        }

        protected override void CleanUp()
        {
            // Disposed from the outermost writer to the innermost stream, so each writer is
            // released before the stream it writes into.
            csvWriter.Dispose();
            stream.Dispose();
            fileStream.Dispose();
        }

        protected override async Task CleanUpAsync()
        {
            // Flushes buffered records asynchronously, then CleanUp disposes the writers
            // synchronously.
            await csvWriter.FlushAsync();
            CleanUp();
        }

        protected override void WriteColumn(string[] row)
        {
            // Each value is its own record, so row {a, b} gives the line a and then the line b.
            foreach (string str in row)
            {
                csvWriter.WriteField(str);
                csvWriter.NextRecord();
            }          
        }

        protected override void WriteHederColumnMix(string[] header, string[] row)
        {
            // The lengths are checked before anything is written, so a mismatch leaves the output
            // untouched.
            if (header.Length != row.Length) throw new Exception("Header and row must have same length for this export to work.");
            int itr = 0;
            // Header and value alternate, one per record: header {Id, Name} with row {1, x} gives
            // Id, 1, Name and x on four lines.
            foreach (string str in row)
            {
                csvWriter.WriteField(header[itr]);
                csvWriter.NextRecord();
                csvWriter.WriteField(str);
                csvWriter.NextRecord();
                itr++;
            }

        }

        protected override void WriteHeaderDataMixAsRow(System.Collections.Generic.Dictionary<int, string> sections, string[] header, string[] row)
        {
            if (header.Length != row.Length) throw new Exception("Header and row must have same length for this export to work.");
            int itr = 0;
            // Each header and its value share one record, so the same input gives Id,1 and then
            // Name,x; sections is ignored.
            foreach (string str in row)
            {
                csvWriter.WriteField(header[itr]);
                csvWriter.WriteField(str);
                csvWriter.NextRecord();
                itr++;
            }
        }
    }

}
