/*
 * Reads delimited text rows from a file for the base import flow: Initialize stores the path and
 * calls Configure to open a reader, ReadRow reads one line and splits it on the definition's
 * delimiter, and CleanUp closes the reader.
 */
using VELRATOR.IOModuleProject.Csv;
using System;
using System.IO;
using System.Text;
using System.Windows;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.IOModuleProject
{
    public class ImportTypeStream<T> : AImportType<T>
        where T : IStringTableConverter, new()
    {
        private StreamReader reader;
        private ILineSplitter splitter;
        
        public ImportTypeStream(IImportDefinitionService importDefService) : base(importDefService)
        {
           this.splitter = new LineSplitter();
        }
        protected override void Configure()
        {
            try
            {
                this.reader = new StreamReader(path, Encoding.Default);
            }
            catch (Exception ex)
            {
                // A failed open is reported and passed on, so the import does not go on without
                // a reader.
                MessageBox.Show(ex.ToString());
                throw;
            }
        }

        protected override string[] ReadRow()
        {
            // At end of file ReadLine returns null, and that null goes straight to Split; ReadType
            // stops only when Split returns null.
            string line = reader.ReadLine();
            string[] row = splitter.Split(line, importDefService.Delimiter);
            return row;
        }
        protected override void CleanUp()
        {
            // The null check lets Dispose run even if Configure never opened a reader.
            reader?.Dispose();
        }

    }
}
