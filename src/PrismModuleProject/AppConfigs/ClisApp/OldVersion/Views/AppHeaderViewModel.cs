/*
 * Holds the application header's menu commands, each a DelegateCommand whose can-execute check
 * always returns true. The import and sample-sheet actions publish an integer on ShowImportEvent,
 * and refresh publishes to three grid-refresh events. About and History open modal windows, and
 * exit shuts the WPF application down. The constructor resolves the event aggregator and logger
 * from the container, so both must be registered before this view model is built.
 */
using Unity;
using VELRATOR.Interfaces.Service;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Logging;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using PrismModuleProject = VELRATOR.PrismModuleProject;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public class AppHeaderViewModel : BindableBase
    {
        public DelegateCommand<CancelEventArgs> ShutdownCommand { get; set; }

        public ICommand Import0Command { get; set; }
        public ICommand Import1Command { get; set; }
        public ICommand Import2Command { get; set; }
        public ICommand Import3Command { get; set; }

        public ICommand AboutProgram { get; set; }
        public ICommand VersionHistory { get; set; }
        public ICommand SampleSheetCommand { get; set; }

        public ICommand RefreshCommand { get; set; }
        public ICommand ExitApp { get; set; }

        //Pop up

        public InteractionRequest<IConfirmation> Import { get; private set; }

        public ICommand ImportPopupViewCommand { get; private set; }

        private IUnityContainer container = null;
        private ILoggerFacade logger = null;
        private IEventAggregator eventAggregator = null;
        public AppHeaderViewModel(IUnityContainer container)
        {
            this.container = container;
            eventAggregator = container.Resolve<IEventAggregator>();
            logger = container.Resolve<ILoggerFacade>();

            // The four import commands differ only in the integer they publish (0 to 3), so
            // ShowImportEvent subscribers must branch on that value to choose the import.
            Import0Command = new DelegateCommand(() =>
            {
                eventAggregator.GetEvent<ShowImportEvent>().Publish(0);
            },
                () => { return true; });

            Import1Command = new DelegateCommand(() =>
            {
                eventAggregator.GetEvent<ShowImportEvent>().Publish(1);
            },
                () => { return true; });

            Import2Command = new DelegateCommand(() =>
            {
                eventAggregator.GetEvent<ShowImportEvent>().Publish(2);
            },
                () => { return true; });

            Import3Command = new DelegateCommand(() =>
            {
                eventAggregator.GetEvent<ShowImportEvent>().Publish(3);
            },
                () => { return true; });

            AboutProgram = new DelegateCommand(
              () =>
              {
                  PrismModuleProject.AppConfigs.ClisApp.CommonResource.About _AboutWindow = new PrismModuleProject.AppConfigs.ClisApp.CommonResource.About();
                  // ShowDialog is modal, so the command does not return until the user closes the
                  // About window.
                  _AboutWindow.ShowDialog();
              },
              () => { return true; });

            VersionHistory = new DelegateCommand(
                () =>
                {
                    PrismModuleProject.AppConfigs.ClisApp.CommonResource.History _VersionHistory = new PrismModuleProject.AppConfigs.ClisApp.CommonResource.History();
                    _VersionHistory.ShowDialog();
                },
                () => { return true; });


            //SampleSheetCommand
            SampleSheetCommand = new DelegateCommand(
                () =>
                {
                    // The sample sheet shares the ShowImportEvent channel as index 4, after the
                    // imports at 0 to 3; a new import index must not reuse 4.
                    eventAggregator.GetEvent<ShowImportEvent>().Publish(4);
                }
                , () => { return true; });

            ExitApp = new DelegateCommand(
                () =>
                {
                    // This ends the running WPF application regardless of which window holds
                    // focus.
                    Application.Current.Shutdown();
                },
                () => { return true; });

            RefreshCommand = new DelegateCommand(
                () =>
                {
                    // A null payload is published to each grid, one event after another in this
                    // order, so each subscriber must accept null.
                    eventAggregator.GetEvent<RefreshAnimalDataGridEvent>().Publish(null);
                    eventAggregator.GetEvent<RefreshSampleDataGridEvent>().Publish(null);
                    eventAggregator.GetEvent<RefreshTestDataGridEvent>().Publish(null);
                },
                () => { return true; });

            this.ShutdownCommand = new DelegateCommand<CancelEventArgs>(this.OnShutdown);
            // Registering hands this command to the shared Commands.ShutdownCommand. OnShutdown
            // never touches the CancelEventArgs it receives, so it never cancels a shutdown.
            Commands.ShutdownCommand.RegisterCommand(this.ShutdownCommand);

            ItemSelectionRequest = new InteractionRequest<IConfirmation>();
            // The view binds to ItemSelectionRequest to show the confirmation, and
            // RaiseItemSelectionCommand is what triggers it.
            RaiseItemSelectionCommand = new DelegateCommand(RaiseItemSelection);
        }

        void OnShutdown(CancelEventArgs args)
        {
            // IOutputService is resolved when shutdown runs rather than in the constructor, so it
            // only needs to be registered by that time.
            IOutputService output = container.Resolve<IOutputService>();
            output.Output("", "");   //debug purpose
        }


        public InteractionRequest<IConfirmation> ItemSelectionRequest { get; private set; }
        public ICommand RaiseItemSelectionCommand { get; private set; }

        private void RaiseItemSelection()
        {
            // The callback receives the confirmation after the user answers, but it does nothing
            // with the result.
            this.ItemSelectionRequest.Raise(
                  new Confirmation { Content = "Confirmation Message", Title = "Confirmation" },
                  returned =>
                  {
                  });
        }
    }
}
