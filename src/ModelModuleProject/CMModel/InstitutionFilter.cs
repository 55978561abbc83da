using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Windows;
using Prism.Commands;

namespace VELRATOR.ModelModuleProject.CMModel
{
    public class InstitutionFilter : AFilter, IFilter
    {
        #region Variables

        /// <summary>
        /// Common string institution filter
        /// </summary>
        private string institutionf;

        /// <summary>
        /// Action invoked whenever the filter text changes
        /// </summary>
        private Action refresh;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstitutionFilter"/> class.
        /// </summary>
        public InstitutionFilter()
        {
            // Starting from an empty string, not null, lets Contains match everything instead of
            // throwing on the first filtering pass.
            InstitutionF = "";
            ResetInstitutionF = new DelegateCommand(ResetInstitutionFFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Action that refreshes the filtered view
        /// </summary>
        public Action Refresh
        {
            get { return refresh; }
            set { refresh = value; }
        }

        /// <summary>
        /// Gets or sets the command for resetting the institution filter.
        /// </summary>
        /// <value>
        /// The reset institution filter command.
        /// </value>
        public DelegateCommand ResetInstitutionF { get; set; }

        /// <summary>
        /// Gets or sets the command for resetting all filters.
        /// </summary>
        /// <value>
        /// The reset all filters command.
        /// </value>
        public DelegateCommand ResetAll { get; set; }

        /// <summary>
        /// Command for clearing institution filter
        /// </summary>
        private void ResetInstitutionFFilter()
        {
            this.InstitutionF = "";
        }

        /// <summary>
        /// Command for clearing all filters
        /// </summary>
        private void ResetAllFilter()
        {
            // This is the only filter text, so resetting all does the same as resetting the
            // institution filter.
            this.InstitutionF = "";
        }
        /// <summary>
        /// institution for the filter
        /// </summary>
        public string InstitutionF
        {
            get
            {
                return this.institutionf;
            }
            set
            {
                // The assignment runs before Refresh, so the filter already reads the new text
                // when the view re-filters. Refresh runs on every assignment, even when the value
                // is unchanged.
                SetProperty(ref institutionf, value);
                if (Refresh != null)
                    Refresh();
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Checks whether the institution matches the filter text
        /// </summary>
        /// <param name="obj">The institution to check</param>
        /// <returns>True if the institution passes the filter</returns>
        public bool Filter(object obj)
        {
            // Any failure, such as an object that is not an Institution, is shown to the user and
            // the item is hidden rather than the exception reaching the view.
            try
            {

                Institution message = (Institution)obj;
                // A null item passes the filter. Matching is ordinal and case-sensitive on the
                // item's ToString text, so "Uni" does not match "university". An empty filter text
                // matches every non-null item.
                bool result = message != null ? message.ToString().Contains(InstitutionF) : true;
                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
           
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
