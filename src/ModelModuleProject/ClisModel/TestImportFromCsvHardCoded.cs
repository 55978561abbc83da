/*
 * Gives a fixed ten-entry column order for a test CSV import, which is the same count as the ten
 * TestImport0Headers headers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestImportFromCsvHardCoded : AImportFormat
    {
        [NotMapped]
        public override int[] SequenceInFile
        {
            get
            {
                // A new array is built on every read, so changing one returned copy never alters a
                // later one.
                ObservableCollection<int> oc = new ObservableCollection<int>();
                Tool.AddRange(oc, new List<int>()
                {
                    /*    0 */ 3,
                    /*    1 */ 1,
                    /*    2 */ 2,
                    /*    3 */ 16,
                    /*    4 */ 14,
                    /*    5 */ 20,
                    /*    6 */ 21,
                    /*    7 */ 23,
                    /*    8 */ 24,
                    /*    9 */ 32
                });
                return oc.ToArray();
            }
        }
    }
}
