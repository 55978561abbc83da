/*
 * Defines a five-page variant of the Clis import wizard over one shared ClisWizardModel. Compared
 * with ClisImport2Wizard, it drops the dictionaries page and uses the test-oriented read, conflict
 * and save view models. It keeps the same info and type-mapping pages. ConfigureModel initializes
 * the model with 3.
 */
using System.Collections.Generic;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;
using VELRATOR.ViewModuleProject.ClisWizardView;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Views;
using Unity;
using Import = VELRATOR.ViewModuleProject.ClisWizardView.Import;
	
		
namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
	public class ClisImport3Wizard : WizardCreator<ClisWizardModel>
	{
		public ClisImport3Wizard(IUnityContainer container) : base(container)
		{
		}
		
		/// <summary>
		/// Page order is info, type mapping, file reading, conflicts, save, and only the first step
		/// starts as Visited. Every view model gets the same model instance m.
		/// </summary>
		protected override List<CompleteStep<ClisWizardModel>> CreateSteps(ClisWizardModel m)
		{
			var importInfoPageViewModel = new ImportInfoPageViewModel(m);
			var mapTypePageViewModel = new MapTypePageViewModel(m);
			var readFilePageViewModel = new ReadFileStep3PageViewModel(m);
			var testConflictsViewModel = new TestConflictsPageViewModel(m);
			// TestSavePageViewModel is displayed through the same SavePageView that
			// ClisImport2Wizard uses for its sample save page.
			var saveVewModel = new TestSavePageViewModel(m);
			return new List<CompleteStep<ClisWizardModel>>()
			{
				new CompleteStep<ClisWizardModel>() { ViewModel = importInfoPageViewModel, ViewType = typeof(ImportInfoPageView), Visited = true },
				new CompleteStep<ClisWizardModel>() { ViewModel = mapTypePageViewModel, ViewType = typeof(Import.MapTypePageView) },
				new CompleteStep<ClisWizardModel>() { ViewModel = readFilePageViewModel, ViewType = typeof(Import.ReadFileStep3PageView) },
				new CompleteStep<ClisWizardModel>() { ViewModel = testConflictsViewModel, ViewType = typeof(Import.TestConflictsPageView) },
				new CompleteStep<ClisWizardModel>() { ViewModel = saveVewModel, ViewType = typeof(Import.SavePageView) },
			};
		}
		
		public override void ConfigureModel(ClisWizardModel model)
		{
			model.Initialize(3);
		}
	}
}
