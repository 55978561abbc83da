/*
 * Keeps one selected animal, sample and test, and fills the model's Child and GrandChild
 * collections from the selected test. LoadSelection restores each selection from the last stored
 * ids, matching IdStr, LabNr and TestId. A test refresh clears Child and refills it with the
 * test's sample, then clears GrandChild and refills it with that sample's animal. Animal and
 * sample refreshes do nothing here.
 */
using Unity;
using Prism.Events;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestSelectionService : SelectionServiceAbstract, ITestSelectionService
    {
        ITestModelService testModel;

        public TestSelectionService(ITestModelService testModel, ISharedScaffoldingService sharedScaffoldingService)
            : base(sharedScaffoldingService)
        {
            this.testModel = testModel;
        }


        public void LoadSelection()
        {
            // Each lookup returns null when no item carries the stored id, leaving that selection
            // empty.
            SelectedAnimal = testModel.GrandChild.FirstOrDefault(a => a.IdStr == LastAnimalId);
            SelectedSample = testModel.Child.FirstOrDefault(s => s.LabNr == LastSampleId);
            SelectedTest = testModel.Collection.FirstOrDefault(t => t.TestId == LastTestId);
        }

        protected override void RefreshAnimal()
        {
        }

        protected override void RefreshSample()
        {
        }

        protected override void RefreshTest()
        {
            Refresh_Sample_From_Test_Selection();
            Refresh_Animal_From_Test_Selection();
        }

        private void Refresh_Sample_From_Test_Selection()
        {
            // Clearing happens before the null checks, so when there is no test or no linked
            // sample the collection ends up empty rather than holding the previous sample.
            testModel.Child.Clear();
            if (SelectedTest == null) return;
            if (SelectedTest.Sample == null) return;
            testModel.Child.Add(SelectedTest.Sample);
        }

        private void Refresh_Animal_From_Test_Selection()
        {
            // Each missing link, whether test, sample or animal, stops the refill after the clear
            // and leaves GrandChild empty.
            testModel.GrandChild.Clear();
            if (SelectedTest == null) return;
            if (SelectedTest.Sample == null) return;
            if (SelectedTest.Sample.Animal == null) return;
            testModel.GrandChild.Add(SelectedTest.Sample.Animal);
        }

        private void ClearChilds()
        {
            testModel.GrandChild.Clear();
            testModel.Child.Clear();
        }
    }
}
