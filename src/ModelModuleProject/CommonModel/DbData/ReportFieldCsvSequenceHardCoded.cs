/*
 * Supplies a fixed CSV column sequence for report field import: SequenceInFile yields the two
 * values 1 and 2.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using CsvHelper;
using CsvHelper.Configuration;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows;

using System.Linq.Expressions;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class ReportFieldCsvSequenceHardCoded : AImportFormat
    {
        /// <summary>
        /// NotMapped keeps this computed value out of the database mapping.
        /// </summary>
        [NotMapped]
        public override int[] SequenceInFile
        {
            get
            {
                // A new array is built on every read, so a caller that changes it does not affect
                // later reads.
                var arrayFieldsFile = new ObservableCollection<int>();
                arrayFieldsFile.AddRange(
                    (new System.Collections.Generic.List<int>() {
                        1, 
                        2
                    }));
                return arrayFieldsFile.ToArray();
            }
        }
    }
}
