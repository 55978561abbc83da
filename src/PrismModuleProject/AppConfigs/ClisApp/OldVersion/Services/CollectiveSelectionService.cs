/*
 * Returns the items an operation should act on, for each of the three levels animal, sample and
 * test. If the multi-selection service holds any items at that level, its list is returned.
 * Otherwise a new one-item list holds the single current selection from the bridge service. Each
 * of the three methods follows the same rule for its own level.
 */
using System.Collections.Generic;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
   public class CollectiveSelectionService : ICollectiveSelectionService<Animal, Sample, Test>
   {
      #region fields
      private IMultiSelectionService multiSelService;
      private ISelectionGenericNonGenericBridge selService;
      #endregion

      #region cetrs/dtrs
      public CollectiveSelectionService(IMultiSelectionService multiSelService,
         ISelectionGenericNonGenericBridge selService)
      {
         this.multiSelService = multiSelService;
         this.selService = selService;
      } 
      #endregion
      #region public members
      public List<Animal> ParentCollectiveSelection()
      {
         var selectedItems = new List<Animal>();
         // The multi-selection list is returned as is, not wrapped. With no multi-selection, the
         // result always has exactly one element, and that element is null when no animal is
         // selected.
         if (multiSelService.SelectedAnimals.Count> 0) selectedItems = multiSelService.SelectedAnimals;
         else selectedItems.Add(selService.SelectedAnimal);
         return selectedItems;
      }

      public List<Sample> ChildCollectiveSelection()
      {
         var selectedItems = new List<Sample>();
         if (multiSelService.SelectedSamples.Count > 0) selectedItems = multiSelService.SelectedSamples;
         else selectedItems.Add(selService.SelectedSample);
         return selectedItems;
      }

      public List<Test> GrandChildSelection()
      {
         var selectedItems = new List<Test>();
         if (multiSelService.SelectedTests.Count > 0) selectedItems = multiSelService.SelectedTests;
         else selectedItems.Add(selService.SelectedTest);
         return selectedItems;
      }
      #endregion
   }
}
