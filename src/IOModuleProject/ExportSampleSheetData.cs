/*
 * Defines the data block of a sample sheet export: eight cached column names, a row mapper that
 * picks eight cells from a wider row, and one section label.
 */
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    public class ExportSampleSheetData : IExportDefinitionService
    {
        string[] header;
        public string[] Header
        {
            get
            {
                if (header == null)
                {
                    header = new string[] {
                        "Sample_ID",
                        "Sample_Name",
                        "Sample_Plate",
                        "Sample_Well",
                        "SentrixBarcode_A",
                        "SentrixPosition_A",
                        "Gender",
                        "Sample_G",
                    }; 
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            // Cell 4 is skipped: cells 0–3 fill the first four columns and cells 5–8 the last
            // four, so the row needs at least nine cells.
            var newRow = new string[]
            {
                fullRow[0],
                fullRow[1],
                fullRow[2],
                fullRow[3],
                fullRow[5],
                fullRow[6],
                fullRow[7],
                fullRow[8],
            };
            return newRow;
        }

        /// <summary>
        /// A new dictionary is built on every read.
        /// </summary>
        public Dictionary<int, string> Sections => new Dictionary<int, string> { { 0, "[Data]" } };
    }
}
