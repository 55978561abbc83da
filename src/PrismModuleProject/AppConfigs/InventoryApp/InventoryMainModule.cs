/*
 * Builds the inventory screen when the module loads, after the module named
 * InventoryServicesModule. Initialize writes and deletes a throwaway Container, then loads the
 * top-level containers into a data grid in BodyRegion1. It also adds the two popup views to
 * MessageRegion and subscribes three popup events to UI-thread handlers. Each handler finds its
 * popup view in that region by position, sets up its view model, and runs a command to show it.
 * The handlers depend on the order in which Initialize added the views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Prism.Modularity;
using Prism.Regions;

using VELRATOR.PrismModuleProject.Configs;

using VELRATOR.GraphicsModuleProject.Wpf;
using System.Windows;
using VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridWithInteractions;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.InventoryApp
{
    [Module(ModuleName = "InventoryMainModule")]
    [ModuleDependency("InventoryServicesModule")]
    public class InventoryMainModule : IModule
    {
        /// <summary>
        /// Kept so that the popup handlers can read the region's views later.
        /// </summary>
        private IUnityContainer container;
        private IRegionManager regionManager;

        public InventoryMainModule(IUnityContainer container)
        {
            this.container = container;
            this.regionManager = container.Resolve<IRegionManager>();
        }

        /// <summary>
        /// The method is async void, so the caller does not wait for the queries. Any failure after
        /// an await is caught below and shown in a message box.
        /// </summary>
        public async void Initialize()
        {
            try
            {
                // Adds a Container with a new Tag, saves it, removes it and saves again. The
                // database takes a full write before anything is read.
                using (InventoryCtx context = new InventoryCtx())
                {
                    var tmpContainer = new Container();
                    tmpContainer.Tag = new Tag { Name = "New" };
                    context.Set<Container>().Add(tmpContainer);
                    await context.SaveChangesAsync();
                    context.Set<Container>().Remove(tmpContainer);
                    await context.SaveChangesAsync();
                }

                List<Container> iTreeLst = null;
                using (InventoryCtx context = new InventoryCtx())
                {
                    // Only root containers, those with a null ParentContainerId, are loaded. Image
                    // is loaded eagerly because the context is disposed before the grid binds.
                    iTreeLst = await context.Set<Container>().Include(o => o.Image).Where(o => o.ParentContainerId == null).ToListAsync();
                }
                DataGridWithInteractionsView dataGridView = new DataGridWithInteractionsView();
                dataGridView.GraphicStyle = GraphicStyle.FirstIteration;
                dataGridView.Init<Container>("", iTreeLst, false);

                IRegion Breadcrumbs = regionManager.Regions[RegionNames.BodyRegion1];
                Breadcrumbs.Add(dataGridView, "InventoryMainModule");

                IRegion message = regionManager.Regions[RegionNames.MessageRegion];
                // Add order matters. ConfirmationPopup goes in first and CustomPopup second, and
                // the handlers fetch them by position.
                message.Add(new ConfirmationPopup());
                message.Add(new CustomPopup());

                //Manual Bindings
                container.Resolve<IEventAggregator>().
                    GetEvent<GraphicsModuleProject.Wpf.Controls.ConfirmationPopup.ShowConfirmationPopup>().Subscribe(HandleShowConfirmationPopup, ThreadOption.UIThread, true);

                container.Resolve<IEventAggregator>().
                   GetEvent<GraphicsModuleProject.Wpf.Controls.ConfirmationPopup.ShowCustomPopupGreen>().Subscribe(HandleShowCustomPopupGreen, ThreadOption.UIThread, true);

                container.Resolve<IEventAggregator>().
                   GetEvent<GraphicsModuleProject.Wpf.Controls.ConfirmationPopup.ShowCustomPopupRed>().Subscribe(HandleShowCustomPopupRed, ThreadOption.UIThread, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void HandleShowConfirmationPopup(object c)
        {
            try
            {
                var v = (ConfirmationPopup)regionManager.Regions[RegionNames.MessageRegion].Views.FirstOrDefault();
                var vm = (ConfirmationPopupViewModel)v.DataContext;

                // The payload is read late-bound through dynamic. Any object with PopupCallback
                // and Confirmation members works, and a missing member throws into the catch.
                vm.PopupCallback = ((dynamic)c).PopupCallback;
                vm.Confirmation = ((dynamic)c).Confirmation;
                // The view model gets the module's container for its own use.
                vm.Container = container;

                vm.RaiseConfirmationPopupViewCommand.Execute(null);
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleShowCustomPopupGreen(object c)
        {
            try
            {
                // Index 1 is the CustomPopup added second in Initialize.
                var v = (CustomPopup)regionManager.Regions[RegionNames.MessageRegion].Views.ElementAt(1);
                var vm = (CustomPopupViewModel)v.DataContext;

                vm.Confirmation = (Confirmation)c;
                vm.RaiseCustomPopupViewCommand.Execute(null);
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleShowCustomPopupRed(object c)
        {
            try
            {
                var v = (CustomPopup)regionManager.Regions[RegionNames.MessageRegion].Views.ElementAt(1);
                var vm = (CustomPopupViewModel)v.DataContext;

                // This is the same as the green handler except that it runs
                // RaiseCustomPopupViewCommand2 instead of RaiseCustomPopupViewCommand.
                vm.Confirmation = (Confirmation)c;
                vm.RaiseCustomPopupViewCommand2.Execute(null);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
