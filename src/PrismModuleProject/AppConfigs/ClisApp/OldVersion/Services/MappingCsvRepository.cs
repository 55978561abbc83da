/*
 * Entity Framework repository for MappingCsv records, built either from the ClisCtx context type
 * with its entity set name or from a DbContext the caller passes in.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using System;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class MappingCsvRepository : RepositoryBase<MappingCsv>
    {
        /// <summary>
        /// These fields are static, so every instance built with the parameterless constructor
        /// passes the same type and name to RepositoryBase.
        /// </summary>
        private static Type m_ContextType = typeof(ClisCtx);
        private static string m_EdmName = "ClisCtx.MappingCsv";

        public MappingCsvRepository()
            : base(m_ContextType, m_EdmName)
        { }

        public MappingCsvRepository(DbContext objectContext)
            : base(objectContext)
        { }
    }
}
