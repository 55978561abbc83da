/*
 * Deletes a list of records; FinishCallback is a settable Action, so callers can hook in their own
 * follow-up.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using System;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IDeleteDialogsService
    {
        void DeleteList();

        Action FinishCallback { get; set; }
    }

}
