/*
 * Internal repository for ChipType entities on RepositoryBase. Without arguments it is built from
 * the ClisCtx context type and the "ClisCtx.ChipType" entity-set name; otherwise it uses the
 * supplied DbContext.
 */
using System;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services 
{
   class ChipTypeRepository : RepositoryBase<ChipType>
   {
      #region fields
      private static Type m_ContextType = typeof(ClisCtx);
      private static string m_EdmName = "ClisCtx.ChipType"; 
      #endregion

      #region cetrs/dtrs
      public ChipTypeRepository()
         : base(m_ContextType, m_EdmName)
      {
      }
      public ChipTypeRepository(DbContext objectContext)
         : base(objectContext)
      {
      }
      #endregion
   }
}
