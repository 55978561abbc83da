/*
 * Abstract bindable base pairing one parent of type P with a collection of children of type C.
 * Replacing either property notifies bindings. Additions and removals inside Items are reported by
 * the ObservableCollection itself.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableStatus
{
	using System.Collections.ObjectModel;
	using Prism.Mvvm;

	public abstract class ACustomizableStatusViewModel<P, C> : BindableBase
	{
		private P parent;
		public P Parent
		{
			get { return parent; }
			set { SetProperty(ref parent, value); }
		}

		private ObservableCollection<C> items;
		public ObservableCollection<C> Items
		{
			get { return items; }
			set { SetProperty(ref items, value); }
		}
	}
}
