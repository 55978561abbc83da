using Unity;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Views;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// Wizard builder that makes wizards of T type
    /// </summary>
    public abstract class WizardCreator<T> where T : IWizardBusinessObject, new()
    {
        /// <summary>
        /// Only the animal save page receives the container, so wizards built through the
        /// parameterless constructor pass null to it.
        /// </summary>
        protected IUnityContainer container;

        /// <summary>
        /// Lets a wizard that needs no container be created with new(), leaving container null.
        /// </summary>
        public WizardCreator() : this(null) { }

        public WizardCreator(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Builds a fresh view model and business object on every call, so each returned view
        /// starts from an empty state.
        /// </summary>
        public WizardView GetWizardView()
        {
            // The business object is created through T's new() constraint inside the view model,
            // so ConfigureModel must run before CreateSteps hands it to page models.
            WizardViewModel<T> viewModel = new WizardViewModel<T>();

            // Customize the view model based on the specific wizard configuration
            ConfigureModel(viewModel.BusinessObject);

            // Generate the pages for the view based on the page builders.
            viewModel.ProvideSteps(CreateSteps(viewModel.BusinessObject));
            

            // Fixed 900 by 800 window size applies to every wizard built here.
            WizardView view = new WizardView()
            {
                Height = 800,
                Width = 900,
                DataContext = viewModel
            };
            return view;
        }

        /// <summary>
        /// Runs before any step exists, so pages see the configured model from their constructors.
        /// </summary>
        public abstract void ConfigureModel(T model);
        /// <summary>
        /// List order is page order; every step receives the same business object instance m.
        /// </summary>
        protected abstract List<CompleteStep<T>> CreateSteps(T m);
    }
}
