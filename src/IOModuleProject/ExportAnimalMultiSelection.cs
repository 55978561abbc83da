using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    /// <summary>
    /// Animal list export; rows are written as given, so the column order must match this header.
    /// </summary>
    public class ExportAnimalMultiSelection : IExportDefinitionService
    {
        string[] header;
        public string[] Header
        {
            get
            {
                // The header is built on first use and the same array is returned afterwards.
                if (header == null)
                {
                    header = new string[] { 
                        "Animal Id", "Animal Name", "Date of Birth", "Race","Sex", "Embriotransfer" , "Breeder" , 
                        "Twin", "Printed Pedigree", "Blood", "Note", "Sire Id", "Sire Name", "Dam Id", "Dam Name",
                        "Sire dam Id","Sire dam Name"  };
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            return fullRow;
        }

        /// <summary>
        /// No section markers are written for this export.
        /// </summary>
        public Dictionary<int, string> Sections => null;
    }
}
