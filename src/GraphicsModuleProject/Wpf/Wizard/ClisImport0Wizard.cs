/*
 * Assembles the longer, fourteen-page import wizard over a ClisWizardModel. The pages run in this
 * order: import info, column merging, three type-mapping pages, animal and sample dictionaries,
 * file reading, conflict pages for animals, samples and tests, and three save pages. The Unity
 * container comes in through the constructor and is stored by WizardCreator. GetWizardView calls
 * ConfigureModel, which runs Initialize(0), before CreateSteps, so every page view model is
 * constructed over an already initialized model.
 */
using Unity;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;
using VELRATOR.ViewModuleProject.ClisWizardView;
using VELRATOR.ViewModuleProject.ClisWizardView.Import;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    public class ClisImport0Wizard : WizardCreator<ClisWizardModel>
    {

        /// <summary>
        /// The container is stored in the protected container field. In this class it is handed on
        /// only to AnimalSavePageViewModel.
        /// </summary>
        public ClisImport0Wizard(IUnityContainer container) : base(container)
        {
        }

        protected override List<CompleteStep<ClisWizardModel>> CreateSteps(ClisWizardModel m)
        {
            ImportInfoPageViewModel importInfoModel = new ImportInfoPageViewModel(m);
            ColumnMergerPageViewModel columnMergerModel = new ColumnMergerPageViewModel(m);
            // These three instances all pair with MapTypePageView below. Each step gets its own
            // instance rather than sharing one view model across the three pages.
            MapTypePageViewModel mapTypeM1215 = new MapTypePageViewModel(m);
            MapTypePageViewModel mapTypeM1420 = new MapTypePageViewModel(m);
            MapTypePageViewModel mapTypeM1607 = new MapTypePageViewModel(m);
            // Both dictionary steps use DictionariesPageViewModel. Only the view type in the step
            // list, AnimalDictionariesPageView or SampleDictionariesPageView, separates them.
            DictionariesPageViewModel animalDict = new DictionariesPageViewModel(m);
            DictionariesPageViewModel sampleDict = new DictionariesPageViewModel(m);
            ReadFilePageViewModel readFile = new ReadFilePageViewModel(m);
            AnimalConflictsPageViewModel animalConflicts = new AnimalConflictsPageViewModel(m);
            SampleConflictsPageViewModel sampleConflicts = new SampleConflictsPageViewModel(m);
            TestConflictsPageViewModel testConflicts = new TestConflictsPageViewModel(m);
            // This is the only page view model here that receives the container; the sample and
            // test save models take only the model.
            AnimalSavePageViewModel animalSaveViewModel = new AnimalSavePageViewModel(m, container);
            SampleSavePageViewModel sampleSaveViewModel = new SampleSavePageViewModel(m);
            TestSavePageViewModel testSaveViewModel = new TestSavePageViewModel(m);



            // Fourteen steps, and only the import info page starts as Visited. The last three
            // steps share SavePageView, each with a different save view model.
            List<CompleteStep<ClisWizardModel>> steps = new List<CompleteStep<ClisWizardModel>>
            {
                new CompleteStep<ClisWizardModel>{ViewModel = importInfoModel, ViewType = typeof(ImportInfoPageView), Visited = true },
                new CompleteStep<ClisWizardModel>{ViewModel = columnMergerModel, ViewType = typeof(MergeColumnPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = mapTypeM1215, ViewType = typeof(MapTypePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = mapTypeM1420, ViewType = typeof(MapTypePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = mapTypeM1607, ViewType = typeof(MapTypePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = animalDict, ViewType = typeof(AnimalDictionariesPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = sampleDict, ViewType = typeof(SampleDictionariesPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = readFile, ViewType = typeof(ReadFilePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = animalConflicts, ViewType = typeof(AnimalConflictsPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = sampleConflicts, ViewType = typeof(SampleConflictsPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = testConflicts, ViewType = typeof(TestConflictsPageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = animalSaveViewModel, ViewType = typeof(SavePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = sampleSaveViewModel, ViewType = typeof(SavePageView)},
                new CompleteStep<ClisWizardModel>{ViewModel = testSaveViewModel, ViewType = typeof(SavePageView)},

            };

            return steps;
        }

        public override void ConfigureModel(ClisWizardModel model)
        {
            // Passes 0 where ClisImport1Wizard passes 1. Because GetWizardView calls this before
            // CreateSteps, every view model built above sees the model after Initialize has run.
            model.Initialize(0);
        }
    }
}
