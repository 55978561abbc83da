/*
 * Defines a five-column sample report export: the header is built once and cached, and each row is
 * cut down to its first five cells.
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    public class ExportImport1Report : IExportDefinitionService
    {
        string[] header;
        public string[] Header
        {
            get
            {
                if (header == null)
                {
                    header = new string[] { "Sample Id", "Breeder Id", "Sample.Animal.IdStr", "Type", "Sample.Animal.Name" };
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            // A row shorter than five cells throws IndexOutOfRangeException; cells past index 4
            // are dropped.
            return new string[]{
                fullRow[0],
                fullRow[1],
                fullRow[2],
                fullRow[3],
                fullRow[4]
                };
        }

        public Dictionary<int, string> Sections => null;
    }
}
