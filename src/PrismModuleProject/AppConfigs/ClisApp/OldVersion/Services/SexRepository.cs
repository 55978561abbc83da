/*
 * Repository for Sex entities on RepositoryBase: the parameterless constructor passes the ClisCtx
 * context type and the "ClisCtx.Sex" entity set name, and the other wraps a DbContext the caller
 * supplies.
 */
using System;
using System.Data.Entity;
using System.Data.Common;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SexRepository : RepositoryBase<Sex>
    {
        private static System.Type m_ContextType = typeof(ClisCtx); 
        private static string m_EdmName = "ClisCtx.Sex";
        public SexRepository() : base(m_ContextType, m_EdmName)
        {
        }

        public SexRepository(DbContext objectContext) : base(objectContext)
        {
        }
    }
}
