/*
 * Wizard page whose background operation is reading the import file. The wizard's step number is
 * captured once in the constructor and only chooses the label written to the log. The work times
 * the reads of the import file's animals, samples and tests through
 * wizardService.CsvMappingService.ImportFile and logs the milliseconds. After one run
 * IsOperationFinished is true, which is what makes the page valid.
 */
namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.ModelModuleProject.ClisModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Commands;
    using   Prism.Logging;
    using   System.ComponentModel;

    public class ReadFilePageViewModel : OperationPageViewModelAbstract
    {
        private int                 step                = 0;
        private IStopwatchService   timer               = null;
        /// <summary>
        /// Initializes new instance of ReadFilePageViewModel.
        /// </summary>
        public ReadFilePageViewModel(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService, IStopwatchService timer)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
            // Read once here, so a later change of wizardService.Step does not affect this page's
            // label.
            step = wizardService.Step;
            this.timer = timer;
        }

        public override void DoOperation()
        {
            if (!IsOperationFinished)
            {
                // Steps 0 to 3 differ only in the label, e.g. step 2 logs "Step 2, reading file".
                // Any other step reads nothing but still ends finished.
                switch (step)
                {
                    case    0:
                    {
                        TempleteStep("Step 0");
                        break;
                    }
                    case    1:
                    {
                        TempleteStep("Step 1");
                        break;
                    }
                    case    2:
                    {
                        TempleteStep("Step 2");
                        break;
                    }
                    case    3:
                    {
                        TempleteStep("Step 3");
                        break;
                    }
                }
                // Skipped if a read throws, which leaves the page invalid; once this is true,
                // later calls do nothing.
                IsOperationFinished = true;
            }
        }

        private void TempleteStep(string stepName)
        {
            loggerService.Log(string.Format("{0}, reading file", stepName), Category.Info, Priority.Medium);
            timer.Start();
            var animals = wizardService.CsvMappingService.ImportFile.Animals;
            var samples = wizardService.CsvMappingService.ImportFile.Samples;
            var tests   = wizardService.CsvMappingService.ImportFile.Tests;
            timer.Stop();
            loggerService.Log(string.Format("reading took {0} ms", timer.Milliseconds), Category.Info, Priority.Medium);
        }

        internal override bool IsPageValid()
        {
            return base.IsPageValid();
        }

        public override string DisplayName
        {
            get
            {
                return "Reading file";
            }
        }
    }
}
