namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.ModelModuleProject.ClisModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Logging;
    using   System;
    using   System.Collections.ObjectModel;
    using   System.Linq;

    /// <summary>
    /// Wizard page after the file is read: the user picks the admission date that the read
    /// samples without one get when the page is left (ProcessResults).
    /// </summary>
    public class ChoseAdmissionDateViewModel : PageViewModelAbstract
    {
        private ObservableCollection<Sample>    samples         = null;
        private DateTime                        admissionDate   = DateTime.Today;

        public ChoseAdmissionDateViewModel(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService)
            : base(container, wizardService, loggerService, errorHandlerService)
        {
        }

        /// <summary>
        /// The read samples themselves (the wizard sets a new collection holding them).
        /// </summary>
        public ObservableCollection<Sample> Samples
        {
            get { return samples; }
            set { SetProperty(ref samples, value); }
        }

        public DateTime AdmissionDate
        {
            get { return admissionDate; }
            set { SetProperty(ref admissionDate, value); }
        }

        public void ProcessResults()
        {
            foreach (Sample sample in Samples.Where(s => s.AdmissionDate == null))
            {
                sample.AdmissionDate = AdmissionDate;
            }
        }

        internal override bool IsPageValid()
        {
            return true;
        }

        public override string DisplayName
        {
            get { return "Admission date."; }
        }
    }
}
