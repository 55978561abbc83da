using System;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    /// <summary>
    /// Sample list export with twelve headers.
    /// </summary>
    public class ExportSampleMultiSelection : IExportDefinitionService
    {
        string[] header;
        public string[] Header
        {
            get
            {
                if (header == null)
                {
                    // In the order of Sample.ToTable, whose twelve cells SelectData copies.
                    header = new string[] { 
                        "Sample Id", 
                        "Breeder Id", 
                        "Animal Id", 
                        "Type", 
                        "Animal Name", 
                        "Collection Date",
                        "Admission Date" , 
                        "Deadline Date",
                        "Quantity",  
                        "DNA Concentration", 
                        "Isolate Quantity", 
                        "Note" ,
                    };
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            // The array matches the 12 headers. The loop copies indexes 0 to 11, so the row needs
            // at least 12 values.
            var row =new string[12];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = fullRow[i];
            }
            return row; 
        }

        public Dictionary<int, string> Sections => null;
    }
}
