/*
 * Opens and closes the import wizard in response to aggregator events and routes popup requests to
 * the wizard window's message box. Showing the wizard resolves a window, initialises a wizard main
 * view model with the requested step and blocks in ShowDialog. The window is remembered in the
 * view field, which the hide handler and both popup handlers use, so they rely on a wizard having
 * been shown first. A region-based way to show and hide the main wizard view sits alongside.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Unity;
    using Prism.Events;
    using Prism.Interactivity.InteractionRequest;
    using Prism.Logging;
    using Prism.Modularity;
    using Prism.Regions;
    using VELRATOR.ModelModuleProject.ClisModel;
    using VELRATOR.ModelModuleProject.CommonModel;
    using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using VELRATOR.PrismModuleProject.Configs;
    using Pages;
    using VELRATOR.GraphicsModuleProject.Wpf;

    /// <summary>
    ///  Used for controlling the import wizard window.
    /// </summary>
    public class WizardController
    {

        #region Fields

        /// <summary>
        /// The last modal wizard window shown; replaced on every show request.
        /// </summary>
        private WizardWindow view;
        private IUnityContainer container = null;
        private IRegionManager regionManager = null;
        private IEventAggregator eventAggregator = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardController"/> class.
        /// </summary>
        public WizardController(IUnityContainer container)
        {
            this.container = container;
            this.eventAggregator = container.Resolve<IEventAggregator>();
            this.regionManager = container.Resolve<IRegionManager>();

            // Passing true keeps strong references, so the controller stays subscribed as long as
            // the aggregator lives. These two handlers run on the publisher's thread, so
            // publishing ShowImportEvent returns only after the dialog closes.
            this.eventAggregator.GetEvent<ShowImportEvent>().Subscribe(ShowWizardModal, true);
            this.eventAggregator.GetEvent<HideWizardEvent>().Subscribe(HideWizardModal, true);

            // The popup handlers are marshalled to the UI thread because they drive the window's
            // controls.
            this.eventAggregator.GetEvent<ShowCustomMessageBox>().Subscribe(HandleShowCustomMessageBox, ThreadOption.UIThread, true);
            this.eventAggregator.GetEvent<ShowCustomMessageBox2>().Subscribe(HandleShowCustomMessageBox2, ThreadOption.UIThread, true);
        }
        #endregion

        #region Method

        private void HandleShowCustomMessageBox(Confirmation n)
        {
            CustomPopupViewModel vModel = (CustomPopupViewModel)this.view.CustomMessageBox.DataContext;
            vModel.Confirmation = n;
            // The two popup handlers differ only in which popup command they run.
            vModel.RaiseCustomPopupViewCommand.Execute(null);
        }

        private void HandleShowCustomMessageBox2(Confirmation n)
        {
            CustomPopupViewModel vModel = (CustomPopupViewModel)this.view.CustomMessageBox.DataContext;
            vModel.Confirmation = n;
            vModel.RaiseCustomPopupViewCommand2.Execute(null);
        }

        /// <summary>
        /// Used for controlling the appearance of the main window.
        /// </summary>
        private void ShowWizard(int step)
        {

            IRegion region = regionManager.Regions[RegionNames.ModalRegion];

            CRViewWizardMain view = container.Resolve<CRViewWizardMain>();
            WizardMainViewModel vModel = (WizardMainViewModel)view.DataContext;

            vModel.Initialise(step);

            // Adding under the name "CRViewWizardMain" lets HideWizard find the view again by the
            // type's name.
            if (!region.Views.Contains(view))
            {
                region.Add(view, "CRViewWizardMain");
            }
            region.Activate(view);

        }

        private void HideWizard(object obj)
        {
            IRegion region = regionManager.Regions[RegionNames.ModalRegion];

            object view = region.GetView(typeof(CRViewWizardMain).Name);

            if (region.Views.Contains(view))
            {
                region.Remove(view);
            }
        }

        /// <summary>
        /// Used for controlling the appearance of the main window.
        /// </summary>
        private void ShowWizardModal(int step)
        {
            this.view = container.Resolve<WizardWindow>();
            WizardMainViewModel vModel = container.Resolve<WizardMainViewModel>();
            // The view model is initialised with the step before it becomes the window's
            // DataContext, so bindings see the prepared state when the modal window opens.
            vModel.Initialise(step);

            this.view.DataContext = vModel;

            this.view.ShowDialog();
        }

        private void HideWizardModal(object obj)
        {
            this.view.Close();
        }

        #endregion
    }
}
