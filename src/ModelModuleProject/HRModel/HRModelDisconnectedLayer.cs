/*
 * Builds an in-memory DataSet with one customer table made from two sample Person objects and tags
 * it in ExtendedProperties with a creation time, a fresh Guid and a company string. Print returns
 * the DataSet as text through DisconnectedLayerTool.PrintDataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace VELRATOR.ModelModuleProject.HRModel
{
    // Disconnected Laywers Model
    public class HRModelDisconnectedLayer
    {
        public DataSet HRDS;
        public HRModelDisconnectedLayer()
        {
            HRDS = new DataSet("Human Resources model");

            // The time stamp and the id differ for each new instance.
            HRDS.ExtendedProperties["TimeStamp"] = DateTime.Now;
            HRDS.ExtendedProperties["id"] = Guid.NewGuid();
            HRDS.ExtendedProperties["Company"] = "DORTETIX";

            List<Person> ppl = new List<Person>() {
                new Person() { Id = 0, Name = "Jhon", Surname = "Snow" },
                new Person() { Id = 1, Name = "Mad", Surname = "Max" } };

            Customer c = new Customer(ppl);
            HRDS.Tables.Add(c.Table);
        }
        public string Print()
        {
            return IOModuleProject.Db.DisconnectedLayer.DisconnectedLayerTool.PrintDataSet(HRDS);
        }
    }
}
