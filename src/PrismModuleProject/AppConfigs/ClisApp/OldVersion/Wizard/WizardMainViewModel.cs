/*
 * Drives a multi-page CSV import and sample-sheet export wizard. Initialise picks a variant by
 * step number 0 to 4, puts the matching named CSV mapping service and the compile services into
 * the shared wizard service, builds that variant's ordered list of page view models and shows the
 * first page. Next and Previous commands, enabled by the current page's validity and position,
 * move through Pages. Before each forward move a step-specific handler pushes the current page's
 * work to the services: file path and delimiter, advancing the mapping state machine, saving the
 * mapping, resolving duplicates or writing CSV reports. Previous steps the mapping state back to
 * match the page shown, and closing goes through RequestClose, which publishes HideWizardEvent.
 * Initialise must run before any command is used, since Pages and CurrentPage are unset until
 * then.
 */
using Unity;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages;
using VELRATOR.PrismModuleProject.Configs;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Logging;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard
{
    /// <summary>
    /// Raises PropertyChanged for the bound CurrentPage, IsOnLastPage and IsBusy. It implements
    /// Prism's IActiveAware so that Prism can set IsActive, which OnShutdown reads to decide
    /// whether to block an application shutdown.
    /// </summary>
    public class WizardMainViewModel : INotifyPropertyChanged, IActiveAware
    {
        #region Props

        /// <summary>
        /// Ordered page list filled by CreatePages. A page's position in it is its navigation
        /// index, and several handlers cast pages by fixed position, so reordering a
        /// CreatePagesStepN list changes behaviour.
        /// </summary>
        private List<PageViewModelAbstract> pages;
        private PageViewModelAbstract currentPage;

        /// <summary>
        /// The three commands are created lazily on first get and then cached, so every binding
        /// shares one instance.
        /// </summary>
        private WizardRelayCommand cancelCommand;

        private WizardRelayCommand moveNextCommand;
        private WizardRelayCommand movePreviousCommand;

        #endregion //Props

        #region TestServices
        //--------------------------TEST-SERVICES---------------------
        //------------------------------------------------------------
        //--------------------------TEST-SERVICES---------------------

        private readonly IUnityContainer container;

        /// <summary>
        /// Shared wizard state read by the Next handlers: Step, file path, delimiter, stored and
        /// new mapping strings, and the services that Initialise assigns.
        /// </summary>
        private IWizardService wizardModel;
        private IDuplicateService duplicateSelectorService;
        private ILoggerFacade loggerService;
        private IEventAggregator eventAggregator;
        /// <summary>
        /// Used by OnShutdown to re-activate the wizard view in the modal region.
        /// </summary>
        private IRegionManager regionManager;
        //test fot sample import
        private IMappingStateService mappingStateService;
        //------------------------------------------------------------
        //------------------------------------------------------------                

        //export fro admission date operation on sample
        private IExportType<Sample> exporter;

        //export for SampleSheet operation
        private IExportType<SampleSheetHeader> headerSampleSheetExport;
        /// <summary>
        /// In step 4 both sheet exporters write to the same file: the header exporter overwrites
        /// it, then the data exporter appends to it.
        /// </summary>
        private IExportType<SampleSheet> dataSampleSheetExport;

        #endregion TestServices

        /// <summary>
        /// Backing field for IsBusy. It is set from the IsBusyCommand event and around duplicate
        /// resolution in step 1.
        /// </summary>
        private bool isbusy;

        /// <summary>
        /// Selects the wizard variant 0 to 4, which decides the mapping service registration, the
        /// page list and which Next handler runs.
        /// </summary>
        private int step;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="wizardService"></param>
        /// <param name="duplicateSelectorService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="regionManager"></param>
        /// <param name="loggerService"></param>
        /// <param name="mappingStateService"></param>
        /// <param name="exporter"></param>
        public WizardMainViewModel(IUnityContainer container, IWizardService wizardService, IDuplicateService duplicateSelectorService,
            IEventAggregator eventAggregator, IRegionManager regionManager, ILoggerFacade loggerService, IMappingStateService mappingStateService, IExportType<Sample> exporter,
            IExportType<SampleSheetHeader> headerSampleSheetExport, IExportType<SampleSheet> dataSampleSheetExport)
        {
            // Stores the dependencies and subscribes to IsBusyCommand. Pages, mapping services and
            // the shutdown hook are set up later, by Initialise.
            this.container = container;
            this.wizardModel = wizardService;
            this.duplicateSelectorService = duplicateSelectorService;
            this.loggerService = loggerService;
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
            this.mappingStateService = mappingStateService;
            this.exporter = exporter;
            this.headerSampleSheetExport = headerSampleSheetExport;
            this.dataSampleSheetExport = dataSampleSheetExport;


            // The subscription that follows marshals to the UI thread and passes
            // keepSubscriberReferenceAlive as true. The event aggregator therefore holds a strong
            // reference to this view model, and any publisher of IsBusyCommand can toggle IsBusy.
            this.IsBusy = false;

            //sumarry buttons are not showing without this
            this.eventAggregator.GetEvent<IsBusyCommand>().Subscribe((busy) => { IsBusyCmd(busy); }, ThreadOption.UIThread, true);
        }
        /// <summary>
        /// Goes through the property rather than the field so that PropertyChanged is raised.
        /// </summary>
        private void IsBusyCmd(bool busy)
        {
            IsBusy = busy;
        }
        /// <summary>
        /// Must be called once before the wizard is shown. Step is set first because both the
        /// mapping switch and CreatePages read it, and CurrentPage is set last, after the page list
        /// exists.
        /// </summary>
        public void Initialise(int step)
        {
            this.Step = step;
            wizardModel.Step = step;
            //csv mapping service
            switch (Step)
            {
                // Steps 0 to 4 resolve the named registration "Import" plus the step number; for
                // example, step 3 resolves "Import3". Any other value falls back to "Import1".
                case 0:
                    wizardModel.CsvMappingService = this.container.Resolve<ICsvMappingService>("Import0");
                    break;
                case 1:
                    wizardModel.CsvMappingService = this.container.Resolve<ICsvMappingService>("Import1");
                    break;
                case 2:
                    wizardModel.CsvMappingService = this.container.Resolve<ICsvMappingService>("Import2");
                    break;
                case 3:
                    wizardModel.CsvMappingService = this.container.Resolve<ICsvMappingService>("Import3");
                    break;
                case 4:
                    wizardModel.CsvMappingService = this.container.Resolve<ICsvMappingService>("Import4");
                    break;
                default:
                    wizardModel.CsvMappingService = this.container.Resolve<ICsvMappingService>("Import1");
                    break;
            }

            //separated with wizardmodel step cos during the dynamic csv field mapping leave the field empty
            wizardModel.DuplicateService = this.container.Resolve<IDuplicateService>();
            // Compile services for animals, samples and tests; the step 1 ToDatabase handler uses
            // CompileSampleData to build the report rows.
            wizardModel.CompileAnimalData = this.container.Resolve<ICompileDataService<Animal>>();
            wizardModel.CompileSampleData = this.container.Resolve<ICompileDataService<Sample>>();
            wizardModel.CompileTestData= this.container.Resolve<ICompileDataService<Test>>();

            //test
            mappingStateService.MappingService = wizardModel.CsvMappingService;



            // Registering into the global Commands.ShutdownCommand lets an application shutdown
            // reach OnShutdown with a cancellable argument.
            this.ShutdownCommand = new DelegateCommand<CancelEventArgs>(OnShutdown);
            Commands.ShutdownCommand.RegisterCommand(this.ShutdownCommand);

            // Cancel, Next on a last page and the finished step 4 export all end in
            // OnRequestClose, and this handler turns that into a HideWizardEvent with a null
            // payload.
            this.RequestClose += (o, k) =>
            {
                eventAggregator.GetEvent<HideWizardEvent>().Publish(null);
            };

            // CreatePages switches on Step, which was already set at the top of this method.
            this.CreatePages();

            // Setting CurrentPage marks the first page as current and raises the change
            // notifications the view binds to.
            this.CurrentPage = this.Pages[0];
        }



        /// <summary>
        /// Indicates if the commands are active (in current use)
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isbusy;

            }
            set
            {
                this.isbusy = value;
                // Raises the notification on every set, even when the value does not change.
                this.OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Raises no PropertyChanged. Initialise copies the value into wizardModel.Step, and
        /// MoveToNextPage dispatches on that copy.
        /// </summary>
        public int Step
        {
            get
            {
                return this.step;
            }
            set
            {
                this.step = value;
            }
        }



        /// <summary>
        /// Registered with the global shutdown composite in Initialise; OnShutdown may set Cancel
        /// on its argument.
        /// </summary>
        public DelegateCommand<CancelEventArgs> ShutdownCommand { get; set; }

        private bool isActive;
        /// <summary>
        /// The setter raises IsActiveChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                this.isActive = value;
                IsActiveChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Starting the event with an empty delegate means it is never null, so the setter can
        /// invoke it without a check.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };

        public ICommand CancelCommand
        {
            get
            {
                // Cancel has no canExecute predicate and closes without doing any mapping or
                // export work.
                if (this.cancelCommand == null)
                    this.cancelCommand = new WizardRelayCommand(() => this.CancelOperation());

                return this.cancelCommand;
            }
        }
        //--
        private void CancelOperation()
        {
            this.OnRequestClose();
        }

        public ICommand MovePreviousCommand
        {
            get
            {
                // The second delegate is the canExecute predicate, based on the current page's
                // position in Pages.
                if (this.movePreviousCommand == null)
                    this.movePreviousCommand = new WizardRelayCommand(() => this.MoveToPreviousPage(),
                                                                   () => this.CanMoveToPreviousPage);

                return this.movePreviousCommand;
            }
        }
        //--
        private bool CanMoveToPreviousPage
        {
            // False on the first page (index 0), and also when CurrentPageIndex returns -1 for a
            // null current page.
            get { return 0 < this.CurrentPageIndex; }
        }
        //--
        private void MoveToPreviousPage()
        {
            if (this.CanMoveToPreviousPage)
            {
                // Back on a mapping page, the mapping state steps back to that page's (showing its
                // mapping again); back on the welcome page the mapping starts anew. Next then maps
                // the page again.
                var page = this.Pages[this.CurrentPageIndex - 1];
                // Picks the mapping state object that belongs to the destination page's type;
                // pages that are not mapping pages give null, so the state is not touched. For
                // example, in step 0, going from ReadFile (index 4) back to MapTest (index 3)
                // gives MappingTest, and RunPrevious runs once if the current state is not already
                // MappingTest. Going from Step1Duplicates back to ReadFile gives null, so nothing
                // changes.
                var pageState = page is MapAnimalPageViewModel ? mappingStateService.MappingAnimal
                    : page is MapSamplePageViewModel ? mappingStateService.MappingSample
                    : page is MapTestPageViewModel ? mappingStateService.MappingTest : null;
                if (page is WelcomePageViewModel)
                    mappingStateService.MappingState = mappingStateService.MappingInitial;
                else if (pageState != null && mappingStateService.MappingState != pageState)
                    mappingStateService.RunPrevious();
                // Navigates to the same page as the lookup above, index minus one.
                this.CurrentPage = this.Pages[this.CurrentPageIndex - 1];
            }
        }


        public ICommand MoveNextCommand
        {
            get
            {
                // Next is enabled only while a current page exists and reports itself valid.
                if (this.moveNextCommand == null)
                    this.moveNextCommand = new WizardRelayCommand(() => this.MoveToNextPage(),
                                                               () => this.CanMoveToNextPage);

                return this.moveNextCommand;
            }
        }

        private bool CanMoveToNextPage
        {
            get
            {
                // Validity is decided entirely by the page's own IsPageValid.
                return this.CurrentPage != null && this.CurrentPage.IsPageValid();
            }
        }
        //--
        private async void MoveToNextPage()
        {
            // Dispatches on wizardModel.Step, which Initialise sets equal to Step. The handlers
            // for steps 0, 2 and 3 are synchronous; the handlers for steps 1 and 4 are awaited.
            // Only the step 4 call is wrapped here, and a failure there shows an Error box while
            // the wizard stays on its last page, because OnRequestClose is not reached.
            if (wizardModel.Step == 0)
                MoveToNextPageCsvStep0();
            else if (wizardModel.Step == 1)
                await MoveToNextPageCsvStep1();
            else if (wizardModel.Step == 2)
                MoveToNextPageCsvStep2();
            else if (wizardModel.Step == 3)
                MoveToNextPageCsvStep3();
            else if (wizardModel.Step == 4)
            {
                try
                {
                    await MoveToNextPageCsvStep4();
                }
                catch (Exception e)
                {
                    // Errors go to the user as a custom message box carrying the exception
                    // message, not to the logger.
                    var interaction = eventAggregator.GetEvent<ShowCustomMessageBox>();
                    var confirm = new Confirmation { Title = "Error", Content = e.Message };
                    interaction.Publish(confirm);
                }
            }

        }
        //test
        private void MoveToNextPageCsvStep0()
        {
            // The guard repeats the command's canExecute check, so a direct call while the page is
            // invalid does nothing.
            if (this.CanMoveToNextPage)
            {
                // On the last page (Summary, index 7 of 8 in step 0) Next closes the wizard
                // instead of advancing.
                if (this.CurrentPageIndex < this.Pages.Count - 1)
                {
                    //map the controls to service
                    if (this.CurrentPage is WelcomePageViewModel)
                    {
                        //initialize file and csv-db mapping, initialization does matching too
                        wizardModel.CsvMappingService.ImportFile.Path = wizardModel.FilePath;
                        // The import file gets the chosen path and delimiter before
                        // InitializeMapping runs, and initialisation also does the column
                        // matching.
                        wizardModel.CsvMappingService.ImportFile.Delimiter = wizardModel.Delimiter;
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        // A non-blank NewCsvDbMapping makes initialisation start from an empty
                        // previous mapping instead of the stored CsvDbMapping. With
                        // NewCsvDbMapping blank, the stored CsvDbMapping is passed unchanged.
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            previousCsvMapping = "";
                        }
                        // InitializeMapping then RunNext advances the mapping state once, in step
                        // with moving from the welcome page to the first mapping page.
                        mappingStateService.MappingService.InitializeMapping(wizardModel.Step, previousCsvMapping);
                        mappingStateService.RunNext();
                    }
                    //state machine run next
                    else if (this.CurrentPage is MapAnimalPageViewModel)
                    {
                        // Each mapping page advances the state machine once, so state and page
                        // index move forward together and MoveToPreviousPage can step them back.
                        mappingStateService.RunNext();
                    }
                    //state machine run next
                    else if (this.CurrentPage is MapSamplePageViewModel)
                    {
                        mappingStateService.RunNext();
                    }
                    else if (this.CurrentPage is MapTestPageViewModel)
                    {
                        //state machine next page
                        mappingStateService.RunNext();

                        //save mapping if needed
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        // The mapping is saved on the last mapping page, after the state advance.
                        // A non-blank NewCsvDbMapping replaces the stored CsvDbMapping as the
                        // string passed to SaveMapping.
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            //when user open file that wasnot mapped produce more combination than expected
                            //and want to add the new mapped configuration and override the old
                            previousCsvMapping = wizardModel.NewCsvDbMapping;
                        }
                        mappingStateService.MappingService.SaveMapping(wizardModel.Step, previousCsvMapping);
                    }
                    else if (this.CurrentPage is ReadFilePageViewModel)
                    {
                        //nothing to map just file set the file

                    }
                    else if (this.CurrentPage is Step1DuplicatesViewModel)
                    {
                        //nothing to map just list of duplicates, filtered out in ToDatabase controller
                    }
                    // The page advances after the page work above, so the next page sees the
                    // services already updated.
                    CurrentPage = this.Pages[this.CurrentPageIndex + 1];
                }
                else
                {
                    this.OnRequestClose();
                }
            }
        }
        //TEST
        private async Task MoveToNextPageCsvStep1()
        {
            // Step 1 page order: Welcome 0, MapAnimal 1, MapSample 2, MapTest 3, ReadFile 4,
            // ChoseAdmissionDate 5, Step1Duplicates 6, ToDatabase 7, Summary 8.
            if (this.CanMoveToNextPage)
            {
                if (this.CurrentPageIndex < this.Pages.Count - 1)
                {
                    //map the controls to service
                    if (this.CurrentPage is WelcomePageViewModel)
                    {
                        //initialize file and csv-db mapping, initialization does matching too
                        wizardModel.CsvMappingService.ImportFile.Path = wizardModel.FilePath;
                        wizardModel.CsvMappingService.ImportFile.Delimiter = wizardModel.Delimiter;
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            previousCsvMapping = "";
                        }
                        mappingStateService.MappingService.InitializeMapping(wizardModel.Step, previousCsvMapping);
                        //state machine run next
                        mappingStateService.RunNext();
                    }
                    // A plain if starts a second chain here. On the welcome page none of the
                    // following types match, so only the welcome work runs.
                    if (this.CurrentPage is MapAnimalPageViewModel)
                    {
                        //state machine run next
                        mappingStateService.RunNext();
                    }
                    //state machine run next
                    else if (this.CurrentPage is MapSamplePageViewModel)
                    {
                        mappingStateService.RunNext();
                    }
                    else if (this.CurrentPage is MapTestPageViewModel)
                    {
                        //state machine next page
                        mappingStateService.RunNext();

                        //save mapping if needed
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            //when user open file that wasnot mapped produce more combination than expected
                            //and want to add the new mapped configuration and override the old
                            previousCsvMapping = wizardModel.NewCsvDbMapping;
                        }
                        mappingStateService.MappingService.SaveMapping(wizardModel.Step, previousCsvMapping);
                    }
                    else if (this.CurrentPage is ReadFilePageViewModel)
                    {
                        //nothing to map just file set the file
                        var page = (ChoseAdmissionDateViewModel) Pages[this.CurrentPageIndex + 1];
                        // The page after ReadFile is cast by position to
                        // ChoseAdmissionDateViewModel, which depends on CreatePagesStep1 placing
                        // it at index 5 right after ReadFile at 4. Its Samples is set to a new
                        // ObservableCollection filled from the import file's samples.
                        page.Samples = new ObservableCollection<Sample>(wizardModel.CsvMappingService.ImportFile.Samples);
                        //nothing to map just file set the file

                    }
                    else if (this.CurrentPage is ChoseAdmissionDateViewModel)
                    {
                        //nothing to map processing
                        var page = (ChoseAdmissionDateViewModel)Pages[this.CurrentPageIndex];
                        // The admission date page processes its results before the wizard leaves
                        // it.
                        page.ProcessResults();
                    }
                    else if (this.CurrentPage is Step1DuplicatesViewModel)
                    {
                        // IsBusy is set to true and then back to false around ResolveDuplicates,
                        // on the same synchronous path.
                        this.IsBusy = true;
                        //resolve duplicates (name + admission) duplicates
                        wizardModel.DuplicateService.ResolveDuplicates();
                        this.IsBusy = false;
                        //nothing to map just list of duplicates, filtered out in ToDatabase controller
                    }
                    else if (this.CurrentPage is ToDatabaseViewModel)
                    {
                        //nothing to map but export of duplicated if any
                        try
                        {
                            //compile all not only the drop ones, cos other metadata is needed that is saved white compiling
                            List<Sample> cleanList = wizardModel.CompileSampleData.CompileDuplicatedData(
                                                                    wizardModel.CsvMappingService.ImportFile.Samples,
                                                                    wizardModel.DuplicateService.SampleDuplicatesList);

                            // The format gives the month without a leading zero and two-digit day,
                            // year, hour, minute and second. hh is the 12-hour clock, and no AM/PM
                            // marker is written.
                            DateTime time = DateTime.Now;
                            string format = "M_dd_yyyy___hh_mm_ss";
                            string timeString = time.ToString(format);

                            // The report file goes under c:\clis\report and is named by the
                            // timestamp.
                            string path = string.Format(@"c:\clis\report\{0}.csv", timeString);
                            // Opens without appending, writes one header line and then one row per
                            // compiled sample. DisposeAsync is awaited before the path is logged
                            // and shown.
                            exporter.Initialize(path, false);
                            exporter.WriteHeader();
                            foreach (var item in cleanList)
                            {
                                exporter.WriteObjAsRow(item);
                            }

                            await exporter.DisposeAsync();
                            // The same text is logged at Info level and shown to the user.
                            string messge = string.Format("Import report was generated to {0}", path);
                            this.loggerService.Log(messge, Category.Info, Priority.Medium);

                            var interaction = eventAggregator.GetEvent<ShowCustomMessageBox>();
                            var confirm = new Confirmation { Title = "Information on report", Content = messge };
                            interaction.Publish(confirm);
                        }
                        catch (Exception e)
                        {
                            // Any failure in compiling or writing is shown as an Error box. The
                            // page still advances afterwards, because the navigation below is
                            // outside the try.
                            var interaction = eventAggregator.GetEvent<ShowCustomMessageBox>();
                            var confirm = new Confirmation { Title = "Error", Content = e.Message };
                            interaction.Publish(confirm);
                        }

                    }

                    // From ToDatabase (index 7) this moves to Summary (index 8).
                    CurrentPage = this.Pages[this.CurrentPageIndex + 1];
                }
                else
                {
                    this.OnRequestClose();
                }
            }
        }
        //test
        private void MoveToNextPageCsvStep2()
        {
            // Step 2 page order: Welcome 0, MapSample 1, ReadFile 2, ToDatabase 3, Summary 4.
            // ToDatabase has no work in this step.
            if (this.CanMoveToNextPage)
            {
                if (this.CurrentPageIndex < this.Pages.Count - 1)
                {
                    //map the controls to service
                    if (this.CurrentPage is WelcomePageViewModel)
                    {
                        //initialize file and csv-db mapping, initialization does matching too
                        wizardModel.CsvMappingService.ImportFile.Path = wizardModel.FilePath;
                        wizardModel.CsvMappingService.ImportFile.Delimiter = wizardModel.Delimiter;
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            previousCsvMapping = "";
                        }
                        // RunNext runs twice because this step's page list has no animal mapping
                        // page, so the state moves two places to line up with MapSample.
                        mappingStateService.MappingService.InitializeMapping(wizardModel.Step, previousCsvMapping);
                        // if on that page we dont need to use animal mapping like first page of wizard
                        mappingStateService.RunNext();
                        //dont need to run next when pageview is : MapAnimalPageViewModel
                        mappingStateService.RunNext();
                    }
                    //state machine run next
                    else if (this.CurrentPage is MapSamplePageViewModel)
                    {
                        // MapSample is the only mapping page in this step, so it both advances the
                        // state and saves the mapping.
                        mappingStateService.RunNext();

                        //save mapping if needed
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            //when user open file that wasnot mapped produce more combination than expected
                            //and want to add the new mapped configuration and override the old
                            previousCsvMapping = wizardModel.NewCsvDbMapping;
                        }
                        mappingStateService.MappingService.SaveMapping(wizardModel.Step, previousCsvMapping);
                    }
                    else if (this.CurrentPage is ReadFilePageViewModel)
                    {
                        //nothing to process just file read
                    }

                    CurrentPage = this.Pages[this.CurrentPageIndex + 1];
                }
                else
                {
                    this.OnRequestClose();
                }
            }
        }
        //test
        private void MoveToNextPageCsvStep3()
        {
            // Step 3 page order: Welcome, MapAnimal, MapSample, MapTest, ReadFile, ToDatabase,
            // Summary. The mapping flow is the same as in step 1, without admission dates,
            // duplicates or a report.
            if (this.CanMoveToNextPage)
            {
                if (this.CurrentPageIndex < this.Pages.Count - 1)
                {
                    //map the controls to service
                    if (this.CurrentPage is WelcomePageViewModel)
                    {
                        //initialize file and csv-db mapping, initialization does matching too
                        wizardModel.CsvMappingService.ImportFile.Path = wizardModel.FilePath;
                        wizardModel.CsvMappingService.ImportFile.Delimiter = wizardModel.Delimiter;
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            previousCsvMapping = "";
                        }
                        mappingStateService.MappingService.InitializeMapping(wizardModel.Step, previousCsvMapping);
                        //state machine run next
                        mappingStateService.RunNext();
                    }
                    if (this.CurrentPage is MapAnimalPageViewModel)
                    {
                        //state machine run next
                        mappingStateService.RunNext();
                    }
                    //state machine run next
                    else if (this.CurrentPage is MapSamplePageViewModel)
                    {
                        mappingStateService.RunNext();
                    }
                    else if (this.CurrentPage is MapTestPageViewModel)
                    {
                        //state machine next page
                        mappingStateService.RunNext();

                        //save mapping if needed
                        string previousCsvMapping = wizardModel.CsvDbMapping;
                        if (!string.IsNullOrWhiteSpace(wizardModel.NewCsvDbMapping))
                        {
                            //when user open file that wasnot mapped produce more combination than expected
                            //and want to add the new mapped configuration and override the old
                            previousCsvMapping = wizardModel.NewCsvDbMapping;
                        }
                        mappingStateService.MappingService.SaveMapping(wizardModel.Step, previousCsvMapping);
                    }
                    else if (this.CurrentPage is ReadFilePageViewModel)
                    {
                        //nothing to map just file set the file

                    }
                    CurrentPage = this.Pages[this.CurrentPageIndex + 1];
                }
                else
                {
                    this.OnRequestClose();
                }
            }
        }
        //TEST
        private async Task MoveToNextPageCsvStep4()
        {
            // Step 4 has two pages: Next on the header page advances, and Next on the data page,
            // which is the last page, exports and closes.
            if (this.CanMoveToNextPage)
            {
                if (this.CurrentPageIndex < this.Pages.Count - 1)
                {
                    //map the controls to service
                    if (this.CurrentPage is SampleSheetHeaderViewModel)
                    {
                        //nothing to be passed on from view model to service, just file exists
                        //export will be on last page
                    }

                    // The header page passes nothing to any service; both exports run from the
                    // last page.
                    CurrentPage = this.Pages[this.CurrentPageIndex + 1];
                }
                else
                {

                    //export step on last page here
                    var page1 = (SampleSheetHeaderViewModel)Pages[0];
                    // Both pages are cast by fixed position, which depends on CreatePagesStep4
                    // adding the header page at 0 and the data page at 1.
                    var page2 = (SampleSheetDataViewModel)Pages[1];

                    //open file and overwrite it
                    headerSampleSheetExport.Initialize(page1.FilePath, false);
                    // Writes the header object to page1.FilePath after opening it without
                    // appending; the file is overwritten.
                    headerSampleSheetExport.WriteObjAsRowMixedWithHeader(page1.Header);
                    await headerSampleSheetExport.DisposeAsync();


                    //dont rewrite the file but append to it from the last row written in the previous WriteMethodExporter
                    dataSampleSheetExport.Initialize(page1.FilePath, true);
                    // The data exporter opens the same path with append set to true, after the
                    // header exporter has been awaited and disposed, so its header line and one
                    // row per selected animal come after the header block.
                    dataSampleSheetExport.WriteHeader();
                    foreach (var animal in page2.MultiSelectionService.SelectedAnimals)
                    {
                        dataSampleSheetExport.WriteObjAsRow(animal);
                    }
                    // If any write throws, execution stops here and the exception goes to the
                    // catch in MoveToNextPage, so no success message is shown and the wizard does
                    // not close.
                    await dataSampleSheetExport.DisposeAsync();

                    string messge = string.Format("SampleSheet report was generated to {0}", page1.FilePath);
                    this.loggerService.Log(messge, Category.Info, Priority.Medium);

                    var interaction = eventAggregator.GetEvent<ShowCustomMessageBox>();
                    var confirm = new Confirmation { Title = "Information on report", Content = messge };
                    interaction.Publish(confirm);
                    // Closes only after both exports have finished.
                    OnRequestClose();
                }
            }
        }
        //--

        public PageViewModelAbstract CurrentPage
        {
            get { return this.currentPage; }
            private set
            {
                // Assigning the same reference is ignored, so no notifications are raised.
                if (value == this.currentPage)
                    return;

                if (this.currentPage != null)
                {
                    // IsCurrentPage is cleared on the old page before it is set on the new one, so
                    // at most one page in the list has it set.
                    this.currentPage.IsCurrentPage = false;
                }

                this.currentPage = value;

                if (this.currentPage != null)
                {
                    this.currentPage.IsCurrentPage = true;
                }

                this.OnPropertyChanged("CurrentPage");
                // IsOnLastPage is derived from CurrentPage, so it is raised as well.
                this.OnPropertyChanged("IsOnLastPage");
            }
        }

        public bool IsOnLastPage
        {
            // For example, with step 4's two pages this is true at index 1; it is false when
            // CurrentPageIndex returns -1.
            get { return this.CurrentPageIndex == this.Pages.Count - 1; }
        }
        //--
        public List<PageViewModelAbstract> Pages
        {
            get
            {
                return this.pages;
            }
            set
            {
                this.pages = value;
            }
        }

        /// <summary>
        /// Raised by OnRequestClose. Initialise attaches a handler that hides the wizard.
        /// </summary>
        public event EventHandler RequestClose;

        private void OnShutdown(CancelEventArgs args)
        {
            // While the wizard is active the shutdown is cancelled and a message box is published.
            // Its action re-activates the wizard view in the modal region.
            if (this.IsActive == true)
            {
                args.Cancel = true;
                // join app config view model
                var interaction = eventAggregator.GetEvent<ShowMessageBox>();
                interaction.Publish(new MessagePayload
                {
                    Message = "Can not close applications during data import.",
                    MyAction = () =>
                    {
                        // Finds the view registered under the name "CRViewWizardMain" in the modal
                        // region and activates it.
                        var myItem = regionManager.Regions[RegionNames.ModalRegion].GetView("CRViewWizardMain");
                        regionManager.Regions[RegionNames.ModalRegion].Activate(myItem);
                    }
                });
            }
        }

        private void CreatePages()
        {
            // Each call starts a new list. A Step outside 0 to 4 matches no case and leaves the
            // list empty.
            pages = new List<PageViewModelAbstract>();

            switch (Step)
            {
                case 0:
                    CreatePagesStep0();
                    break;
                case 1:
                    CreatePagesStep1();
                    break;
                case 2:
                    CreatePagesStep2();
                    break;
                case 3:
                    CreatePagesStep3();
                    break;
                case 4:
                    CreatePagesStep4();
                    break;
            }
        }

        /// <summary>
        /// Resolves each page view model through the Unity container, so its dependencies are
        /// injected.
        /// </summary>
        private T ResolvePageViewModel<T>()
        {
            return this.container.Resolve<T>();
        }

        /// <summary>
        /// Step 0 gets the full mapping sequence followed by reading, duplicates, database and
        /// summary pages, eight in all.
        /// </summary>
        private void CreatePagesStep0()
        {
            this.pages.Add(this.ResolvePageViewModel<WelcomePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapAnimalPageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapSamplePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapTestPageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ReadFilePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<Step1DuplicatesViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ToDatabaseViewModel>());
            this.pages.Add(this.ResolvePageViewModel<SummaryPageViewModel>());
        }
        /// <summary>
        /// Same as step 0 plus ChoseAdmissionDate after ReadFile; the step 1 handler relies on that
        /// position.
        /// </summary>
        private void CreatePagesStep1()
        {
            this.pages.Add(this.ResolvePageViewModel<WelcomePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapAnimalPageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapSamplePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapTestPageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ReadFilePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ChoseAdmissionDateViewModel>());
            this.pages.Add(this.ResolvePageViewModel<Step1DuplicatesViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ToDatabaseViewModel>());
            this.pages.Add(this.ResolvePageViewModel<SummaryPageViewModel>());
        }
        /// <summary>
        /// Only the sample mapping page is included, which is why step 2's welcome handler advances
        /// the state twice.
        /// </summary>
        private void CreatePagesStep2()
        {
            this.pages.Add(this.ResolvePageViewModel<WelcomePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapSamplePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ReadFilePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ToDatabaseViewModel>());
            this.pages.Add(this.ResolvePageViewModel<SummaryPageViewModel>());
        }
        private void CreatePagesStep3()
        {
            this.pages.Add(this.ResolvePageViewModel<WelcomePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapAnimalPageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapSamplePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<MapTestPageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ReadFilePageViewModel>());
            this.pages.Add(this.ResolvePageViewModel<ToDatabaseViewModel>());
            this.pages.Add(this.ResolvePageViewModel<SummaryPageViewModel>());
        }

        /// <summary>
        /// The step 4 export handler reads these two pages by index.
        /// </summary>
        private void CreatePagesStep4()
        {
            this.pages.Add(this.ResolvePageViewModel<SampleSheetHeaderViewModel>());
            this.pages.Add(this.ResolvePageViewModel<SampleSheetDataViewModel>());
        }
        //--

        private Int32 CurrentPageIndex
        {
            get
            {
                // Debug.Fail raises an assertion in debug builds. In all builds the getter then
                // returns -1.
                if (this.CurrentPage == null)
                {
                    Debug.Fail("Why is the current page null?");
                    return -1;
                }

                // IndexOf looks up the page in the list, giving -1 if the current page is not in
                // Pages.
                return this.Pages.IndexOf(this.CurrentPage);
            }
        }
        //--
        private void OnRequestClose()
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread cannot make the invocation null.
            EventHandler handler = this.RequestClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local for the same reason as OnRequestClose, then raises it
            // with the given property name.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
