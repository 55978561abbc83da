/// <summary>
/// Wizard import 'SelectDuplicates' - as a page in the wizard controller
/// </summary>
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Collections.ObjectModel;
    using Unity;
    using Prism.Events;
    using Prism.Regions;
    using System;
    using Services.Interfaces;
    using VELRATOR.ModelModuleProject.ClisModel;
    using Prism.Logging;
    using VELRATOR.ServicesModuleProject.Interfaces;

    /// <summary>
    /// Wizard import - select duplicate view model 
    /// Stride 1
    /// </summary>
    public class Step1DuplicatesViewModel : PageViewModelAbstract
    {
        #region Fields

        /// <summary>
        /// Used only to publish the busy indicator around the duplicate query.
        /// </summary>
        private IEventAggregator eventAggregator;

        #endregion

        #region Constructors

        /// <summary>
        /// The event aggregator is kept for the busy messages; the other services go to the base
        /// class, which the members below use as wizardService and errorHandlerService.
        /// </summary>
        public Step1DuplicatesViewModel(IUnityContainer container,
                                         IEventAggregator eventAggregator,
                                         IWizardService wizardService,
                                         ILoggerFacade loggerService,
                                         IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
            this.eventAggregator = eventAggregator;
        }

        #endregion


        #region Method

        /// <summary>
        /// Each of these four properties returns the duplicate service's own collection on every
        /// read, so bindings see what the service adds or removes through ObservableCollection
        /// notifications.
        /// </summary>
        public ObservableCollection<AnimalDuplicate> AnimalDuplicates 
        { 
            get { return this.wizardService.DuplicateService.AnimalDuplicates; } 
        }

        public ObservableCollection<SampleDuplicate> SampleDuplicates
        {
            get { return this.wizardService.DuplicateService.SampleDuplicates; }
        }

        public ObservableCollection<TestDuplicate> TestDuplicates
        {
            get { return this.wizardService.DuplicateService.TestDuplicates; }
        }


        public ObservableCollection<ModifiedAnimalDuplicate> ModifiedAnimalDuplicates
        {
            get { return this.wizardService.DuplicateService.ModifiedAnimalDuplicates; }
        }

        /// <summary>
        /// Is current page valid
        /// </summary>
        internal override bool IsPageValid()
        {
            // Always valid: this page never holds back the wizard's next step.
            return true;
        }

        /// <summary>
        /// Called from the view's Loaded handler. Being async void, it returns to the caller at the
        /// first await and no exception can reach the caller, so failures go to the error handler
        /// here.
        /// </summary>
        public async void SelectDuplicates()
        {
            // Busy goes true before the query starts; the finally block turns it off whether the
            // query succeeds or throws, so the indicator cannot stay on after an error.
            eventAggregator.GetEvent<IsBusyCommand>().Publish(true);
            try
            {
                await wizardService.DuplicateService.SelectDuplicates();
            }
            catch (Exception ex)
            {
                errorHandlerService.HandleErrors(ex);
            }
            finally
            {
                eventAggregator.GetEvent<IsBusyCommand>().Publish(false);
            }
        }
        #endregion

        #region Implementation of IShellAware

        /// <summary>
        /// Gets the display name for page.
        /// </summary>
        public override string DisplayName
        {
            get { return "Handling of duplicates"; }
        }

        #endregion
    }
}
