/*
 * Entity Framework repository for Animal entities that either opens its own ClisCtx context or
 * works on one it is given.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class AnimalRepository : RepositoryBase<Animal>
    {
        private static Type m_ContextType = typeof(ClisCtx);
        private static string m_EdmName = "ClisCtx.Animal";

        public AnimalRepository() : base(m_ContextType, m_EdmName)
        {
        }

        /// <summary>
        /// A context passed in here is shared, so disposing this repository leaves it open.
        /// </summary>
        public AnimalRepository(DbContext objectContext) : base(objectContext) { }

    }
}
