/*
 * Keeps an item describing a dialog and turns its DialogInfo sequence into an observable
 * collection for binding. Item must be assigned before FillData runs, and DialogInfo is empty or
 * stale until then.
 */
namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes
{
	using System.Collections.ObjectModel;
	using ModelModuleProject;
	using ModelModuleProject.Interfaces.TypeBehavior;
	using Prism.Mvvm;

	public abstract class ACustomizableInputViewModel<T> : BindableBase
		where T : IDialogBuilder, new()
	{
		private T item;
		public T Item
		{
			get { return item; }
			set { item = value; }
		}

		private ObservableCollection<DialogInfo> dialogInfo;
		public ObservableCollection<DialogInfo> DialogInfo
		{
			get { return dialogInfo; }
			set { SetProperty(ref dialogInfo, value); }
		}

		public void FillData()
		{
			// Each call swaps in a fresh collection, and SetProperty notifies bindings of the new
			// instance.
			DialogInfo = new ObservableCollection<DialogInfo>();
			var item = Item;
			foreach (var info in item.DialogInfo)
			{
				DialogInfo.Add(info);
			}
		}
	}
}
