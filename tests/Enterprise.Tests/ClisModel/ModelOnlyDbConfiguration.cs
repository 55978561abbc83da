using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Enterprise.Tests.ClisModel
{
    /// <summary>
    /// The tests' EF configuration (App.config names it): SQL Server 2008's manifest token without
    /// asking a server, so a context builds its model with no database running.
    /// </summary>
    public class ModelOnlyDbConfiguration : DbConfiguration
    {
        public ModelOnlyDbConfiguration()
        {
            SetManifestTokenResolver(new SqlServer2008());
        }

        private class SqlServer2008 : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection) => "2008";
        }
    }
}
