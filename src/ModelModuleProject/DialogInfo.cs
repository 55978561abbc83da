/*
 * Describes one field of a generated dialog: the label text, which editor to build, and the
 * Binding wired to that editor. SourceBinding supplies choices for combo boxes.
 */
namespace VELRATOR.ModelModuleProject
{
	using Prism.Mvvm;
	using System.Windows.Data;
	using System.ComponentModel.DataAnnotations.Schema;

	[NotMapped]
	public class DialogInfo : BindableBase
	{
		private string label;
		public string Label
		{
			get { return label; }
			set { label = value; }
		}


		private ControlType controlType;
		public ControlType ControlType
		{
			get { return controlType; }
			set { controlType = value; }
		}


		private string value;
		/// <summary>
		/// Only Value raises PropertyChanged; the other properties change silently, so set them
		/// before the view is assembled.
		/// </summary>
		public string Value
		{
			get { return this.value; }
			set { SetProperty(ref this.value, value); }
		}

		private Binding binding;
		public Binding Binding
		{
			get { return binding; }
			set { binding = value; }
		}

		private Binding sourceBinding;
		public Binding SourceBinding
		{
			get { return sourceBinding; }
			set { sourceBinding = value; }
		}
	}
}
