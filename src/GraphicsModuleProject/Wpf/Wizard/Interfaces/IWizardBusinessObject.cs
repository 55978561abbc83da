/*
 * Wizard business state: PageNr, the VisitedPages list, an IsBusy flag and Counters, plus Cancel.
 * Dispose is declared here directly because the interface does not extend IDisposable.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces
{
    public interface IWizardBusinessObject 
    {
        int PageNr { get; set; }
        List<int> VisitedPages { get; set; }
        bool IsBusy { get; set; }
        Counters Counters { get; set; }
        void Cancel();
        void Dispose();
    }
}
