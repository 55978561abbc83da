/*
 * Exposes the wizard service's CSV mapping state to the animal mapping view: the properties read
 * and replace the service's column array and collections, and the reset command clears the mapping
 * through that service. The page reports itself valid without checking anything, so the wizard can
 * always move past it.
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

    /// <summary>
    /// Wizard page for mapping animal columns to file columns. All state lives in the shared
    /// CsvMappingService, so this page and the sample and test mapping pages read and write the same
    /// FileColumns and AssignedFileColumns collections.
    /// </summary>
    public class MapAnimalPageViewModel : PageViewModelAbstract
    {
        /// <summary>
        /// Built on the first read of ResetCommand and reused afterwards, so every binding gets the
        /// same command instance.
        /// </summary>
        private ICommand                            resetCommand                = null;
        /// <summary>
        /// Initializes new instance of MapAnimalPageViewModel.
        /// </summary>
        public MapAnimalPageViewModel(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
        }

        /// <summary>
        /// Read-only: the animal column names come straight from the mapping service.
        /// </summary>
        public string[] AnimalColumns
        {
            get
            {
                return wizardService.CsvMappingService.AnimalColumns;
            }
        }

        public ObservableCollection<string> AnimalFileColumns
        {
            get
            {
                return wizardService.CsvMappingService.FileColumns;
            }
            set
            {
                // Assigning swaps the collection on the shared service itself, so the other
                // mapping pages get the new instance too.
                wizardService.CsvMappingService.FileColumns = value;
                OnPropertyChanged(() => wizardService.CsvMappingService.FileColumns);
            }
        }

        public ObservableCollection<string>   AssignedFileColumns
        {
            get
            {
                // The view's Add button appends the selected file column to this collection, which
                // pairs it with the next animal column.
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
                    resetCommand = new WizardRelayCommand(() => ResetOperation());
                }
                return resetCommand;
            }
        }

        private void ResetOperation()
        {
            wizardService.CsvMappingService.ResetMapping();
        }

        internal override bool IsPageValid()
        {
            // Returns true even when no file column has been assigned.
            return true;
        }

        public override string DisplayName
        {
            get
            {
                var retVal = "Animals import.";
                return retVal;
            }
        }
    }
}
