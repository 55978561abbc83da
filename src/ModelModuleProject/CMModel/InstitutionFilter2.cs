/*
 * Holds two text filter criteria, institution and institution address, and exposes Prism commands
 * that clear one or both. Every assignment to a criterion, including the clears done by the
 * commands, is followed by a call to the optional Refresh callback, so a view that supplies it is
 * re-run after each change.
 */
namespace VELRATOR.ModelModuleProject.CMModel
{
    using System;
    using CommonModel;
    using Interfaces.TypeBehavior;
    using Prism.Commands;

    public class InstitutionFilter2 : AFilter, IFilter
    {

        /// <summary>
        /// Starts both criteria as empty strings, not null; the setters run here, but Refresh is
        /// still null, so no callback fires.
        /// </summary>
        public InstitutionFilter2()
        {
            this.InstitutionF = "";
            this.InstitutionAddressF = "";
            ResetInstitutionF = new DelegateCommand(ResetInstitutionFFilter);
            ResetInstitutionAddressF = new DelegateCommand(ResetInstitutionAddressFFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }

        /// <summary>
        /// Optional callback; while null the setters skip it.
        /// </summary>
        public Action Refresh { get; set; }

        public DelegateCommand ResetInstitutionF { get; set; }
        public DelegateCommand ResetInstitutionAddressF { get; set; }
        public DelegateCommand ResetAll { get; set; }

        #region Filter function

        void ResetInstitutionFFilter()
        { this.InstitutionF = ""; }
        void ResetInstitutionAddressFFilter()
        { this.InstitutionAddressF = ""; }
        /// <summary>
        /// Assigns through the properties, so with Refresh set the callback runs twice, once per
        /// criterion.
        /// </summary>
        void ResetAllFilter()
        {
            this.InstitutionF = "";
            this.InstitutionAddressF = "";
        }

        #endregion

        #region properties

        private string institutionf;
        public string InstitutionF
        {
            get { return this.institutionf; }
            // Refresh is called after SetProperty regardless of its outcome, so assigning the same
            // value again still triggers it.
            set { SetProperty(ref this.institutionf, value, "InstitutionF"); if (this.Refresh != null) this.Refresh(); }
        }

        private string institutionaddressf;
        public string InstitutionAddressF
        {
            get { return this.institutionaddressf; }
            set { SetProperty(ref this.institutionaddressf, value, "InstitutionAddressF"); if (this.Refresh != null) this.Refresh(); }
        }

        #endregion

        #region Interface IFilter

        public bool Filter(object obj)
        {
            return false;
        }

        #endregion

        public IFilter RegisterNewFilter()
        {
            throw new System.NotImplementedException();
        }
    }
    
}
