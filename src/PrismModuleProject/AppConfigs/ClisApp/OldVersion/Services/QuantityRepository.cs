/*
 * Repository for Quantity records on RepositoryBase. The parameterless constructor passes the
 * ClisCtx context type and the entity set name, and the other constructor reuses an existing
 * DbContext.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using System;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class QuantityRepository : RepositoryBase<Quantity>
    {
        private static Type m_ContextType = typeof(ClisCtx);
        private static string m_EdmName = "ClisCtx.Quantity";

        public QuantityRepository(): base(m_ContextType, m_EdmName)
        {

        }
        public QuantityRepository(DbContext objectContext) : base(objectContext)
        {

        }
    }
}
