/*
 * Drives the edit popups: Initialize takes which of the animal, sample or test dialogs to prepare,
 * PopupViewCommand is the bindable command, and PopupViewRequest is the Prism request whose
 * content is an IDialogConfirmationService over Animal, Sample and Test.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using Prism.Interactivity.InteractionRequest;
using System.Windows;
using System.Windows.Input;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IEditDialogsService
    {
        void Initialize(EditDialogEnum dialogType);

        InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> PopupViewRequest { get; set; }

        ICommand PopupViewCommand { get; set; }
    }
}
