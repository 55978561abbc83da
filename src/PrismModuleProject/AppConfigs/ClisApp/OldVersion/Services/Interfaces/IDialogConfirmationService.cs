/*
 * Content of a Prism confirmation popup for animal, sample and test dialogs, passed as
 * IConfirmation. For each of the three levels it carries the working object, its string id and a
 * separate original. It also bundles the Unity container, the lookup dictionaries, grid headers
 * and validation for the dialog.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using Prism.Interactivity.InteractionRequest;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IDialogConfirmationService<P, C, G> : IConfirmation
    {
        P Animal { get; set; }

        string AnimalId { get; set; }

        P AnimalOriginal { get; set; }

        C Sample { get; set; }

        string SampleId { get; set; }

        C SampleOriginal { get; set; }

        G Test { get; set; }

        string TestId { get; set; }

        G TestOriginal { get; set; }

        SexEnum SexSelection { get; set; }

        void Initialization();

        IUnityContainer Container { get; set; }

        IDictionariesService Dictionary { get; set;}

        /// <summary>
        /// IHeaderService here binds to this namespace's version with Animal, Sample and Test
        /// arrays, not the TypeBehavior one with Headers.
        /// </summary>
        IHeaderService GridHeaders { get; }

        ILabDialogValidationService Validation { get; }
    }
}
