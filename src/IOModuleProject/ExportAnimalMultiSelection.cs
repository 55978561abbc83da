/*
 * Defines an animal export with a fixed seventeen-column header that is built on first read and
 * then cached. Rows pass through unchanged, and no section labels are declared.
 */
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject
{
    public class ExportAnimalMultiSelection : IExportDefinitionService
    {
        string[] header;
        public string[] Header
        {
            get
            {
                if (header == null)
                {
                    // In the order of Animal.ToTable, whose rows are written as they come.
                    header = new string[] { 
                        "Animal Id", "Animal Name", "Blood", "Note", "Date of Birth", "Twin", "Printed Pedigree",
                        "Embriotransfer", "Race", "Sex", "Breeder", "Sire Id", "Sire Name", "Dam Id", "Dam Name",
                        "Sire dam Id","Sire dam Name"  };
                }
                return header;
            }
        }

        public string[] SelectData(string[] fullRow)
        {
            // Returns the same array instance, so the caller's row must already hold its cells in
            // header order.
            return fullRow;
        }

        /// <summary>
        /// Returns null rather than an empty dictionary.
        /// </summary>
        public Dictionary<int, string> Sections => null;
    }
}
