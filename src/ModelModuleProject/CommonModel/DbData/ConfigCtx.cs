/*
 * Base database context that chooses a config connection name from the application type and the
 * type of login. All names live in static fields shared by every subclass, and each subclass's
 * static constructor rewrites them. InitBaseVersion either keeps a given key or calls
 * BaseForAppVer, and both store the result in cnStrNm.
 */
using System.Data.Entity;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public abstract class ConfigCtx : DbContext
    {
        public static string localDb;
        public static string devDb;
        public static string devDb2;
        public static string proDb;
        public static string proDb2;
        public static string cnStrNm;

        static ConfigCtx()
        {
            // If BaseForAppVer matches no branch, the name it returns is this null.
            cnStrNm = null;
            SetConfigNames("CC");
            cnStrNm = InitBaseVersion();
        }

        public ConfigCtx(string cnStrNm) : base(InitBaseVersion(cnStrNm))
        {
            Database.CommandTimeout = 150;
        }

        /// <summary>
        /// Once cnStrNm is set, every later parameterless instance reuses it, including a key that
        /// an earlier caller passed in.
        /// </summary>
        public ConfigCtx() : this(InitBaseVersion(cnStrNm)) { }



        protected static void SetConfigNames(string appName)
        {
            // With "CC" this gives "name=CCLocalDb", "name=CCDevDb" and so on; the "name=" prefix
            // makes EF read the connection string from the config file.
            var s = "name=" + appName;
            localDb = s + "LocalDb";
            devDb = s + "DevDb";
            devDb2 = s + "Dev2Db";
            proDb = s + "ProDb";
            proDb2 = s + "Pro2Db";
        }

        protected static string InitBaseVersion(string clientKey = null)
        {
            if (clientKey != null)
            {
                // A given key replaces the shared name for all later default instances.
                cnStrNm = clientKey;
                return cnStrNm;
            }
            return BaseForAppVer();
        }

        /// <summary>
        /// Development with WinAuth gives the Dev2Db name. An application type with no branch falls
        /// back to devDb2. A matched type whose connection type is neither Password nor WinAuth
        /// keeps the earlier cnStrNm.
        /// </summary>
        private static string BaseForAppVer()
        {
            if (AppInfo.Instance.AppType == ApplicationType.LocalVersion)
            {
                cnStrNm = localDb;
            }
            else if (AppInfo.Instance.AppType == ApplicationType.Development)
            {
                if (AppInfo.Instance.DbConnectionType == DbConnectionType.Password)
                {
                    cnStrNm = devDb;
                }
                else if (AppInfo.Instance.DbConnectionType == DbConnectionType.WinAuth)
                {
                    cnStrNm = devDb2;
                }
            }
            else if (AppInfo.Instance.AppType == ApplicationType.Production)
            {
                if (AppInfo.Instance.DbConnectionType == DbConnectionType.Password)
                {
                    cnStrNm = proDb;
                }
                else if (AppInfo.Instance.DbConnectionType == DbConnectionType.WinAuth)
                {
                    cnStrNm = proDb2;
                }
            }
            else
            {
                cnStrNm = devDb2;
            }

            return cnStrNm;
        }
    }
}
