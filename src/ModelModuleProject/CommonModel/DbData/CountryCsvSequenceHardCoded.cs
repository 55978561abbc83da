/*
 * Supplies a fixed column order of 1, 2, 3 for importing countries from CSV. Each read builds a
 * fresh array, and NotMapped keeps the property out of the database mapping.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class CountryCsvSequenceHardCoded : AImportFormat
    {
        [NotMapped]
        public override int[] SequenceInFile
        {
            get
            {
                ObservableCollection<int> sequence = new ObservableCollection<int>();

                sequence.AddRange(new List<int>()
                {
                    1,
                    2,
                    3,
                });
                return sequence.ToArray();
            }
        }
    }
}
