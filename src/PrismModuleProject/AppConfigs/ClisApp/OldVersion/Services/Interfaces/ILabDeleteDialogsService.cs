/*
 * Groups three delete-dialog services, one for animals, one for samples and one for tests, so a
 * caller picks the service for the records it acts on and can set its FinishCallback.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using Prism.Interactivity.InteractionRequest;
using System.Windows;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ILabDeleteDialogsService
    {
        IDeleteDialogsService AnimalsDeleteDialogs { get; }

        IDeleteDialogsService SamplesDeleteDialogs { get; }

        IDeleteDialogsService TestsDeleteDialogs { get; }
    }
}
