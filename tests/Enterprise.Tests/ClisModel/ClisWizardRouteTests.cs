using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;
using VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries;
using Xunit;

namespace Enterprise.Tests.ClisModel
{
    public class ClisWizardRouteTests
    {
        public ClisWizardRouteTests() => WpfOnMono.Install();

        // The dictionaries pages' real views are WPF controls; the wizard only compares view types.
        private class BreederView { }
        private class RaceView { }
        private class FinishView { }

        /// <summary>The 1-based places of the pages of type TPage: WizardViewModel sets PageNr to them.</summary>
        private static int[] Places<TPage>(List<CompleteStep<ClisWizardModel>> steps) =>
            steps.Select((s, i) => s.ViewModel is TPage ? i + 1 : 0).Where(n => n > 0).ToArray();

        /// <summary>
        /// MapTypePageViewModel maps animal, sample and test at fixed PageNrs per import step (step 0
        /// at 3, 4, 5; step 1 at 2, 3, 4; steps 2 and 3 at 2), and DictionariesPageViewModel checks
        /// the dictionaries at 6 and 7 (step 0), 5 (step 1) and 3 (step 2): each route's pages stand
        /// there. The creators name the WPF page views, which Mono cannot load.
        /// </summary>
        [WpfFact]
        public void ImportRoutes_PutEachMappingAndDictionariesPageWhereItsViewModelLooksForIt()
        {
            var routes = new (WizardCreator<ClisWizardModel> creator, int[] maps, int[] dicts)[]
            {
                (new ClisImport0Wizard(null), new[] { 3, 4, 5 }, new[] { 6, 7 }),
                (new ClisImport1Wizard(null), new[] { 2, 3, 4 }, new[] { 5 }),
                (new ClisImport2Wizard(null), new[] { 2 }, new[] { 3 }),
                (new ClisImport3Wizard(null), new[] { 2 }, new int[0]),
            };
            var createSteps = typeof(WizardCreator<ClisWizardModel>).GetMethod("CreateSteps", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var route in routes)
            {
                var steps = (List<CompleteStep<ClisWizardModel>>)createSteps.Invoke(route.creator, new object[] { new ClisWizardModel() });
                Assert.Equal(route.maps, Places<MapTypePageViewModel>(steps));
                Assert.Equal(route.dicts, Places<DictionariesPageViewModel>(steps));
            }
        }

        /// <summary>
        /// The dictionaries wizard, breeder then race page, as a user fills it: Finish (on the last
        /// page) saves NewRaces and NewBreeders (SaveToDb), which the finish page lists.
        /// </summary>
        [Fact]
        public void DictionariesWizard_KeepsTheNamesEnteredForFinishToSave()
        {
            var wizard = new WizardViewModel<DictionariesModel>();
            var m = wizard.BusinessObject;
            wizard.ProvideSteps(new List<CompleteStep<DictionariesModel>>
            {
                new CompleteStep<DictionariesModel> { ViewModel = new BreederModel(m), ViewType = typeof(BreederView), Visited = true },
                new CompleteStep<DictionariesModel> { ViewModel = new RaceModel(m), ViewType = typeof(RaceView) },
                new CompleteStep<DictionariesModel> { ViewModel = new FinishModel(m), ViewType = typeof(FinishView) },
            });

            m.QueryNewBreederCmd.Execute(null); // Add pressed before a name was typed: nothing to add
            m.NewBreederName = "Gospodarstwo Nowak";
            m.QueryNewBreederCmd.Execute(null);
            wizard.MoveNextCommand.Execute(null);
            m.NewRaceName = "HO";
            m.QueryNewRaceCmd.Execute(null);
            wizard.MoveNextCommand.Execute(null);

            Assert.True(wizard.IsOnLastStep);
            Assert.Equal(new[] { "Gospodarstwo Nowak" }, m.NewBreeders.Select(b => b.Name));
            Assert.Equal(new[] { "HO" }, m.NewRaces.Select(r => r.Name));
            Assert.Null(m.NewBreederName); // the box is cleared for the next name
            Assert.Contains("Race HO will be added to Races Dictionary", m.Summary);
            Assert.Contains("Breeder Gospodarstwo Nowak will be added to Breeder Dictionary", m.Summary);
        }
    }
}
