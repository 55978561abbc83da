using System;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    /// <summary>
    /// Sample list export with thirteen headers.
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
                    header = new string[] { 
                        "Sample Id", 
                        "Breeder Id", 
                        "Type", 
                        "Status", 
                        "Collection Date",
                        "Admission Date" , 
                        "Isolation Date",
                        "Quantity",  
                        "DNA Concentration", 
                        "260280", 
                        "Isolate Validation", 
                        "Isolate Quantity", 
                        "Note" ,
                    };
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            // The array matches the 13 headers. The loop copies indexes 0 to 11, so the row needs
            // at least 12 values, and index 12 stays null.
            var row =new string[13];
            for (int i = 0; i < row.Length-1; i++)
            {
                row[i] = fullRow[i];
            }
            return row; 
        }

        public Dictionary<int, string> Sections => null;
    }
}
