using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// Walks the steps of a wizard over one business object of type T. The route is the list of
    /// steps less the view types that a step's OnNext excluded; Next and Previous move along it.
    /// </summary>
    public class WizardViewModel<T> : BindableBase, IWizardViewModel where T : IWizardBusinessObject, new()
    {
        private List<CompleteStep<T>> steps = new List<CompleteStep<T>>();
        private readonly List<Type> excludedViewTypes = new List<Type>();
        private CompleteStep<T> currentStep;
        private bool executingFinalAction;

        public WizardViewModel()
        {
            BusinessObject = new T();
            MoveNextCommand = new RelayCommand(MoveNext, CanMoveNext);
            MovePreviousCommand = new RelayCommand(MovePrevious, CanMovePrevious);
        }

        public T BusinessObject { get; }

        public ICommand MoveNextCommand { get; }

        public ICommand MovePreviousCommand { get; }

        /// <summary>
        /// The shown step: its ViewModel is the DataContext of a new view of its ViewType.
        /// </summary>
        public CompleteStep<T> CurrentStep
        {
            get { return currentStep; }
            private set
            {
                value?.ViewModel.BeforeShow();
                SetProperty(ref currentStep, value);
                OnPropertyChanged(nameof(IsOnLastStep));
            }
        }

        /// <summary>
        /// The steps that are on the route now, in list order.
        /// </summary>
        private List<CompleteStep<T>> Route
        {
            get { return steps.Where(s => !excludedViewTypes.Contains(s.ViewType)).ToList(); }
        }

        public bool IsOnLastStep
        {
            get { return CurrentStep != null && Route.Last() == CurrentStep; }
        }

        public bool ExecutingFinalAction
        {
            get { return executingFinalAction; }
            set { SetProperty(ref executingFinalAction, value); }
        }

        /// <summary>
        /// The wizard opens on the first step marked Visited, or on the first step.
        /// </summary>
        public void ProvideSteps(List<CompleteStep<T>> steps)
        {
            this.steps = steps;
            excludedViewTypes.Clear();
            ShowStep(steps.FirstOrDefault(s => s.Visited) ?? steps.FirstOrDefault());
        }

        /// <summary>
        /// The business object's PageNr is the shown step's 1-based place in the step list; the
        /// Clis import pages read it to know which page they are.
        /// </summary>
        private void ShowStep(CompleteStep<T> step)
        {
            BusinessObject.PageNr = steps.IndexOf(step) + 1;
            CurrentStep = step;
        }

        private bool CanMoveNext()
        {
            return CurrentStep != null && !IsOnLastStep && CurrentStep.ViewModel.IsValid();
        }

        /// <summary>
        /// The page left decides the route ahead (OnNext); the page reached prepares itself
        /// (PrepareForNext), which is where the Clis pages do their work and become valid.
        /// </summary>
        private void MoveNext()
        {
            var modifier = CurrentStep.ViewModel.OnNext();
            if (modifier != null)
            {
                excludedViewTypes.AddRange(modifier.ExcludeViewTypes ?? new List<Type>());
                excludedViewTypes.RemoveAll(t => modifier.IncludeViewTypes != null && modifier.IncludeViewTypes.Contains(t));
            }
            var route = Route;
            ShowStep(route[route.IndexOf(CurrentStep) + 1]);
            CurrentStep.Visited = true;
            CurrentStep.ViewModel.PrepareForNext();
        }

        private bool CanMovePrevious()
        {
            return CurrentStep != null && Route.First() != CurrentStep;
        }

        /// <summary>
        /// The page left backwards gets PrepareForPrevious while PageNr is still its own.
        /// </summary>
        private void MovePrevious()
        {
            CurrentStep.ViewModel.PrepareForPrevious();
            var route = Route;
            ShowStep(route[route.IndexOf(CurrentStep) - 1]);
        }

        public void Cancel()
        {
            BusinessObject.Cancel();
        }
    }
}
