using System;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    /// <summary>
    /// One wizard page: the step's view model (its DataContext) and the type of its view.
    /// Visited marks the page the wizard opens on.
    /// </summary>
    public class CompleteStep<T> : IProvideViewType where T : IWizardBusinessObject
    {
        public WizardStepViewModelBase<T> ViewModel { get; set; }
        public Type ViewType { get; set; }
        public bool Visited { get; set; }
    }
}
