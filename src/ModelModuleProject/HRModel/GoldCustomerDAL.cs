/*
 * Reads and writes customer rows over the cn connection with parameterized commands: select,
 * delete and update act on Customer, while insert writes to GoldCustomer. ProcessGoldenClient
 * chains select, delete and insert in one transaction to move a customer row from Customer into
 * GoldCustomer. Every command uses cn, so OpenConnection must run first, as the registered test
 * does. ParseForObj maps the first row of a reader to a Person and closes the reader.
 */
using VELRATOR.IOModuleProject.Db.ConnectedLayer;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;

namespace VELRATOR.ModelModuleProject.HRModel
{
    public partial class GoldCustomerDAL : CommonDAL<Person>
    {
        public GoldCustomerDAL() : base("Bank")
        {
            columns.Add("Name");
            columns.Add("Surname");

            // Customer 1 is moved and committed; customer 2 is moved, then the thrown exception
            // makes that move roll back.
            tests.Add(() =>
            {
                OpenConnection();
                ProcessGoldenClient(false, 1);
                ProcessGoldenClient(true, 2);
            });
        }
        public void ProcessGoldenClient(bool throwEx, int id)
        {
            SqlCommand selectcmd = SelectByIdCmd(id);
            SqlCommand deletecmd = DeleteCmd(id);
            SqlCommand insertcmd = null;
            SqlTransaction transaction = null;
            try
            {
                // Each command on a connection with a pending transaction must carry that
                // transaction, or SqlClient refuses to execute it.
                transaction = cn.BeginTransaction();
                selectcmd.Transaction = transaction;
                deletecmd.Transaction = transaction;

                // The reader must be closed before the next command on this connection runs.
                // ParseForObj closes it before it returns.
                SqlDataReader dr = selectcmd.ExecuteReader();

                Person p = ParseForObj(dr);

                deletecmd.ExecuteNonQuery();

                // When no row has this Id, p is null, so building the insert throws and the catch
                // rolls back the delete.
                insertcmd = InsertCmd(p);
                insertcmd.Transaction = transaction;
                insertcmd.ExecuteNonQuery();

                if (throwEx)
                {
                    throw new Exception("Error transaction will rollback.");
                }

                transaction.Commit();
                //clean resources
                selectcmd.Dispose();
                deletecmd.Dispose();
                insertcmd?.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // Rollback undoes the delete and insert together; transaction is null here only
                // when BeginTransaction itself threw.
                transaction?.Rollback();
                //clean resources
                selectcmd.Dispose();
                deletecmd.Dispose();
                insertcmd?.Dispose();
            }
        }
        public override void Insert(Person obj)
        {
            using (SqlCommand cmd = InsertCmd(obj)) cmd.ExecuteNonQuery();
        }
        public override void Delete(int id)
        {
            using (SqlCommand cmd = DeleteCmd(id)) cmd.ExecuteNonQuery();
        }
        public override void Update(int id, Person obj)
        {
            using (SqlCommand cmd = new SqlCommand("Update Customer Set Name = @Name, Surname = @Surname Where Id = @Id", cn))
            {
                DefineParams(obj, cmd);
                // DefineParams supplies @Name and @Surname; @Id is added here as the Where key.
                cmd.Parameters.Add("@Id", SqlDbType.Int).Value = id;
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Null when no row has this Id.
        /// </summary>
        public override Person SelectById(int id)
        {
            using (SqlCommand cmd = SelectByIdCmd(id))
            using (SqlDataReader dr = cmd.ExecuteReader())
                return ParseForObj(dr);
        }
        /// <summary>
        /// Customers have only a numeric key, so the text is that key.
        /// </summary>
        public override Person SelectByIdStr(string id)
        {
            // int.Parse throws FormatException on text that is not a whole number, such as "12a".
            return SelectById(int.Parse(id));
        }
        public SqlCommand InsertCmd(Person obj)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Insert Into GoldCustomer (");
            // The column list comes from columns, filled in the constructor, while the Values
            // placeholders are fixed, so they line up only with Name and Surname.
            Tool<string>.PrintCommaSepareted(sb, columns);
            sb.Append(")");
            sb.AppendFormat("Values (@Name, @Surname)", obj.Name, obj.Surname);
            SqlCommand command = new SqlCommand(sb.ToString(), cn);
            DefineParams(obj, command);
            return command;
        }
        public SqlCommand DeleteCmd(int id)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Delete from Customer where Id = @Id");
            SqlCommand command = new SqlCommand(sb.ToString(), cn);
            command.Parameters.Add("@Id", SqlDbType.Int).Value = id;
            return command;
        }
        public SqlCommand SelectByIdCmd(int id)
        {
            string sql = "Select * From Customer Where Id = @Id";
            SqlCommand command = new SqlCommand(sql, cn);
            command.Parameters.Add("@Id", SqlDbType.Int).Value = id;
            return command;
        }
        private static void DefineParams(Person obj, SqlCommand cmd)
        {
            SqlParameter param1 = new SqlParameter();
            param1.ParameterName = "@Name";
            // A null Name or Surname is sent as DBNull.Value, so the column receives SQL NULL.
            param1.Value = (object)obj.Name ?? DBNull.Value;
            param1.SqlDbType = SqlDbType.VarChar;
            cmd.Parameters.Add(param1);

            param1 = new SqlParameter();
            param1.ParameterName = "@Surname";
            param1.Value = (object)obj.Surname ?? DBNull.Value;
            param1.SqlDbType = SqlDbType.VarChar;
            cmd.Parameters.Add(param1);
        }
        private static Person ParseForObj(SqlDataReader dr)
        {
            Person temp = null;
            // Only the first row is read; an empty result returns null. Database NULLs map to 0
            // for Id and to null for the strings.
            if(dr.HasRows)
            {
                dr.Read();
                temp = new Person()
                {
                    Id = dr["Id"] is DBNull ? 0 : (int)dr["Id"],
                    Name = dr["Name"] is DBNull ? null : (string)dr["Name"],
                    Surname = dr["Surname"] is DBNull ? null : (string)dr["Surname"]
                };
            }
            // Closing here frees the connection for the next command, which ProcessGoldenClient
            // relies on before it runs its delete.
            dr.Close();
            return temp;
        }
    }
}
