/*
 * Drives WizardViewModel through two step lists built by hand: the coffee wizard's step view
 * models, and RouteStep pages whose OnNext changes which views stay on the route. Step wraps each
 * page in a CompleteStep, ProvideSteps takes the list, and the MoveNext and MovePrevious commands
 * move through it. The tests then check the current step, the commands' CanExecute, the business
 * object and the pages' own counters.
 */
using System;
using System.Collections.Generic;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.BranchModel;
using VELRATOR.ModelModuleProject.CoffeeModel;
using Xunit;

namespace Enterprise.Tests.Graphics
{
    public class WizardTests
    {
        // The pages' real views are WPF controls; the wizard only compares view types, so these stand in.
        private class ViewA { }
        private class ViewB { }
        private class ViewC { }
        private class ViewD { }

        /// <summary>
        /// A page whose OnNext drops one view type from the route and puts another back, as
        /// the route-changing wizard's Step1Model does for the option chosen.
        /// </summary>
        private class RouteStep : WizardStepViewModelBase<BranchTest>
        {
            public RouteStep(BranchTest m) : base(m) { }
            /// <summary>
            /// Skip and Take stay null for a page that leaves the route alone; a test may change
            /// them between moves.
            /// </summary>
            public Type Skip, Take;
            /// <summary>
            /// Counts how many times the wizard called PrepareForNext on this page.
            /// </summary>
            public int Prepared;
            public override void PrepareForNext() => Prepared++;
            /// <summary>
            /// A null modifier keeps the route as it is.
            /// </summary>
            public override RouteModifier OnNext() => Skip == null ? null
                : new RouteModifier { ExcludeViewTypes = new List<Type> { Skip }, IncludeViewTypes = new List<Type> { Take } };
        }

        /// <summary>
        /// Both tests mark only the first step as visited.
        /// </summary>
        private static CompleteStep<T> Step<T>(WizardStepViewModelBase<T> vm, Type view, bool visited = false)
            where T : VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces.IWizardBusinessObject
            => new CompleteStep<T> { ViewModel = vm, ViewType = view, Visited = visited };

        [Fact]
        public void CoffeeWizard_NextWaitsForTheChoices_AndTheSummaryListsThem()
        {
            // Built as CoffeeWizard.CreateSteps builds it.
            var wizard = new WizardViewModel<CupOfCoffee>();
            // Every step view model shares the wizard's business object, so the choices made on
            // one page are what the summary reads.
            var m = wizard.BusinessObject;
            var typeSize = new TypeSizeStepViewModel(m);
            var extras = new ExtrasStepViewModel(m);
            var summary = new SummaryStepViewModel(m, typeSize.AvailableBeanTypes, typeSize.AvailableDrinkSizes,
                extras.AvailableFlavorings, extras.AvailableTemperatures);
            wizard.ProvideSteps(new List<CompleteStep<CupOfCoffee>>
            {
                Step(new WelcomeStepViewModel(m), typeof(ViewA), true), Step(typeSize, typeof(ViewB)),
                Step(extras, typeof(ViewC)), Step(summary, typeof(ViewD)),
            });

            Assert.False(wizard.MovePreviousCommand.CanExecute(null));
            wizard.MoveNextCommand.Execute(null);
            // Index 2 of the bean types is DarkRoast and index 1 of the sizes is Medium, as the
            // summary's expected values show.
            typeSize.AvailableBeanTypes[2].IsSelected = true;
            Assert.False(wizard.MoveNextCommand.CanExecute(null)); // no size chosen yet
            typeSize.AvailableDrinkSizes[1].IsSelected = true;
            wizard.MoveNextCommand.Execute(null);
            extras.AvailableFlavorings[3].IsSelected = true;
            // Two flavorings are chosen, and the summary joins them with a comma and a space in
            // list order: "Hazelnut, Vanilla".
            extras.AvailableFlavorings[6].IsSelected = true;
            Assert.False(wizard.MoveNextCommand.CanExecute(null)); // no temperature chosen yet
            extras.AvailableTemperatures[2].IsSelected = true;
            wizard.MoveNextCommand.Execute(null);

            Assert.Same(summary, wizard.CurrentStep.ViewModel);
            Assert.True(wizard.IsOnLastStep);
            Assert.False(wizard.MoveNextCommand.CanExecute(null));
            Assert.Equal(new[] { "DarkRoast", "Medium", "Hazelnut, Vanilla", "WithIce" },
                new[] { summary.SelectedBeanType, summary.SelectedDrinkSize, summary.SelectedFlavorings, summary.SelectedTemperature });
        }

        [Fact]
        public void RouteChangingWizard_TheChoiceOnTheFirstPageSkipsTheOtherBranch_AndCanBeChangedOnTheWayBack()
        {
            var wizard = new WizardViewModel<BranchTest>();
            var m = wizard.BusinessObject;
            // From the first page the route drops ViewC and keeps ViewB.
            var first = new RouteStep(m) { Skip = typeof(ViewC), Take = typeof(ViewB) };
            var second = new RouteStep(m);
            wizard.ProvideSteps(new List<CompleteStep<BranchTest>>
            {
                Step(first, typeof(ViewA), true), Step(second, typeof(ViewB)),
                Step(new RouteStep(m), typeof(ViewC)), Step(new FinishModel(m), typeof(ViewD)),
            });
            var path = new List<Type> { wizard.CurrentStep.ViewType };
            // Each move records the view it lands on, so path holds the whole trip.
            Action next = () => { wizard.MoveNextCommand.Execute(null); path.Add(wizard.CurrentStep.ViewType); };
            Action back = () => { wizard.MovePreviousCommand.Execute(null); path.Add(wizard.CurrentStep.ViewType); };

            // Trace: Next runs first.OnNext, which drops C, so the route is A, B, D. Second
            // returns no modifier, so the next move lands on D. Back twice returns to A. Then
            // first drops B and restores C, so Next goes to C and on to D.
            next(); next(); back(); back();
            first.Skip = typeof(ViewB); first.Take = typeof(ViewC);
            next(); next();

            Assert.Equal(new[] { typeof(ViewA), typeof(ViewB), typeof(ViewD), typeof(ViewB), typeof(ViewA), typeof(ViewC), typeof(ViewD) }, path);
            Assert.True(wizard.IsOnLastStep);
            Assert.Equal(4, m.PageNr); // the Clis import pages read their place from it
            // First was reached only by Back and second once by Next, so neither Back nor the
            // start page calls PrepareForNext.
            Assert.Equal(new[] { 0, 1 }, new[] { first.Prepared, second.Prepared }); // the page reached prepares itself
        }
    }
}
