/*
 * Page view model for mapping imported CSV file columns onto the test columns, built the same way
 * as the sample page. TestColumns reads the target names from wizardService.CsvMappingService.
 * TestFileColumns and AssignedFileColumns pass reads and writes straight through to that service's
 * FileColumns and AssignedFileColumns. The reset command asks the service to clear the mapping,
 * and validity is unconditional.
 */
namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.ModelModuleProject.CommonModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Commands;
    using   Prism.Logging;
    using   System.Collections.ObjectModel;
    using   System.Windows.Input;

    public class MapTestPageViewModel : PageViewModelAbstract
    {
        private ICommand                                resetCommand                = null;
        /// <summary>
        /// Initializes new instance of MapTestPageViewModel.
        /// </summary>
        public MapTestPageViewModel(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
        }

        public string[] TestColumns
        {
            get
            {
                return wizardService.CsvMappingService.TestColumns;
            }
        }

        /// <summary>
        /// Backed by the same FileColumns property of the mapping service that SampleFileColumns
        /// uses on the sample page.
        /// </summary>
        public ObservableCollection<string> TestFileColumns
        {
            get
            {
                return wizardService.CsvMappingService.FileColumns;
            }
            set
            {
                wizardService.CsvMappingService.FileColumns = value;
                OnPropertyChanged(() => wizardService.CsvMappingService.FileColumns);
            }
        }

        public ObservableCollection<string>   AssignedFileColumns
        {
            get
            {
                return wizardService.CsvMappingService.AssignedFileColumns;
            }
            set
            {
                wizardService.CsvMappingService.AssignedFileColumns = value;
                OnPropertyChanged(() => wizardService.CsvMappingService.AssignedFileColumns);
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                if (resetCommand == null)
                {
                    // Created lazily and kept, so repeated reads of ResetCommand return one
                    // instance.
                    resetCommand = new WizardRelayCommand(() => ResetOperation());
                }
                return resetCommand;
            }
        }

        private void ResetOperation()
        {
            wizardService.CsvMappingService.ResetMapping();
        }

        /// <summary>
        /// Always true: no mapping state is checked here.
        /// </summary>
        internal override bool IsPageValid()
        {
            return true;
        }

        public override string DisplayName
        {
            get
            {
                // A fixed caption; unlike the sample-sheet pages it carries no step number.
                var retVal = "Tests import.";
                return retVal;
            }
        }
    }
}
