/*
 * Maps Person objects onto a "Customer" DataTable with Id, Name and Surname columns. Id is listed
 * first, so the base class makes it the primary key.
 */
using VELRATOR.IOModuleProject.Db.DisconnectedLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace VELRATOR.ModelModuleProject.HRModel
{
    public class Customer : DisconnectedLayerTable<Person>
    {
        public Customer(List<Person> data) : base("Customer", data) { }

        protected override DataColumn[] DefineScheme()
        {
            return new List<DataColumn>()
            {
                DisconnectedLayerTool.ColumnPrimary("Id", "Id", 0, 1, true),
                DisconnectedLayerTool.Column<string>("Name", "Name"),
                DisconnectedLayerTool.Column<string>("Surname", "Surname"),
            }.ToArray();
        }

        protected override void MapRow(DataRow row, Person obj)
        {
            try
            {
                // These column names must match the strings in DefineScheme. If mapping fails, the
                // message is shown and the base class still adds the row with whatever values were
                // set.
                row["Id"] = obj.Id;
                row["Name"] = obj.Name;
                row["Surname"] = obj.Surname;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
