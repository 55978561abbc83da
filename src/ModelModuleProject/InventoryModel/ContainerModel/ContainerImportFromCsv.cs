/*
 * Declares that container CSV rows are read from columns 0 to 4 in order, returning a new
 * five-element array on each read.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace VELRATOR.ModelModuleProject.InventoryModel.ContainerModel
{
    public class ContainerImportFromCsv : AImportFormat
    {
        [NotMappedAttribute]
        public override int[] SequenceInFile
        {
            get
            {
                return Enumerable.Range(0, 5).ToArray();
            }
        }
    }
}
