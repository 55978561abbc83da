/*
 * Three-value choice used as SexSelection in IDialogConfirmationService; None is the last member,
 * so the default value is the first member, not None.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using Prism.Interactivity.InteractionRequest;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    public enum SexEnum
    {
        F,
        M,
        None
    }
}
