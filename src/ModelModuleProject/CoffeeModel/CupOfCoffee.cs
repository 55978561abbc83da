/*
 * Holds the coffee wizard's state for the wizard framework: current page number, pages visited, a
 * busy flag and counters, with Cancel and Dispose doing nothing.
 */
using System.Collections.Generic;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.CoffeeModel
{
    /// <summary>
    /// Business object of the coffee order wizard.
    /// </summary>
    public class CupOfCoffee : IWizardBusinessObject
    {
        public int PageNr { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<int> VisitedPages { get; set; } = new List<int>();
        public bool IsBusy { get; set; }
        public Counters Counters { get; set; }

        public void Cancel()
        {
        }

        public void Dispose()
        {
        }
    }
}
