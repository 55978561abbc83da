/*
 * Collects the distinct non-null values of one input column. The constructor registers
 * DistinctValuesFromDictionariesColumns as ProcesingFunction and stores the column index. Each
 * call parses the cell at that index and appends the value only if it is new.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class DistinctValuesList : DataProcesor
    {
        private int index;

        public DistinctValuesList(int index)
        {
            this.Distinct = new List<string>();
            ProcesingFunction = this.DistinctValuesFromDictionariesColumns;
            this.index = index;
        }
        private List<string> distinct;
        public List<string> Distinct
        {
            get
            {
                return distinct;
            }

            set
            {
                distinct = value;
            }
        }
        protected void DistinctValuesFromDictionariesColumns()
        {
            string str = Tool.ParseStr(Input[index]);
            // Contains is a linear scan, so each row costs time proportional to the values already
            // kept; values keep the order they were first seen in.
            if (str != null && !Distinct.Contains(str))
            {
                Distinct.Add(str);
            }
        }
    }
}
