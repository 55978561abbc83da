/*
 * Repository for Race records on RepositoryBase. The parameterless constructor passes the ClisCtx
 * context type with the name "DatabaseModelCF.Race", and the other constructor reuses an existing
 * DbContext.
 */
using System;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class RaceRepository : RepositoryBase<Race>
    {
        private static Type m_ContextType = typeof(ClisCtx);
        private static string m_EdmName = "DatabaseModelCF.Race";

        public RaceRepository() 
            : base(m_ContextType, m_EdmName) 
        {
        }

        public RaceRepository(DbContext objectContext) 
            : base(objectContext) 
        {
        }
    }
}
