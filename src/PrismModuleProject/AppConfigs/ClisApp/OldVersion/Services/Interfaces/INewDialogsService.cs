/*
 * Drives the new-record popups: Initialize takes which of the animal, sample or test dialogs to
 * prepare, PopupViewCommand is the bindable command, and PopupViewRequest is the Prism request
 * carrying an IDialogConfirmationService over Animal, Sample and Test. Same shape as
 * IEditDialogsService apart from the enum.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using Prism.Interactivity.InteractionRequest;
using System.Windows;
using System.Windows.Input;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface INewDialogsService
    {
        void Initialize(NewDialogEnum dialogType);

        InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> PopupViewRequest { get; set; }

        ICommand PopupViewCommand { get; set; }
    }
}
