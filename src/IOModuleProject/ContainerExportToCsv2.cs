/*
 * Supplies the CSV header row and row selection for exporting containers: the header lists six
 * columns (Id, Name, Description, Height, Width, Depth), each row passes through unchanged, and
 * there are no sections.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.IOModuleProject
{
    public class ContainerExportToCsv2: IExportDefinitionService
    {

        string[] header;
        [NotMappedAttribute]
        public string[] Header
        {
            get
            {
                // The header array is built on first read and cached, so every call returns the
                // same array instance.
                if (header == null)
                {
                    header = new string[] { "Id", "Name", "Description", "Height", "Width", "Depth" };
                }
                return header;
            }
        }
        string[] IExportDefinitionService.SelectData(string[] fullRow)
        {
            return fullRow;
        }

     
        public Dictionary<int, string> Sections
        {
            // Returns null rather than an empty dictionary.
            get { return null; }
        }

    }
}
