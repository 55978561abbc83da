namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using VELRATOR.ServicesModuleProject.Interfaces;
    using Unity;
    using Prism.Logging;
    using Prism.Mvvm;

    /// <summary>
    /// Base of the old import wizard's pages: they work on the shared wizard service, report
    /// errors to the error handler, and the wizard asks IsPageValid before moving on.
    /// </summary>
    public abstract class PageViewModelAbstract : BindableBase
    {
        protected readonly IUnityContainer container;
        protected readonly IWizardService wizardService;
        protected readonly ILoggerFacade loggerService;
        protected readonly IErrorHandlerService errorHandlerService;
        private bool isCurrentPage;

        protected PageViewModelAbstract(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService)
        {
            this.container = container;
            this.wizardService = wizardService;
            this.loggerService = loggerService;
            this.errorHandlerService = errorHandlerService;
        }

        public abstract string DisplayName { get; }

        internal abstract bool IsPageValid();

        /// <summary>
        /// Set by the wizard when it shows or leaves the page; a page that becomes current
        /// prepares itself again through Initilize.
        /// </summary>
        public bool IsCurrentPage
        {
            get { return isCurrentPage; }
            set
            {
                if (SetProperty(ref isCurrentPage, value) && value)
                {
                    Initilize();
                }
            }
        }

        protected virtual void Initilize()
        {
        }
    }
}
