/*
 * Shared SqlClient connection handling for the typed data-access classes. Each open method assigns
 * cn a new connection built from connectionStr, and CloseConnection closes whatever cn holds. Read
 * uses its own separate connection to fetch named columns from the Animals table. The two test
 * helpers overwrite connectionStr before checking the builder output and calling Read.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading.Tasks;

namespace VELRATOR.IOModuleProject.Db.ConnectedLayer
{
    public abstract class CommonDAL<T> : DALBase<T>
    {
        public CommonDAL(string dbname) : base(dbname)
        {
        }

        public override void OpenConnection()
        {
            // Any error while opening is passed on to the caller, so cn is not left in use
            // unopened.
            try
            {
                // A new SqlConnection is created on every call and replaces any earlier cn.
                cn = new SqlConnection(connectionStr);
                cn.Open();
            }
            catch (Exception e)
            {
                // throw; rethrows the same exception with its original stack trace.
                throw;
            }
        }

        public override async Task OpenConnectionAsync()
        {
            try
            {
                cn = new SqlConnection(connectionStr);
                await cn.OpenAsync();
            }
            catch (Exception e)
            {
                throw;
            }
        }

        public override void CloseConnection()
        {
            // cn starts null, so this throws NullReferenceException if neither open method ran
            // first.
            cn.Close();
        }


        /// <summary>
        /// Runs Select * on dbo.Animals whatever T is. For each row, every named column is copied
        /// by ToString into the same array, so the array ends up with the last row's values. With
        /// no rows every entry stays null; an error shows a message box and returns null.
        /// </summary>
        public string[] Read(string[] columns)       
        {
            // This local cn hides the field, so Read never touches the shared connection.
            using (SqlConnection cn = new SqlConnection())
            try
            {
                string[] result = new string[columns.Length];
                cn.ConnectionString = connectionStr;
                cn.Open();

                string query = "Select * From dbo.Animals";
                SqlCommand cmd = new SqlCommand(query, cn);

                bool flag = true;
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (flag)
                    {
                        flag = dr.Read();
                        if (flag)
                        {
                            int i = 0;
                            foreach (string col in columns)
                            {
                                // A DBNull value becomes an empty string through ToString, and a
                                // column name missing from the result throws.
                                result[i] = dr[col].ToString();
                                i++;
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
                return null;
            }
            finally
            {
                // The connection is closed here and also disposed by the using; closing an already
                // closed SqlConnection has no effect.
                cn.Close();
            }
        }
        

        /// <summary>
        /// Debug.Assert runs only in Debug builds. It checks that ConnectionStrBuilder emits the
        /// keys in the order Data Source, Initial Catalog, Integrated Security, User ID, Password,
        /// Connect Timeout. connectionStr keeps the new value afterwards.
        /// </summary>
        protected void TestConnectionStr()
        {
            connectionStr = ConnectionStrBuilder("devsql.example", "Biological_Material4", 1, false, "app_user", "<password>");
            var test =  "Data Source=devsql.example;Initial Catalog=Biological_Material4;Integrated Security=False;User ID=app_user;Password=<password>;Connect Timeout=1";
            Debug.Assert(connectionStr == test, "string połączenia różny niż oczekiwany");
        }

        /// <summary>
        /// Replaces connectionStr for the rest of the object's life, then reads the listed columns
        /// without checking the result.
        /// </summary>
        protected void TestRead()
        {
            connectionStr = ConnectionStrBuilder("devsql.example", "Biological_Material4", 1, false, "app_user", "<password>");
            var cols = new string[]{"Id", "IdStr","Name", "BloodTypeTestNr", "Note", "DateOfBirth", "IsTwin", "IsOriginOnPaper", "Embriotransfer"};
            var array = Read(cols);
        }
    }
}
