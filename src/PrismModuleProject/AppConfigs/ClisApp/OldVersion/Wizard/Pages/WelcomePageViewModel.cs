/*
 * View model for the wizard's opening page, where the user picks the CSV file, the field separator
 * and a stored or new CSV-to-database mapping. Most setters copy their value straight into the
 * wizard service, and the separator also goes into its CSV mapping service, so later pages read
 * these choices from the service rather than from this page. The list of stored mapping names is
 * loaded asynchronously for the wizard's current step.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Prism.Logging;
using Prism.Regions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    /// <summary>
    /// Wizard import - welcome (hello) page vie model
    /// Stride 0
    /// </summary>
    public class WelcomePageViewModel : PageViewModelAbstract
    {
        #region Fields

        private WizardRelayCommand fileDialogCommand;
        private string filePath;
        private SeparatorModel separators;
        private string selectedSeparator;

        private List<string> csvDbMappingNames;
        private string csvDbMappingName;
        private string newCsvDbMappingName;
        #endregion

        #region Constructor

        public WelcomePageViewModel(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
            // Through the setter, so the first separator reaches the wizard and CSV mapping
            // services from the start.
            separators = new SeparatorModel();
            SelectedSeparator = SeparatorModel[0];
        }

        /// <summary>
        /// The stored mapping names of the wizard's step, read each time the page is shown.
        /// </summary>
        protected override async void Initilize()
        {
            // The names list keeps its old value until the query for the current step completes;
            // the setter then raises the change notification the bound list needs.
            CsvDbMappingNames = await new MappingCsv().QueryStepNames(wizardService.Step);
        }

        #endregion

        #region Commands

        public ICommand FileDialogCommand
        {
            get
            {
                // The command is created on first read and reused afterwards.
                if (fileDialogCommand == null)
                {
                    fileDialogCommand = new WizardRelayCommand(() => FileDialogOperation());
                }
                return fileDialogCommand;
            }
        }

        private void FileDialogOperation()
        {
            // The path is read from the service after BrowseFile returns, so the page shows
            // whatever path the service holds once the dialog closes.
            this.wizardService.BrowseFile();

            FilePath = this.wizardService.FilePath;
        }

        #endregion

        #region Properties

        public string FilePath
        {
            get { return filePath; }
            set
            {
                if (value != filePath)
                {
                    filePath = value;
                    this.OnPropertyChanged(() => this.FilePath);
                }
            }
        }

        public SeparatorModel SeparatorModel
        {
            get
            {
                return separators;
            }
        }

        public string SelectedSeparator
        {
            get { return selectedSeparator; }
            set
            {
                // Comparing first means re-selecting the same separator pushes nothing to the
                // services; a new one reaches both the wizard service and its CSV mapping service
                // before the change notification.
                if (value != selectedSeparator)
                {
                    selectedSeparator = value;
                    this.wizardService.Delimiter = selectedSeparator;
                    this.wizardService.CsvMappingService.Delimiter = selectedSeparator;
                    this.OnPropertyChanged(() => this.SelectedSeparator);
                }
            }
        }

        public List<string> CsvDbMappingNames
        {
            get 
            { 
                return csvDbMappingNames; 
            }
            set
            {
                SetProperty(ref csvDbMappingNames, value, "CsvDbMappingNames");
            }
        }

        public string CsvDbMappingName
        {
            get
            {
                return csvDbMappingName;
            }
            set
            {
                // The wizard service gets the name on every set, even when SetProperty found the
                // value unchanged and raised nothing.
                SetProperty(ref csvDbMappingName, value, "CsvDbMappingName");
                this.wizardService.CsvDbMapping = csvDbMappingName;
            }
        }

        public string NewCsvDbMappingName
        {
            get
            {
                return newCsvDbMappingName;
            }
            set
            {
                // As with CsvDbMappingName, the new mapping name is passed to the wizard service
                // on every assignment.
                SetProperty(ref newCsvDbMappingName, value, "NewCsvDbMappingName");
                this.wizardService.NewCsvDbMapping = newCsvDbMappingName;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Is current page valid
        /// </summary>
        internal override bool IsPageValid()
        {
            // Always valid, so no choice on this page blocks moving on.
            return true;
        }

        #endregion

        #region Implementation of IShellAware

        /// <summary>
        /// Gets the display name for page.
        /// </summary>
        public override string DisplayName
        {
            get 
            {
                // Example: with Step 3 the title reads "Import from file to database. Step 3".
                return "Import from file to database. Step " + this.wizardService.Step; 
            }
        }
        #endregion
    }
}
