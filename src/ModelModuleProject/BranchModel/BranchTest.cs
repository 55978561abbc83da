/*
 * Implements IWizardBusinessObject as a plain holder of wizard state, keeping values exactly as
 * set. Cancel and Dispose do nothing, so ending the wizard releases or rolls back nothing here.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;
using VELRATOR.ModelModuleProject.CommonModel;


namespace VELRATOR.ModelModuleProject.BranchModel
{
    public class BranchTest : IWizardBusinessObject
    {
        #region Members & Constructors
        /// <summary>
        /// Backing field for PageNr. It stays zero until a caller assigns a page.
        /// </summary>
        private int pageNr;
        public void Cancel()
        {
        }

        public void Dispose()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Stores any value with no range check, so callers must keep it within the wizard's page
        /// count.
        /// </summary>
        public int PageNr
        {
            get
            {
                return pageNr;
            }
            set
            {
                pageNr = value;
            }
        }

        public string DisplayName
        {
            get; set;
        }

        public List<int> VisitedPages
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool IsBusy
        {
            get; set;
        }

        /// <summary>
        /// Stays null until assigned, because nothing here creates a Counters instance.
        /// </summary>
        public Counters Counters
        {
            get; set;
        }
        #endregion


    }
}
