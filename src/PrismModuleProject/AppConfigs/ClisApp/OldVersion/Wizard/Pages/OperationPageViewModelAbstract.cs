/*
 * Base for wizard pages that run one long task in the background. Initilize builds a relay command
 * and a BackgroundWorker; running the command starts the worker, whose DoWork calls the subclass's
 * DoOperation on a thread-pool thread rather than the UI thread. When the worker completes, errors
 * go to the error handler, the command and worker are dropped and disposed, and a RunOperation
 * change is raised. The page counts as valid only once a subclass sets IsOperationFinished.
 */
namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.ModelModuleProject.CommonModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Commands;
    using   Prism.Logging;
    using   System.ComponentModel;

    public abstract class OperationPageViewModelAbstract : PageViewModelAbstract
    {
        protected BackgroundWorker              operationWorkerThread   = null;
        protected System.Windows.Input.ICommand operationWorkCommand    = null;
        private bool                            isOperationFinished     = false;

        public OperationPageViewModelAbstract(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
        }

        protected override void Initilize()
        {
            // The lambda reads operationWorkerThread when the command runs, not now, so creating
            // the command before the worker is fine.
            operationWorkCommand    = new WizardRelayCommand(() => operationWorkerThread.RunWorkerAsync());
            operationWorkerThread   = new BackgroundWorker();
            operationWorkerThread.DoWork += DoWork;
            operationWorkerThread.RunWorkerCompleted += RunWorkerCompleted;
        }

        public abstract void DoOperation();

        public System.Windows.Input.ICommand RunOperation
        {
            get
            {
                return operationWorkCommand;
            }   
        }

        protected void DoWork(object sender, DoWorkEventArgs args)
        {
            DoOperation();
        }

        protected void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            if (args.Error != null)
            {
                // ToString keeps the stack trace with the message. IsOperationFinished is not set
                // here, so a failed run leaves the page invalid unless the subclass set it before
                // throwing.
                errorHandlerService.HandleErrors(args.Error.ToString());
            }
            if (IsOperationFinished)
            {
                // Makes WPF re-query CanExecute on its commands now that IsPageValid returns true.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
            operationWorkCommand = null;
            // The page's button lets go of the dropped command (a second press would find no worker).
            OnPropertyChanged(() => RunOperation);
            operationWorkerThread.Dispose();
            operationWorkerThread = null;
        }

        internal override bool IsPageValid()
        {
            return IsOperationFinished;
        }

        public bool IsOperationFinished
        {
            get
            {
                return isOperationFinished;
            }
            set
            {
                if (value != isOperationFinished)
                {
                    isOperationFinished = value;
                    OnPropertyChanged(() => IsOperationFinished);
                }
            }
        }
    }
}
