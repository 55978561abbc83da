/*
 * Repository for Breeder entities on top of RepositoryBase. The parameterless constructor passes
 * the ClisCtx context type and the "ClisCtx.Breeder" entity-set name, and the other constructor
 * reuses a DbContext supplied by the caller.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;

using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services 
{
   public class BreederRepository : RepositoryBase<Breeder>
   {
      #region fields
      private static Type m_ContextType = typeof(ClisCtx);
      private static string m_EdmName = "ClisCtx.Breeder"; 
      #endregion

      #region cetrs/dtrs
      public BreederRepository()
         : base(m_ContextType, m_EdmName)
      {
      }
      public BreederRepository(DbContext objectContext)
         : base(objectContext)
      {
      }
      #endregion
   }
}
