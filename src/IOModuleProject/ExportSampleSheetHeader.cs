/*
 * Defines the header block of a sample sheet export: five cached row names, rows passed through
 * unchanged, and two section labels.
 */
using Prism.Logging;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    public class ExportSampleSheetHeader : IExportDefinitionService
    {
        string[] header;
        public string[] Header
        {
            get
            {
                if (header == null)
                {
                    header = new string[] {
                        "INVESTIGATOR NAME",
                        "PROJECT NAME",
                        "EXPERIMENT NAME",
                        "DATE",
                        "A",
                    }; 
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            return fullRow;
        }

        /// <summary>
        /// Keys 0 and 4 are the positions of "INVESTIGATOR NAME" and "A" in Header; a new
        /// dictionary is built on every read.
        /// </summary>
        public Dictionary<int, string> Sections => new Dictionary<int, string> { { 0, "[Header]" }, { 4, "[Manifests]" } };
    }
}
