/*
 * Defines a six-page import wizard in which every page works on one shared ClisWizardModel.
 * CreateSteps builds one view model per page and passes each the same model instance, so values
 * set on one page are visible to later pages. Each view model is paired with the view type that
 * displays it. ConfigureModel prepares the model by calling Initialize(2).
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
	public class ClisImport2Wizard : WizardCreator<ClisWizardModel>
	{
		public ClisImport2Wizard(IUnityContainer container) : base(container)
		{
		}
		
		/// <summary>
		/// The list order is the page order: info, type mapping, dictionaries, file reading,
		/// conflicts, save. Only the first step is created with Visited set; the others leave it
		/// unset.
		/// </summary>
		protected override List<CompleteStep<ClisWizardModel>> CreateSteps(ClisWizardModel m)
		{
			var importInfoPageViewModel = new ImportInfoPageViewModel(m);
			var mapTypePageViewModel = new MapTypePageViewModel(m);
			var samplesDictioanriesViewModel = new DictionariesPageViewModel(m);
			var readFilePageViewModel = new ReadFilePageViewModel(m);
			var sampleConflictsVewModel = new SampleConflictsPageViewModel(m);
			var saveVewModel = new SampleSavePageViewModel(m);
			return new List<CompleteStep<ClisWizardModel>>()
			{
				new CompleteStep<ClisWizardModel>() { ViewModel = importInfoPageViewModel,
					ViewType = typeof(ImportInfoPageView), Visited = true },
				new CompleteStep<ClisWizardModel>() { ViewModel = mapTypePageViewModel, ViewType = typeof(Import.MapTypePageView) },
				new CompleteStep<ClisWizardModel>() { ViewModel = samplesDictioanriesViewModel, ViewType = typeof(Import.SampleDictionariesPageView) },
				new CompleteStep<ClisWizardModel>() { ViewModel = readFilePageViewModel, ViewType = typeof(Import.ReadFilePageView) },
				new CompleteStep<ClisWizardModel>() { ViewModel = sampleConflictsVewModel, ViewType = typeof(Import.SampleConflictsPageView) },
				new CompleteStep<ClisWizardModel>() { ViewModel = saveVewModel, ViewType = typeof(Import.SavePageView) },
			};
		}
		
		public override void ConfigureModel(ClisWizardModel model)
		{
			// The argument is the only difference from ClisImport3Wizard's configuration, which
			// passes 3 for its five-page flow.
			model.Initialize(2);
		}
	}
}
