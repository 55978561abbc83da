/*
 * Describes a three-column export: a fixed header of Id, Name and Description, each data row cut
 * down to its first three cells, and no section labels.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;


namespace VELRATOR.IOModuleProject
{
    public class ContainerExportToCsv1 : IExportDefinitionService
    {
        private string[] header;
        [NotMapped]
        public string[] Header
        {
            get
            {
                if(header == null)
                {
                    // Built on first read and reused after that.
                    header = new string[] { "Id", "Name", "Description"};
                }
                return header;
            }
        }

        string[] IExportDefinitionService.SelectData(string[] fullRow)
        {
            // A row with fewer than three cells throws IndexOutOfRangeException.
            return new string[] { fullRow[0], fullRow[1], fullRow[2]};
        }

        public Dictionary<int, string> Sections
        {
            get
            {
                return null;
            }
        }
    }
}
