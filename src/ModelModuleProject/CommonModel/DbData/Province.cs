/*
 * Imports a province name from the first column of a text row. ToTable gives an empty row, and the
 * three-argument FromTable does nothing. ProvinceCsvSequenceHardCoded sets the column sequence to
 * the single entry 1.
 */
using Prism;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class Province : DictionaryEntity, IStringTableConverter
    {


        public string[] ToTable()
        {
            String[] str = new String[0];
            return str;
        }

        /// <summary>
        /// row must have at least one element, otherwise row[0] throws. step is not read.
        /// </summary>
        public void FromTable(string[] row, int step)
        {

            Name = Tool.ParseStr(row[0]);


        }

        public void FromTable(string[] row, int step, int counter)
        {

        }

    }

    public class ProvinceCsvSequenceHardCoded : AImportFormat
    {

        [NotMapped]
        public override int[] SequenceInFile
        {
            // Each read builds a new one-element array, so callers may change the array without
            // changing later results.
            get
            {
                ObservableCollection<int> seq = new ObservableCollection<int>();

                Tool.AddRange(seq, new List<int>
                {
                    1
                });

                return seq.ToArray();
            }
        }


    }
}
