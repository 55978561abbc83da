/*
 * Abstract base for the typed data-access classes. It declares the connection and CRUD operations
 * each subclass implements, and holds the shared connection, connection string, insert column
 * names and registered test actions. The constructor builds the connection string through the
 * virtual InitConnectionStr before creating the lists, so an override runs before the subclass's
 * constructor body. ConnectionStrBuilder produces the SqlClient connection strings that the
 * overrides use.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.IOModuleProject.Db
{
    public abstract class DALBase<T>
    {
        protected SqlConnection cn = null;
        protected DBType dbType;
        protected string connectionStr;
        protected List<Action> tests;

        protected List<string> columns;

        public abstract void OpenConnection();
        public abstract Task OpenConnectionAsync();
        public abstract void CloseConnection();
        public abstract void Insert(T obj);
        public abstract void Delete(int id);
        public abstract void Update(int id, T obj);
        public abstract T SelectById(int id);        
        public abstract T SelectByIdStr(string id);   

        /// <summary>
        /// Order matters: InitConnectionStr is virtual and runs while tests and columns are still
        /// null, so an override must not touch them.
        /// </summary>
        public DALBase(string dbname)
        {
            InitConnectionStr(dbname);
            tests = new List<Action>();
            columns = new List<string>();
        }

        /// <summary>
        /// Default target: the local SQL Express instance, the given database, integrated security
        /// and a one-second timeout.
        /// </summary>
        protected virtual void InitConnectionStr(string dbname)
        {
            connectionStr = ConnectionStrBuilder(@".\SQLEXPRESS", dbname, 1, true);
        }

        /// <summary>
        /// Tests run in registration order. The first exception stops the loop and is shown in a
        /// message box, so later tests do not run.
        /// </summary>
        public void RunTests()
        {
            try
            {
                int i = 0;
                foreach (var v in tests)
                {
                    Console.WriteLine("running test nr {0}:", i);
                    v.Invoke();
                    i++;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// UserID and Password are set only when non-null, so with integrated security both can be
        /// omitted. For example ("srv", "db", 1, true) gives Data Source=srv;Initial
        /// Catalog=db;Integrated Security=True;Connect Timeout=1.
        /// </summary>
        public string ConnectionStrBuilder(string server, string dbName, int timeout, bool security, string login = null, string password = null)
        {
            var mySQLConnectionString = new SqlConnectionStringBuilder
            {
                InitialCatalog = dbName,
                DataSource = server,
                ConnectTimeout = timeout,
                IntegratedSecurity = security,
            };
            if (login != null)
            {
                mySQLConnectionString.UserID = login;
            }
            if (password != null)
            {
                mySQLConnectionString.Password = password;
            }
            return mySQLConnectionString.ToString();
        }

        /// <summary>
        /// Unlike ConnectionStrBuilder, this inserts the values as given through string.Format,
        /// adds MultipleActiveResultSets=true and writes the bool as True or False. The result
        /// starts with a semicolon.
        /// </summary>
        public string ConnectionStrBuilder2(string server, string dbName,
            string login, string password, int timeout, bool security)
        {
            string mySQLConnectionString = string.Format(";Database={0};Server={1};User Id={2};Password={3};MultipleActiveResultSets=true;Connect Timeout={4};Integrated Security={5}",
                                            dbName, server, login, password, timeout, security);
            return mySQLConnectionString;
        }

    }
}
