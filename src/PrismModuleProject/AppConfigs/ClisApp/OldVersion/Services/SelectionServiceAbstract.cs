/*
 * Base for selection services built on Prism's BindableBase. It holds the current animal, sample
 * and test, plus the last saved ids, as bindable properties. The constructor subscribes the class
 * to its own PropertyChanged event. A change to a Selected property then runs the matching
 * abstract refresh through the shared scaffolding service's UIThread2. SaveSelection stores the
 * ids of the current items, and derived classes look them up again.
 */
using System.ComponentModel;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Mvvm;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
 {
   public abstract class SelectionServiceAbstract : BindableBase
   {
      #region finelds
      private Animal animal;
      private Sample sample;
      private Test test;

      private string lastAnimal;
      private string lastSample;
      private string lastTest;

      #endregion

      #region private members
      #region singletons
      private ISharedScaffoldingService sharedScaffoldingService;
      #endregion
      #endregion
      #region properties
      #region member properties
      public Animal SelectedAnimal
      {
         get { return this.animal; }
         set
         {
            // SetProperty raises PropertyChanged only when the value actually changes, so
            // assigning the same object again starts no refresh.
            this.SetProperty(ref this.animal, value);
         }
      }
      public Sample SelectedSample
      {
         get { return this.sample; }
         set
         {
            this.SetProperty(ref this.sample, value);
         }
      }
      public Test SelectedTest
      {
         get { return this.test; }
         set
         {
            this.SetProperty(ref this.test, value);
         }
      }
      public string LastAnimalId
      {
         get { return lastAnimal; }
         set { SetProperty(ref lastAnimal, value); }
      }

      public string LastSampleId
      {
         get { return lastSample; }
         set { SetProperty(ref lastSample, value); }
      }

      public string LastTestId
      {
         get { return lastTest; }
         set { SetProperty(ref lastTest, value); }
      }

      #endregion
      #region public properties
      #region command
      protected abstract void RefreshAnimal();
      protected abstract void RefreshSample();
      protected abstract void RefreshTest();
      #endregion
      #endregion
      #endregion
      //----------------------------------------
      #region cetrs/dtrs
      public SelectionServiceAbstract(ISharedScaffoldingService sharedScaffoldingService)
      {
         this.sharedScaffoldingService = sharedScaffoldingService;
         // The subscription happens in the base constructor, before the derived constructor body
         // runs. Derived fields are therefore still unset at this point, although the handler only
         // runs on later property changes.
         this.PlugIn();
      } 
      #endregion
      #region public members      
      /// <summary>
      /// A null selection leaves its previous id in place, so a saved id can refer to an item that
      /// is no longer selected.
      /// </summary>
      public void SaveSelection()
      {
         if (SelectedAnimal != null)
         {
            this.LastAnimalId = SelectedAnimal.IdStr;
         }
         if (SelectedSample != null)
         {
            this.LastSampleId = SelectedSample.LabNr;
         }
         if (SelectedTest != null)
         {
            this.LastTestId = SelectedTest.TestId;
         }
      }
      public void PlugIn()
      {
         // Each call adds another subscription, so calling PlugIn twice makes every change refresh
         // twice. PlugOut removes one matching handler per call.
         this.PropertyChanged +=new PropertyChangedEventHandler(SelectionChanged);
      }
      public void PlugOut()
      {
         this.PropertyChanged -= new PropertyChangedEventHandler(SelectionChanged);
      }
      // different sselection methods for animal/sample/test
      public void OnAnimalSelection()
      {
         // The refresh runs through UIThread2 because the derived refreshes clear and refill model
         // collections that the UI can bind to.
         this.sharedScaffoldingService.UIThread2(() =>
         {
            this.RefreshAnimal();            
         });
      }
      public void OnSampleSelection()
      {
         this.sharedScaffoldingService.UIThread2(() =>
         {
            this.RefreshSample();
         });
      }
      public void OnTestSelection()
      {
         this.sharedScaffoldingService.UIThread2(() =>
         {
            this.RefreshTest();
         });
      }     
      #endregion
      //-------------------------------------------
      #region eventHandlers
      private void SelectionChanged(object sender, PropertyChangedEventArgs e)
      {
         // Dispatch depends on these string literals matching the property names. The LastId
         // properties also raise PropertyChanged, but they match no branch and cause no refresh.
         if (e.PropertyName == "SelectedAnimal")
         {
            this.OnAnimalSelection();
         }
         else if (e.PropertyName == "SelectedSample")
         {
            this.OnSampleSelection();
         }
         else if(e.PropertyName == "SelectedTest")
         {
            this.OnTestSelection();
         }
      }
      #endregion

      //-----------------------------------
      #region commands
       #region delegateCommand
      public ModelModuleProject.CommonModel.MyDelegateCommand AnimalSelectionChanged
      {
         get
         {
            
            // The command is created on first access and cached in the command field, and its
            // can-execute check always returns true.
            if (this.command == null)
               this.command = new ModelModuleProject.CommonModel.MyDelegateCommand(this.OnAnimalSelectionChanged,
                  (obj) => { return true; });
            return this.command;
         }
      }

      private ModelModuleProject.CommonModel.MyDelegateCommand command;
      private void OnAnimalSelectionChanged(object parameter)
      {
         var animal = parameter as Animal;

      }
       #endregion
      #endregion
   }
}
