/*
 * Resolves the event aggregator and region manager from the Unity container, then subscribes
 * HandleShowConfirmationPopup to ShowConfirmationPopup so that it runs on the UI thread.
 */
using Unity;
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;
using System;
using System.Windows;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public class AppHeaderModuleController
    {
        private IUnityContainer container = null;
        private IRegionManager regionManager = null;
        private IEventAggregator eventAggregator = null;

        /// <summary>
        /// Passing true as the third Subscribe argument makes the aggregator hold a strong
        /// reference, so this controller stays alive while it is subscribed.
        /// </summary>
        public AppHeaderModuleController(IUnityContainer container)
        {
            this.container = container;
            eventAggregator = container.Resolve<IEventAggregator>();
            regionManager = container.Resolve<IRegionManager>();

            //Show confirmation/waiting pop-up view when importing
            eventAggregator.GetEvent<ShowConfirmationPopup>()
                .Subscribe(HandleShowConfirmationPopup, ThreadOption.UIThread, true);
        }

        private void HandleShowConfirmationPopup(object c)
        {

        }
    }
}
