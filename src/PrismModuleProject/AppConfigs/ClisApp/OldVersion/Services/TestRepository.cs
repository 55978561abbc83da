/*
 * Gives RepositoryBase access to Test entities, either by passing the ClisCtx context type and the
 * "ClisCtx.Test" name so the base class sets up the context, or by reusing a DbContext the caller
 * supplies.
 */
using System;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestRepository : RepositoryBase<Test>
    {
        private static Type m_ContextType = typeof(ClisCtx);
        private static string m_EdmName = "ClisCtx.Test";

        public TestRepository()
            : base(m_ContextType, m_EdmName)
        {
        }

        public TestRepository(System.Data.Entity.DbContext objectContext)
            : base(objectContext)
        {
        }
    }
}
