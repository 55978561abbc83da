/*
 * Builds DataColumns and DataTables with preset constraints, and renders DataTables or whole
 * DataSets as comma-separated text through Tool<string>.PrintCommaSepareted. Each printing method
 * catches its own exceptions, shows them in a message box and returns an empty string. A failure
 * in one table therefore yields no rows for that table, and the DataSet printout goes on with the
 * next table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;

namespace VELRATOR.IOModuleProject.Db.DisconnectedLayer
{
    public static class DisconnectedLayerTool
    {
        /// <summary>
        /// Builds a required, unique, read-only int key column. With autoInc, new rows get seed,
        /// seed+step and so on, for example 0, 1, 2 for the defaults. Without it, the caller must
        /// supply distinct non-null values.
        /// </summary>
        public static DataColumn ColumnPrimary(string name, string caption, int seed = 0, int step = 1, bool autoInc = true)
        {
            DataColumn col = new DataColumn(name, typeof(int));
            col.Caption = caption;
            col.ReadOnly = true;
            col.AllowDBNull = false;
            col.Unique = true;
            if (autoInc)
            {
                col.AutoIncrement = true;
                col.AutoIncrementSeed = seed;
                col.AutoIncrementStep = step;
            }

            return col;
        }

        /// <summary>
        /// A general column that is editable, accepts null and allows duplicates.
        /// </summary>
        public static DataColumn Column<T>(string name, string caption)
        {
            return new DataColumn(name, typeof(T))
            {
                Caption = caption,
                ReadOnly = false,
                AllowDBNull = true,
                Unique = false
            };
        }

        /// <summary>
        /// A required column whose values must be distinct, so adding a row with a duplicate or
        /// null value there throws.
        /// </summary>
        public static DataColumn ColumnUniqe<T>(string name, string caption)
        {
            return new DataColumn(name, typeof(T))
            {
                Caption = caption,
                ReadOnly = false,
                AllowDBNull = false,
                Unique = true
            };
        }

        /// <summary>
        /// AddRange rejects a column that already belongs to another table, so each DataColumn
        /// built above can be used in one table only.
        /// </summary>
        public static DataTable Table(string name, DataColumn[] columns)
        {
            DataTable dt = new DataTable(name);
            dt.Columns.AddRange(columns);
            return dt;
        }

        /// <summary>
        /// Copies every row into memory through a DataTableReader, trimming each value, and only
        /// then writes one comma-separated line per row. DBNull values print as empty text.
        /// </summary>
        public static string PrintTableRowsByDataReader(DataTable dt)
        {
            try
            {
                StringBuilder builder = new StringBuilder();

                DataTableReader rdr = dt.CreateDataReader();
                List<List<string>> list = new List<List<string>>();
                int row = 0;
                while (rdr.Read())
                {
                    list.Add(new List<string>());

                    for (int i = 0; i < rdr.FieldCount; i++)
                    {
                        list[row].Add(rdr.GetValue(i).ToString().Trim());
                    }
                    row++;
                }
                rdr.Close();
                foreach (List<string> slist in list)
                {
                    Tool<string>.PrintCommaSepareted(builder, slist);
                    builder.AppendLine();
                }

                return builder.ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return "";
            }
        }

        /// <summary>
        /// Same output as the reader variant, but it indexes Rows and Columns directly and does not
        /// trim values.
        /// </summary>
        public static string PrintTableRowsByRowsColumns(DataTable dt)
        {
            try
            {

                StringBuilder builder = new StringBuilder();
                List<List<string>> list = new List<List<string>>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new List<string>());
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        list[i].Add(dt.Rows[i][j].ToString());
                    }
                }
                foreach (List<string> slist in list)
                {
                    Tool<string>.PrintCommaSepareted(builder, slist);
                    builder.AppendLine();
                }

                return builder.ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return "";
            }




        }

        /// <summary>
        /// Writes the DataSet name line, one "Key k , Value v" line per extended property and a
        /// blank line. Each table then gets its name, a header line of column names and its rows
        /// from printRows.
        /// </summary>
        private static string PrintDataSet(DataSet ds, Func<DataTable, string> printRows)
        {
            try
            {
                StringBuilder builder = new StringBuilder();

                builder.AppendFormat("Dataset {0}", ds.DataSetName);
                builder.AppendLine();

                foreach (System.Collections.DictionaryEntry dicEn in ds.ExtendedProperties)
                {
                    builder.AppendFormat("Key {0} , Value {1}", dicEn.Key, dicEn.Value);
                    builder.AppendLine();
                }
                builder.AppendLine();
                foreach (DataTable dt in ds.Tables)
                {
                    builder.AppendLine(dt.TableName);
                    List<string> header = new List<string>();
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        header.Add(dt.Columns[j].ColumnName);
                    }
                    Tool<string>.PrintCommaSepareted(builder, header);
                    builder.AppendLine();
                    builder.Append(printRows(dt));


                }

                return builder.ToString();
            }
            catch (Exception e)
            {

                MessageBox.Show(e.ToString());
                return "";
            }
        }

        /// <summary>
        /// Uses the reader variant, so values in the printout are trimmed.
        /// </summary>
        public static string PrintDataSet(DataSet ds)
        {
            return PrintDataSet(ds, PrintTableRowsByDataReader);
        }
    }

}
