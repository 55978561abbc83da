/*
 * Builds an in-memory DataTable from a list of objects. The constructor asks the subclass for its
 * columns through DefineScheme, makes the first column the primary key, and then copies each item
 * into a new row through MapRow. A subclass supplies only the schema and the mapping for one row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace VELRATOR.IOModuleProject.Db.DisconnectedLayer
{
    public abstract class DisconnectedLayerTable<T>
    {
        private DataTable _table;

        protected abstract DataColumn[] DefineScheme();
        protected abstract void MapRow(DataRow row, T obj);

        
        public DisconnectedLayerTable(string name, List<T> data)
        {
            // DefineScheme and MapRow run here, inside the base constructor, so they execute
            // before any field initialisers or constructor body of the subclass.
            CreateTable(name, data);
        }

        public DataTable Table
        {
            get => _table;
            private set => _table = value;
        }
        private void CreateTable(string name,List<T> data)
        {
            Table = DisconnectedLayerTool.Table(name, DefineScheme());
            // The first column returned by DefineScheme becomes the key, so its position matters,
            // and two items with the same key value make Rows.Add throw.
            Table.PrimaryKey = new DataColumn[] { Table.Columns[0]};

            if (data is null == false)
            {
                SeedData(data);
            }

        }
        protected virtual void SeedData(List<T> data)
        {
            // A failing item ends seeding. Rows added before it stay in the table, and the
            // exception is shown in a message box instead of reaching the caller.
            try
            {
                foreach (var item in data)
                {
                    DataRow row = Table.NewRow();
                    MapRow(row, item);
                    Table.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
