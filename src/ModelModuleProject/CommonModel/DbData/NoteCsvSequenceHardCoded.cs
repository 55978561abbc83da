/*
 * Gives the import format a fixed file sequence of 1 then 2, rebuilt on every read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media.Animation;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class NoteCsvSequenceHardCoded : AImportFormat
    {
        /// <summary>
        /// Entity Framework skips this property, so no database column is expected for it.
        /// </summary>
        [NotMapped]
        public override int[] SequenceInFile
        {
            get
            {
                ObservableCollection<int> collectionWorkAround = new ObservableCollection<int>();
                collectionWorkAround.AddRange(new List<int>{1, 2});
                // Each read returns a new array, so a caller changing it leaves later reads
                // unaffected.
                return collectionWorkAround.ToArray();
            }
        }
    }
}
