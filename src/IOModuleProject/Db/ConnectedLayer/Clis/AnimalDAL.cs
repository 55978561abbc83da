/*
 * Data access for the Animals table over SqlClient. CommonDAL owns the connection that every
 * command here runs on, so OpenConnection must be called before any CRUD method. The constructor
 * lists the insert columns and registers one self-test, which inserts, reads back, updates, looks
 * up and deletes a record in that order; DALBase.RunTests executes it. InitConnectionStr fixes the
 * database kind to test, so the local SQL Express Clis database is used whatever name is passed.
 */
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace VELRATOR.IOModuleProject.Db.ConnectedLayer.Clis
{
    public class AnimalDAL : CommonDAL<Animal>
    {
        /// <summary>
        /// The base constructor has already run InitConnectionStr and created columns and tests, so
        /// both lists exist here. Column order must match the Values order used by the insert:
        /// IdStr, then Name.
        /// </summary>
        public AnimalDAL() : base("")
        {
            columns.Add("IdStr");
            columns.Add("Name");
            // The test opens its own connection. It depends on SelectByIdStr finding the inserted
            // row: if it returns null, animal.Id throws, and RunTests shows the error in a message
            // box.
            tests.Add(() => 
            {
                OpenConnection();
                Insert(new Animal
                {
                    IdStr = "PL01",
                    Name = "Joker",
                });
                var animal = SelectByIdStr("PL01");
                Update(animal.Id, new Animal
                {
                    IdStr = "PL01",
                    Name = "Joker2",
                });
                var name = LookUpName("PL01");
                Delete(animal.Id);
            });
        }

        protected override void InitConnectionStr(string dbname)
        {
            // dbType is assigned here rather than taken from dbname, so the switch below takes the
            // Tst branch.
            dbType = DBType.Tst;
            switch (dbType)
            {
                case DBType.Tst:
                    // Local SQL Express with integrated security and a one-second connect timeout.
                    connectionStr = ConnectionStrBuilder(@".\SQLEXPRESS", "Clis", 1, true);
                    break;
                case DBType.Dev:
                    connectionStr = ConnectionStrBuilder("devsql.example", "Biological_Material4", 1, false, "app_user", "<password>");
                    break;
                case DBType.Pro:
                    break;
            }
        }

        public override void  Insert(Animal obj)
        {
            InsertWithParams(obj);   
        }

        private void InsertWithParams(Animal obj)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Insert Into Animals (");
            Tool<string>.PrintCommaSepareted(sb, columns);
            sb.Append(")");
            sb.AppendFormat("Values (@IdStr, @Name)", obj.IdStr, obj.Name);

            using (SqlCommand cmd = new SqlCommand(sb.ToString(), cn))
            {              
                DefineParams(obj, cmd);
                cmd.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Both parameters are VarChar. A null property is sent as DBNull.Value, i.e. SQL NULL.
        /// </summary>
        private static void DefineParams(Animal obj, SqlCommand cmd)
        {
            var param = new SqlParameter();
            param.ParameterName = "@IdStr";
            param.Value = (object)obj.IdStr ?? DBNull.Value;
            param.SqlDbType = System.Data.SqlDbType.VarChar;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@Name";
            param.Value = (object)obj.Name ?? DBNull.Value;
            param.SqlDbType = System.Data.SqlDbType.VarChar;
            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// Builds the same statement as InsertWithParams, but AddWithValue infers the SQL types,
        /// and a null property is stored as an empty string rather than NULL.
        /// </summary>
        private void InsertWithoutParams(Animal obj)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Insert Into Animals (");
            Tool<string>.PrintCommaSepareted(sb, columns);
            sb.Append(")");
            sb.Append("Values (@IdStr, @Name)");

            using (SqlCommand cmd = new SqlCommand(sb.ToString(), cn))
            {
                cmd.Parameters.AddWithValue("@IdStr", (object)obj.IdStr ?? string.Empty);
                cmd.Parameters.AddWithValue("@Name", (object)obj.Name ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A SqlException is shown in a message box and not rethrown, so the caller gets no sign
        /// that the row was kept. An id matching no row deletes nothing.
        /// </summary>
        public override void Delete(int id)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Delete from Animals where Id = @Id");
            using (SqlCommand cmd = new SqlCommand(sb.ToString(), cn))
            {
                cmd.Parameters.AddWithValue("@Id", id);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    System.Windows.MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>
        /// Only Name is written; obj.IdStr is not used. A null Name is stored as an empty string.
        /// </summary>
        public override void Update(int id, Animal obj)
        {
            string query = "Update Animals Set Name = @Name Where Id = @Id";
            using (SqlCommand cmd = new SqlCommand(query, cn))
            {
                cmd.Parameters.AddWithValue("@Name", (object)obj.Name ?? string.Empty);
                cmd.Parameters.AddWithValue("@Id", id);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns null when no row matches. If several rows match, only the first one read is
        /// parsed.
        /// </summary>
        public override Animal SelectById(int id)
        {
            Animal animal = null;
            string select = "Select * From Animals Where Id = @Id";
            using (SqlCommand cmd = new SqlCommand(select, cn))
            {
                cmd.Parameters.AddWithValue("@Id", id);
                SqlDataReader dr = cmd.ExecuteReader();
                bool read = true;
                read = dr.Read();
                if (read)
                {
                    animal = ParseForAnimal(animal, dr);
                }
                dr.Close();
            }
            return animal;
        }

        /// <summary>
        /// The incoming animal is replaced, not filled in. DBNull maps to 0 for Id and to null for
        /// the strings. The row must have Id, IdStr, Name and BloodTypeTestNr columns, or the name
        /// indexer throws.
        /// </summary>
        private static Animal ParseForAnimal(Animal animal, SqlDataReader dr)
        {
            animal = new Animal
            {
                Id = dr["Id"] is DBNull ? 0 : (int)dr["Id"],
                IdStr = dr["IdStr"] is DBNull ? null : (string)dr["IdStr"],
                Name = dr["Name"] is DBNull ? null : (string)dr["Name"],              
                BloodTypeTestNr = dr["BloodTypeTestNr"] is DBNull ? null : (string)dr["BloodTypeTestNr"],

            };

            return animal;
        }

        /// <summary>
        /// A null id is sent as an empty string, so it matches rows whose IdStr is empty, not rows
        /// where it is NULL.
        /// </summary>
        public override Animal SelectByIdStr(string id)
        {
            Animal animal = null;
            string select = "Select * From Animals Where IdStr = @IdStr";
            using (SqlCommand cmd = new SqlCommand(select, cn))
            {
                cmd.Parameters.AddWithValue("@IdStr", (object)id ?? string.Empty);
                SqlDataReader dr = cmd.ExecuteReader();
                bool read = true;
                read = dr.Read();
                if (read)
                {
                    animal = ParseForAnimal(animal, dr);
                }
                dr.Close();
            }
            return animal;
        }

        /// <summary>
        /// Calls the GetAnimalName stored procedure with IdStr as input and reads Name back from an
        /// output parameter of up to 250 characters.
        /// </summary>
        public string LookUpName(string idStr)
        {
            string result = string.Empty;
            using (SqlCommand cmd = new SqlCommand("GetAnimalName", cn))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                //Specify that your interested in the output parameter of the SP.

                SqlParameter param = new SqlParameter();
                param.ParameterName = "@IdStr";
                param.SqlDbType = System.Data.SqlDbType.VarChar;
                param.Value = idStr;
                param.Direction = System.Data.ParameterDirection.Input;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.ParameterName = "@Name";
                param.SqlDbType = System.Data.SqlDbType.NVarChar;
                param.Size = 250;
                param.Direction = System.Data.ParameterDirection.Output;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();

                //Get the value of the SP's output parameter. 
                result = (string)cmd.Parameters["@Name"].Value;
            }
            return result;
        }
    }
}
