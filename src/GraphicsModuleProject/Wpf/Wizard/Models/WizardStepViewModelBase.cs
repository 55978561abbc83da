using System;
using System.Windows;
using System.Windows.Input;
using Prism.Mvvm;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    /// <summary>
    /// Base of a wizard page's view model. All pages of a wizard share one business object T.
    /// The wizard asks IsValid before moving on, calls PrepareForNext on the page that Next
    /// reaches and PrepareForPrevious on the page that Previous leaves, BeforeShow when a page is
    /// shown, and OnNext for a change of the route ahead.
    /// </summary>
    public abstract class WizardStepViewModelBase<T> : BindableBase where T : IWizardBusinessObject
    {
        private string displayName;

        protected WizardStepViewModelBase(T businessObject)
        {
            BusinessObject = businessObject;
        }

        public T BusinessObject { get; }

        public string DisplayName
        {
            get { return displayName; }
            set { SetProperty(ref displayName, value); }
        }

        public virtual bool IsValid()
        {
            return true;
        }

        public virtual void PrepareForNext()
        {
        }

        public virtual void PrepareForPrevious()
        {
        }

        public virtual void BeforeShow()
        {
        }

        /// <summary>
        /// Null keeps the route as it is.
        /// </summary>
        public virtual RouteModifier OnNext()
        {
            return null;
        }

        /// <summary>
        /// Makes the wizard's buttons ask IsValid again; pages call it from worker tasks too, so
        /// it goes through the UI dispatcher.
        /// </summary>
        protected void InvalidateCommandsOnUI()
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
        }

        // The import counters the business object registers under these keys.
        protected ValidationCounter avc => (ValidationCounter)BusinessObject.Counters.Counter("AnimalValidation");
        protected RecordCounter arc => (RecordCounter)BusinessObject.Counters.Counter("AnimalRecord");
        protected FamilyCounter afc => (FamilyCounter)BusinessObject.Counters.Counter("AnimalFamily");
        protected ValidationCounter svc => (ValidationCounter)BusinessObject.Counters.Counter("SampleValidation");
        protected RecordCounter src => (RecordCounter)BusinessObject.Counters.Counter("SampleRecord");
        protected ValidationCounter tvc => (ValidationCounter)BusinessObject.Counters.Counter("TestValidation");
        protected RecordCounter trc => (RecordCounter)BusinessObject.Counters.Counter("TestRecord");
    }
}
