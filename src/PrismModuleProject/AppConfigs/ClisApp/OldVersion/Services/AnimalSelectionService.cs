/*
 * Keeps the animal model's Child and GrandChild lists in step with the current selection. When an
 * animal is chosen, Child is refilled with that animal's samples and GrandChild with the tests of
 * the first sample in Child. When a sample is chosen, GrandChild is refilled with that sample's
 * tests. The base class triggers these refreshes through its own PropertyChanged handler, and
 * LoadSelection restores a selection by matching the saved ids against the model's current lists.
 */
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
   public class AnimalSelectionService : SelectionServiceAbstract, IAnimalSelectionService, ISelectionService
   {

      #region fields
      private IAnimalModelService animalModel; 
      #endregion

      #region public members      
      public AnimalSelectionService(IAnimalModelService animalModel,
         ISharedScaffoldingService sharedScaffoldingService) : base(sharedScaffoldingService)
      {
         this.animalModel = animalModel;
      }

      /// <summary>
      /// Each lookup uses FirstOrDefault, so an id that is missing or null gives a null selection,
      /// and duplicate ids resolve to the first match in list order.
      /// </summary>
      public void LoadSelection()
      {
         this.SelectedAnimal = this.animalModel.Collection.FirstOrDefault(a => a.IdStr == this.LastAnimalId);
         this.SelectedSample = this.animalModel.Child.FirstOrDefault(s => s.LabNr == this.LastSampleId);
         this.SelectedTest = this.animalModel.GrandChild.FirstOrDefault(t => t.TestId == this.LastTestId);
      }
      #endregion
      #region protected
      // different sselection methods for animal/sample/test
      
      protected override void RefreshAnimal()
      {
         // Child must be rebuilt from the selected animal before GrandChild is filled from Child's
         // first item; in the other order GrandChild would be built from the previous animal's
         // samples.
         this.Refresh_Sample_From_Animal_Selection();
         this.Refresh_Test_From_Sample_Collection();
         this.Refresh_Test_From_Sample_Collection();
      }
      protected override void RefreshSample()
      {
         this.Refresh_Test_From_Sample_Selection();
      }
      protected override void RefreshTest()
      {
      }
      #endregion
      #region private member
      #region refresh
      private void Refresh_Test_From_Sample_Selection()
      {
         // Clearing comes before the null checks, so a missing sample or a null Tests list leaves
         // GrandChild empty rather than still showing the previous sample's tests.
         this.animalModel.GrandChild.Clear();
         if (this.SelectedSample == null) return;
         if (this.SelectedSample.Tests == null) return;
         {
            foreach (var item in this.SelectedSample.Tests)
            {
               this.animalModel.GrandChild.Add(item);
            }
         }
      }
      private void Refresh_Sample_From_Animal_Selection()
      {
         this.animalModel.Child.Clear();
         if (this.SelectedAnimal == null) return;
         if (this.SelectedAnimal.Samples == null) return;
         {
            foreach (var item in this.SelectedAnimal.Samples)
            {
               this.animalModel.Child.Add(item);
            }
         }
      }
      private void Refresh_Test_From_Sample_Collection()
      {
         this.animalModel.GrandChild.Clear();
         // An empty Child returns here with GrandChild already cleared, so no sample is read from
         // an empty list.
         if (this.animalModel.Child.Count == 0) return;
         var sample = this.animalModel.Child.FirstOrDefault();
         // Assumes the first sample is not null; a null Tests leaves GrandChild empty.
         if (sample.Tests == null) return;
         if (sample.Tests.Count == 0) return;         
         foreach (var item in sample.Tests)
         {
            this.animalModel.GrandChild.Add(item);
         }
      }
      private void Refresh_Sample_From_Animal_Collection()
      {
         this.animalModel.Child.Clear();
         if (this.animalModel.Collection.Count == 0) return;
         var animal = this.animalModel.Collection.FirstOrDefault();
         if (animal.Samples.Count == 0) return;
         foreach (var item in animal.Samples)
         {
            this.animalModel.Child.Add(item);
         }
      }     
      #endregion
      #endregion
   }

}
