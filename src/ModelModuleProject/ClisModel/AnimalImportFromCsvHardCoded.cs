/*
 * Returns a fixed column order of thirteen indexes for animal import. A new array is built on
 * every read, so a caller changing one copy leaves later reads untouched.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class AnimalImportFromCsvHardCoded : AImportFormat
    {
        [NotMapped]
        public override int[] SequenceInFile
        {
            get
            {
                ObservableCollection<int> list = new ObservableCollection<int>();
                list.AddRange(new List<int>() { 3, 4, 35, 34, 39, 38, 17, 19, 18, 29, 12, 26, 31 });
                return list.ToArray();
            }
        }
    }
}
