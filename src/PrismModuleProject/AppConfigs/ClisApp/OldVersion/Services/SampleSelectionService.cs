/*
 * Loads and refreshes the single current selection of animal, sample and test for the sample
 * model. LoadSelection picks each item from the model's collections using the last-used Ids
 * inherited from the base class. RefreshSample rebuilds the model's Child list from the selected
 * sample's tests and its GrandChild list from the sample's animal.
 */
using System.Linq;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SampleSelectionService : SelectionServiceAbstract, ISampleSelectionService
    {
        private ISampleModelService sampleModel;
        public SampleSelectionService(ISampleModelService model, ISharedScaffoldingService sharedScaffoldingService) : base(sharedScaffoldingService)
        {
            this.sampleModel = model;
        }

        public void LoadSelection()
        {
            // Each lookup searches GrandChild, Collection and Child as they are at call time. An
            // animal matches by IdStr, a sample by LabNr and a test by TestId, and no match gives
            // null.
            SelectedAnimal = sampleModel.GrandChild.FirstOrDefault(a => a.IdStr == LastAnimalId); //se selecciona el "Animal/Bolo" que senalan los ultimos datos del operador
            SelectedSample = sampleModel.Collection.FirstOrDefault(s => s.LabNr == LastSampleId); //se selecciona el sample asociado al ID que senala los ultimos datos del operador
            SelectedTest = sampleModel.Child.FirstOrDefault(t => t.TestId == LastTestId); //se selecciona el test asociado al ID (que esta siendo tabajado actualmente)
        }

        protected override void RefreshAnimal()
        {
        }
        protected override void RefreshSample()
        {
            // Tests are rebuilt before the animal, and each helper clears its list first.
            Refresh_Test_From_Sample_Selection();
            Refresh_Animal_From_Sample_Selection();
        }
        protected override void RefreshTest()
        {
        }

        void Refresh_Test_From_Sample_Selection()
        {
            // Clearing before the null checks leaves Child empty when no sample is selected or the
            // sample has no tests.
            sampleModel.Child.Clear();
            if (SelectedSample == null)
                return;
            if (SelectedSample.Tests == null)
                return;
            foreach (Test test in SelectedSample.Tests)
            {
                sampleModel.Child.Add(test);
            }
        }

        void Refresh_Animal_From_Sample_Selection()
        {
            // Cleared first for the same reason, so GrandChild ends with either nothing or exactly
            // the selected sample's animal.
            sampleModel.GrandChild.Clear();
            if (SelectedSample == null)
                return;
            if (SelectedSample.Animal == null)
                return;
            sampleModel.GrandChild.Add(SelectedSample.Animal);
        }

        /// <summary>
        /// Empties both dependent lists in one call.
        /// </summary>
        void ClearChilds()
        {
            sampleModel.GrandChild.Clear();
            sampleModel.Child.Clear();
        }


    }
}
