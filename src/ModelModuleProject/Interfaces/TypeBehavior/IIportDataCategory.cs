/*
 * Holds imported records of T split into duplicates, modified duplicates and new records.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IIportDataCategory<T>
    {
        List<T> Duplicates { get; set; }

        List<T> ModifiedDuplicates { get; set; }

        List<T> NewRecords { get; set; }
    }
}
