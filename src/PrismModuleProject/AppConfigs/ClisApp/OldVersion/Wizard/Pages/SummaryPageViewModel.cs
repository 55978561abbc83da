/*
 * View model for the wizard's closing summary page. When it is built it writes a debug log entry
 * with the wizard's current step, so the entry records the step at the moment the page object is
 * created, not when it is shown. The page is always treated as valid and carries a fixed title.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    /// <summary>
    /// Wizard import - SummaryPageViewModel view model 
    /// Stride 2, 3
    /// </summary>
    public class SummaryPageViewModel : PageViewModelAbstract
    {
        #region Constructors

        public SummaryPageViewModel(IUnityContainer container,
                                       IWizardService wizardService,
                                       ILoggerFacade loggerService,
                                       IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
            // Example: with Step 2 the logged text reads "Import step 2 summary reached.".
            loggerService.Log(string.Format("Import step {0} summary reached.", wizardService.Step), Category.Debug, Priority.Medium);
        }

        #endregion

        #region Method

        /// <summary>
        /// Is current page valid
        /// </summary>
        internal override bool IsPageValid()
        {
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
                return "Import finished."; 
            }
        }
        #endregion
    }
}
