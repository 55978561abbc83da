/*
 * Gives a fixed twelve-entry column order for a sample CSV import, which is the same count as the
 * twelve SampleImport0Headers headers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class SampleImportFromCsvHardCoded : AImportFormat
    {
        [NotMapped]
        public override int[] SequenceInFile
        {
            get
            {
                // A new collection and array are built on every read, so each caller gets its own
                // copy and changing it affects no later read.
                ObservableCollection<int> oc = new ObservableCollection<int>();
                Tool.AddRange(oc, new List<int>()
                {
                    /*    0 */ 3,
                    /*    1 */ 1,
                    /*    2 */ 2,
                    /*    3 */ 25,
                    /*    4 */ 5,
                    /*    5 */ 27,
                    /*    6 */ 28,
                    /*    7 */ 33,
                    /*    8 */ 8,
                    /*    9 */ 10,
                    /*   10 */ 11,
                    /*   11 */ 7
                });
                return oc.ToArray();
            }
        }
    }
}
