using System.Data;
using System.Data.SqlClient;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    /// <summary>
    /// The data of the species identification report (Report2.rdlc): one sample's row in ReportData.
    /// </summary>
    public class SIDataSet : DataSet
    {
        public SIDataSet()
        {
            DataSetName = "SIDataSet";
            Tables.Add(new DataTable("ReportData"));
        }

        public DataTable ReportData => Tables["ReportData"];
    }

    /// <summary>
    /// Holds the adapters of SIDataSet, as the data set designer's namespace of that name does.
    /// </summary>
    public static class SIDataSetTableAdapters
    {
        /// <summary>
        /// Fills ReportData from the SI database named by the SIDevConnectionString setting.
        /// </summary>
        public class ReportDataTableAdapter
        {
            public bool ClearBeforeFill { get; set; }

            /// <summary>
            /// Loads the sample whose SampleId is sampleId and returns the number of rows read.
            /// </summary>
            public int Fill(DataTable dataTable, string sampleId)
            {
                if (ClearBeforeFill)
                {
                    dataTable.Clear();
                }
                using (var connection = new SqlConnection(VELRATOR.Properties.Settings.Default.SIDevConnectionString))
                using (var command = new SqlCommand("SELECT * FROM dbo.Samples WHERE SampleId = @SampleId", connection))
                {
                    command.Parameters.AddWithValue("@SampleId", sampleId);
                    return new SqlDataAdapter(command).Fill(dataTable);
                }
            }
        }
    }
}

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// The data of the Clis animal report (Report1.rdlc): the Animals table.
    /// </summary>
    public class DataSet1 : DataSet
    {
        public DataSet1()
        {
            DataSetName = "DataSet1";
            Tables.Add(new DataTable("Animals"));
        }

        public DataTable Animals => Tables["Animals"];
    }

    public static class DataSet1TableAdapters
    {
        /// <summary>
        /// Fills Animals from the Clis database named by the ClisLocalConnectionString setting.
        /// </summary>
        public class AnimalsTableAdapter
        {
            public bool ClearBeforeFill { get; set; }

            public int Fill(DataTable dataTable)
            {
                if (ClearBeforeFill)
                {
                    dataTable.Clear();
                }
                using (var connection = new SqlConnection(VELRATOR.Properties.Settings.Default.ClisLocalConnectionString))
                using (var command = new SqlCommand("SELECT * FROM dbo.Animals", connection))
                {
                    return new SqlDataAdapter(command).Fill(dataTable);
                }
            }
        }
    }
}
