using CsvHelper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.Win32;
using Unity;
using Microsoft.Reporting.WinForms;
using ModelDataAccess;
using Prism;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using Application = System.Windows.Application;
using Control = System.Windows.Controls.Control;
using CheckBox = System.Windows.Controls.CheckBox;
using DataGrid = System.Windows.Controls.DataGrid;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using UserControl = System.Windows.Controls.UserControl;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public class AnimalViewModel : MainViewModelBase, IAnimalViewModel, IActiveAware
    {
        /// <summary>
        /// Takes the services the module registers for this view (see ClisMainModule) and adds
        /// this view's export command to the header commands the base class makes.
        /// </summary>
        public AnimalViewModel(IUnityContainer container, IEventAggregator eventAggregator, ILoggerFacade loggerService, IDictionariesService dictionariesService, ISelectionGenericNonGenericBridge selection, IMultiSelectionService multiselection, IAnimalModelService animalModel, ISampleModelService sampleModel, ITestModelService testModel, IAnimalFilterService animalFilterService, ISampleFilterService sampleFilterService, ITestFilterService testFilterService, IErrorHandlerService errorHandler, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService, IPathService pathService, IHeaderService gridHeadersService, IRefreshService refreshService, INewDialogsService newDialogService, IEditDialogsService editDialogService, ILabDeleteDialogsService deleteDialogService)
            : base(container, eventAggregator, loggerService, dictionariesService, selection, multiselection, animalModel, sampleModel, testModel, animalFilterService, sampleFilterService, testFilterService, errorHandler, sharedScaffoldingService, sharedReportingService, pathService, gridHeadersService, refreshService, newDialogService, editDialogService, deleteDialogService)
        {
            ExportAnimalCommand = new DelegateCommand(ExportAnimals);
            // The tab header (the shell binds each body tab to its view model's Title).
            Title = "Animals";
            eventAggregator.GetEvent<RefreshAnimalDataGridEvent>().Subscribe(OnRefreshAnimalDataGrid);
            // The grids' views over this view's model, each with its filter (see CreateFilter2).
            CreateFilter2(AnimalModel.Collection);
            CreateFilter2(AnimalModel.Child);
            CreateFilter2(AnimalModel.GrandChild);
        }

        /// <summary>
        /// Writes the header, then one row per selected animal, to the "Animals" export path
        /// (the default IExportType&lt;Animal&gt;, an ExportAnimalMultiSelection), and reports it.
        /// </summary>
        private async void ExportAnimals()
        {
            IExportType<Animal> export = container.Resolve<IExportType<Animal>>();
            export.Initialize(pathService.ExportPath("Animals"));
            export.WriteHeader();
            foreach (var item in MultiSelectionService.SelectedAnimals)
            {
                export.WriteObjAsRow(item);
            }
            await export.DisposeAsync();
            RaportExport("Animals");
        }

        private string title;

        public string Title
        {
            get => title;
            set => title = value;
        }

        private bool _IsActive;
        public bool IsActive
        {
            get => _IsActive;

            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;

                    if (_IsActive != false)
                    {
                        eventAggregator.GetEvent<ShowStatusBar>().Publish(1);
                    }
                    else
                    {
                        eventAggregator.GetEvent<HideStatusBar>().Publish(null);
                    }

                    IsActiveChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsActiveChanged = delegate { };

        private static bool dictionariesLoaded = false;

        protected override async void OnWindowLoadedAction()
        {
            IsBusy = true;

            if (dictionariesLoaded == false)
            {
                await sharedScaffoldingService.UIThread3(async () =>
                {
                    await dictionariesService.LoadDictionaries();
                });
                dictionariesLoaded = true;
            }
            await refreshService.RefreshView(
                animalView: animalView,
                sampleView: sampleView,
                testView: testView
                );
            IsBusy = false;
        }

        private void OnRefreshAnimalDataGrid(object obj)
        {
            OnWindowLoadedAction();
        }

        private Animal SetFocus()
        {
            Animal resultAnimal = SelectionService.SelectedAnimal;

            if (resultAnimal != null)
            {
                if (resultAnimal.Samples != null)
                {
                    if (resultAnimal.Samples.Count > 0)
                    {
                        return resultAnimal;
                    }
                    else
                    {
                        return AnimalModel.Collection
                            .FirstOrDefault();
                    }
                }
                else
                {
                    return AnimalModel.Collection
                                               .FirstOrDefault();
                }
            }
            else
            {
                return AnimalModel.Collection
                    .FirstOrDefault();
            }
        }

        private void MainWindowClosing(object sender, CancelEventArgs e)
        {
        }
    }
}
