/*
 * Maps a WizardType value to a WizardView by creating the matching creator and asking it for its
 * view. Only the four Clis import creators receive the Unity container held by the factory; the
 * other three are built without it. A value with no matching case returns default(WizardView).
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Views;
using Unity;	

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
	public class WizardCreatorFactory
	{
		
		/// <summary>
		/// Set once in the constructor; every Clis import creator made by this factory gets this
		/// same container.
		/// </summary>
		protected IUnityContainer container;
		public WizardCreatorFactory(IUnityContainer container)
		{
			this.container = container;
		}
		
		public WizardView CreateWizard(WizardType type)
		{
			// Stays default(WizardView) when type matches none of the cases below.
			var wizard = default(WizardView);
			switch (type)
			{
				case WizardType.Coffee:
					var coffeeCreator = new CoffeeWizard();
					wizard = coffeeCreator.GetWizardView();				
					break;
					
				case WizardType.RouteChangingSteps:
					var routeChangingCreator = new RouteChangingStepsWizard();
					wizard = routeChangingCreator.GetWizardView();
					break;	
					
				case WizardType.ClisDictionaries:
					var clisDictionariesCreator = new ClisDictionariesWizard();
					wizard = clisDictionariesCreator.GetWizardView();
					break;	
					
					
				case WizardType.ClisImport0:
					var clisImport0Creator = new ClisImport0Wizard(container);
					wizard = clisImport0Creator.GetWizardView();
					break;
					
					
				case WizardType.ClisImport1:
					var clisImport1Creator = new ClisImport1Wizard(container);
					wizard = clisImport1Creator.GetWizardView();
					break;
					
				case WizardType.ClisImport2:
					var clisImport2Creator = new ClisImport2Wizard(container);
					wizard = clisImport2Creator.GetWizardView();
					break;	
					
				case WizardType.ClisImport3:
					var clisImport3Creator = new ClisImport3Wizard(container);
					wizard = clisImport3Creator.GetWizardView();
					break;		
			}
			return wizard;
		}

	}
}
