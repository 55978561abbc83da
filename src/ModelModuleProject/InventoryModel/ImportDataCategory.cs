/*
 * Sorts import results of one type into three lists: new records, duplicates and modified
 * duplicates. The lists are kept out of the Entity Framework model by NotMapped.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.ModelModuleProject.InventoryModel
{
    public class ImportDataCategory<T> : VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.IIportDataCategory<T>
    {

        /// <summary>
        /// All three lists start empty, so none is null unless a setter assigns null.
        /// </summary>
        public ImportDataCategory()
        {
            NewRecords = new List<T>();
            Duplicates = new List<T>();
            ModifiedDuplicates = new List<T>();
        }
        List<T> duplicates;
        [NotMapped]
        public List<T> Duplicates { get => duplicates; set => duplicates = value; }

        List<T> modifiedDuplicates;
        [NotMapped]
        public List<T> ModifiedDuplicates { get => modifiedDuplicates; set => modifiedDuplicates = value; }
        
        List<T> newRecords;
        [NotMapped]
        public List<T> NewRecords { get => newRecords; set => newRecords = value; }
    }
}
