/*
 * Repository for Sample entities: the parameterless constructor gives the base the ClisCtx context
 * type and the "ClisCtx.Sample" name, while the other reuses an existing DbContext.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using VELRATOR.ModelModuleProject.ClisModel;
using System.Timers;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SampleRepository : RepositoryBase<Sample>
    {
        static Type m_ContextType = typeof(ClisCtx);
        static string m_EdmName = "ClisCtx.Sample";

        public SampleRepository() : base(m_ContextType, m_EdmName) { }
        public SampleRepository(DbContext objectContext) : base(objectContext) { }
    }
}
