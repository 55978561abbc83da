using System;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    /// <summary>
    /// Merged two colunms to one
    /// </summary>
    public class ColumnMerge : DataProcesor
    {
        private int _colId1;
        private int _colId2;

#region Constructor

        public ColumnMerge()
        {
            ProcesingFunction = MergeColumns12To1;
        }

#endregion

#region Properties

        public int ColumnId1
        {
            get { return _colId1; }
            set { _colId1 = value; }
        }

        public int ColumnId2
        {
            get { return _colId2; }
            set { _colId2 = value; }
        }

#endregion

        /// <summary>
        /// Merged two colunms to one
        /// </summary>
        protected void MergeColumns12To1()
        {
            // Both indices must lie inside Input, or a plain Exception is thrown.
            if (Input == null || ColumnId1 < 0 || ColumnId2 < 0 || ColumnId1 >= Input.Length || ColumnId2 >= Input.Length)
            {
                throw new Exception("parameters error");
            }

            var list = new List<string>();
            // Keeps every column except ColumnId2.
            // Example: {a,b,c,d,e} with ids 1 and 3 gives {a,b,c,e}.
            for (int i = 0; i <= ColumnId1; ++i)
            {
                list.Add(Input[i]);
            }
            for (int i = ColumnId1 + 1; i < Input.Length; ++i)
            {
                if (i != ColumnId2)
                {
                    list.Add(Input[i]);
                }
            }
            Procesed = list.ToArray();
            // Done after copying, with no separator: the example becomes {a,bd,c,e}.
            Procesed[ColumnId1] = Input[ColumnId1] + Input[ColumnId2];
        }
    }
}
