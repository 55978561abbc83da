/*
 * Assembles a ten-page import wizard over a ClisWizardModel. The pages run in this order: import
 * info, three type-mapping pages, animal dictionaries, file reading, animal and sample conflicts,
 * and animal and sample saves. The container given to the constructor is kept by WizardCreator and
 * passed on only to AnimalSavePageViewModel. GetWizardView runs ConfigureModel, and with it
 * Initialize(1), before CreateSteps, so the model is already initialized when the page view models
 * are constructed.
 */
using Unity;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;
using VELRATOR.ViewModuleProject.ClisWizardView;
using VELRATOR.ViewModuleProject.ClisWizardView.Import;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    public class ClisImport1Wizard : WizardCreator<ClisWizardModel>
    {

        /// <summary>
        /// Stores the container in the base class's protected field for use in CreateSteps.
        /// </summary>
        public ClisImport1Wizard(IUnityContainer container) : base(container)
        {
        }

        /// <summary>
        /// Shorter flow than ClisImport0Wizard: no column merging, sample dictionaries, test
        /// conflicts or test saving, and the file is read with the ReadFileStep1 page. The pages
        /// read their place (PageNr): animal, sample and test mapping at 2, 3 and 4, dictionaries
        /// at 5.
        /// </summary>
        protected override List<CompleteStep<ClisWizardModel>> CreateSteps(ClisWizardModel m)
        {
            // Every view model in this method is constructed with the same model instance m.
            ImportInfoPageViewModel importInfoModel = new ImportInfoPageViewModel(m);
            // Three map type pages use one view type with separate view model instances.
            MapTypePageViewModel mapTypeM2 = new MapTypePageViewModel(m);
            MapTypePageViewModel mapTypeFormat = new MapTypePageViewModel(m);
            MapTypePageViewModel mapTypeTest = new MapTypePageViewModel(m);
            DictionariesPageViewModel animalDict = new DictionariesPageViewModel(m);
            // The read step pairs ReadFileStep1PageViewModel with ReadFileStep1PageView instead of
            // the ReadFilePage pair that ClisImport0Wizard uses.
            ReadFileStep1PageViewModel readFile = new ReadFileStep1PageViewModel(m);
            AnimalConflictsPageViewModel animalConflicts = new AnimalConflictsPageViewModel(m);
            SampleConflictsPageViewModel sampleConflicts = new SampleConflictsPageViewModel(m);
            // Only the animal save view model receives the container; the sample save view model
            // takes the model alone.
            AnimalSavePageViewModel animalSaveViewModel = new AnimalSavePageViewModel(m, container);
            SampleSavePageViewModel sampleSaveViewModel = new SampleSavePageViewModel(m);
            
            // Only the first step starts as Visited. The two save steps share SavePageView but
            // keep separate view models.
            List<CompleteStep<ClisWizardModel>> steps = new List<CompleteStep<ClisWizardModel>>
            {
                new CompleteStep<ClisWizardModel>{ViewModel = importInfoModel, ViewType = typeof(ImportInfoPageView), Visited = true },
                new CompleteStep<ClisWizardModel>{ViewModel = mapTypeM2, ViewType = typeof(MapTypePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = mapTypeFormat, ViewType = typeof(MapTypePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = mapTypeTest, ViewType = typeof(MapTypePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = animalDict, ViewType = typeof(AnimalDictionariesPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = readFile, ViewType = typeof(ReadFileStep1PageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = animalConflicts, ViewType = typeof(AnimalConflictsPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = sampleConflicts, ViewType = typeof(SampleConflictsPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = animalSaveViewModel, ViewType = typeof(SavePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = sampleSaveViewModel, ViewType = typeof(SavePageView)},

            };

            return steps;
        }

        public override void ConfigureModel(ClisWizardModel model)
        {
            // Passes 1 where ClisImport0Wizard passes 0. This is the only difference in how the
            // two wizards configure the model before their steps are built.
            model.Initialize(1);
        }
    }

}
