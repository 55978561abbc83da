/*
 * Collects the sample-sheet header, chooses the CSV separator and saves the sheet through the
 * wizard service. The constructor seeds the header with Permissions.Instance.UserName, the current
 * time, a default separator and the chip types. It also listens to header edits so that the save
 * command re-evaluates its CanExecute, which is ValidateData. Saving builds a timestamped file
 * name, hands it to wizardService.SaveFile and copies back the path the service reports. The page
 * is valid only when the header passes ValidateData and pathService accepts that path.
 */
namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.GraphicsModuleProject.Wpf;
    using   VELRATOR.ModelModuleProject.ClisModel;
    using   VELRATOR.ModelModuleProject.CommonModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Commands;
    using   Prism.Logging;
    using   System;
    using   System.ComponentModel;
    using   System.Collections.Generic;
    using   System.Collections.ObjectModel;
    using   System.Windows.Input;

    /// <summary>
    /// The separators offered for the CSV file; index 0, the comma, is the default the page
    /// selects.
    /// </summary>
    public class SeparatorModel : ObservableCollection<string>
    {
        public SeparatorModel()
        {
            Add(",");
            Add(";");
        }
    }

    public class SampleSheetHeaderViewModel : PageViewModelAbstract
    {
        #region Private declarations
        private SampleSheetHeader   header          = null;
        private ICommand            fileDialogCommand   = null;
        private SeparatorModel      separators      = null;
        private IPathService        pathService     = null;
        private string              filePath        = null;
        private List<ChipType>       matrices        = null;
        #endregion Private declarations
        #region Constructors
        public SampleSheetHeaderViewModel(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService, IPathService pathService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
            // The Header setter creates FileDialogCommand lazily to raise its CanExecuteChanged,
            // so this works before any other field is set.
            this.Header                 = new SampleSheetHeader();
            this.separators             = new SeparatorModel();
            // separators must be assigned first, since SeparatorModel reads it; selecting "," also
            // pushes the delimiter to the wizard and mapping services.
            SelectedSeparator           = SeparatorModel[0];
            Header.Investigator         = Permissions.Instance.UserName;
            Header.Date                 = DateTime.Now;
            // A new list, so adding or removing matrices here leaves the dictionary's ChipTypes
            // collection alone.
            Matrices                    = new List<ChipType>(wizardService.ModelsService.DictionariesService.ChipTypes);
            // Subscribed after the initial Investigator and Date are set, so those assignments do
            // not go through Header_PropertyChanged.
            Header.PropertyChanged      += Header_PropertyChanged;
            this.pathService            = pathService;
        }
        #endregion Constructors
        #region Properties

        /// <summary>
        /// Represents file path containg sample sheet
        /// </summary>
        public string FilePath
        {
            get
            {
                return filePath;   
            }
            set
            {
                if (value != filePath)
                {
                    filePath = value;
                    OnPropertyChanged(() => FilePath);
                }
            }
        }

        /// <summary>
        /// Sample sheet header data object
        /// </summary>
        public SampleSheetHeader    Header
        {
            get
            {
                return header;
            }
            set
            {
                SetProperty(ref header, value);
                // Both requery calls let buttons bound to commands re-check CanExecute against the
                // new header.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                ((DelegateCommand)FileDialogCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// CSV separator model
        /// </summary>
        public SeparatorModel   SeparatorModel
        {
            get
            {
                return separators;
            }
        }

        /// <summary>
        /// Current CSV separator
        /// </summary>
        private string selectedSeparator = null;
        public string SelectedSeparator
        {
            get
            {
                return selectedSeparator;
            }
            set
            {
                if (value != selectedSeparator)
                {
                    selectedSeparator                           = value;
                    // The wizard and its mapping service receive the same delimiter, keeping them
                    // in step.
                    wizardService.Delimiter                     = selectedSeparator;
                    wizardService.CsvMappingService.Delimiter   = selectedSeparator;
                    OnPropertyChanged(() => SelectedSeparator);
                }
            }
        }

        /// <summary>
        /// Save sample sheet to CSV file
        /// </summary>
        public ICommand FileDialogCommand
        {
            get
            {
                if (fileDialogCommand == null)
                {
                    // CanExecute is ValidateData, so saving stays disabled until the header's text
                    // fields are filled in and a matrix type is chosen.
                    fileDialogCommand = new DelegateCommand(() => FileDialogOperation(), () => ValidateData());
                }
                return fileDialogCommand;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Save sample sheet to CSV file
        /// </summary>
        private void FileDialogOperation()
        {
            // Gives e.g. "SampleSheet_P1_E2_dd_MM_yyyy_14_05_09_042" for project P1 and experiment
            // E2 at 14:05:09.042. TimeSpan's "hh" is the hour, 00 to 23, and "fff" is the
            // milliseconds. No extension is added here.
            string fileName = string.Format("SampleSheet_{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}", Header.ProjectName
                                                                                             , Header.ExperimentName
                                                                                             , DateTime.Now.Date.ToString("dd")
                                                                                             , DateTime.Now.Date.ToString("MM")
                                                                                             , DateTime.Now.Date.ToString("yyyy")
                                                                                             , DateTime.Now.TimeOfDay.ToString("hh")
                                                                                             , DateTime.Now.TimeOfDay.ToString("mm")
                                                                                             , DateTime.Now.TimeOfDay.ToString("ss")
                                                                                             , DateTime.Now.TimeOfDay.ToString("fff"));
            wizardService.SaveFile(fileName);
            // The path comes from the wizard service after SaveFile, and setting it notifies the
            // view only if it changed.
            FilePath = wizardService.FilePath;
        }

        /// <summary>
        /// Header_PropertyChanged
        /// </summary>
        void Header_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((DelegateCommand)FileDialogCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Check if page data is valid
        /// </summary>
        internal override bool IsPageValid()
        {
            return ValidateDataAndPath();
        }

        /// <summary>
        /// Check if header data and file path are valid
        /// </summary>
        private bool ValidateDataAndPath()
        {
            var retVal = ValidateData();
            // ValidateData runs first and throws on a null Header before the path is looked at. An
            // invalid path gives false whatever the data result.
            if(!pathService.IsValid(FilePath))
                return false;
            return retVal;
        }

        private bool ValidateData()
        {
            if (Header == null)
                throw new Exception("Header data object is null");
            // Each text field must pass TextNotEmptyValidationRule; the culture passed is null.
            var txtRule                 = new TextNotEmptyValidationRule();
            var resultProject           = txtRule.Validate(Header.ProjectName, null);
            var resultExperiment        = txtRule.Validate(Header.ExperimentName, null);
            var resultInvestigator      = txtRule.Validate(Header.Investigator, null);
            var resultDateValid         = true;
            // Starts as a failure, so a header with no MatrixType chosen is invalid; only a chosen
            // type's Name is checked.
            var resultMatrixType        = new System.Windows.Controls.ValidationResult(false, "");
            if (Header.MatrixType != null)
                resultMatrixType        = txtRule.Validate(Header.MatrixType.Name, null);
            return resultProject.IsValid && resultExperiment.IsValid && resultInvestigator.IsValid && (resultDateValid == true) && resultMatrixType.IsValid;
        }

        public override string DisplayName
        {
            get
            {
                // The step is read on each get, e.g. step 1 gives "Data for sample sheet header.
                // Step 1".
                return "Data for sample sheet header. Step " + wizardService.Step;
            }
        }

        public List<ChipType> Matrices
        {
            get { return matrices; }
            set { matrices = value; }
        }
        #endregion Methods
    }
}
