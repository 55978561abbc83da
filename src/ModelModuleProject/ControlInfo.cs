/*
 * Plain description of one control: its id, label, ControlType and string value. It also carries a
 * Binding for its main property, a SourceBinding for list controls, a group name with a selection
 * flag, and two untyped dialog references. NotMapped keeps Entity Framework from mapping it, and
 * no property raises change notification.
 */
namespace VELRATOR.ModelModuleProject
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Windows.Data;



	[NotMapped]
	public class ControlInfo
	{
		private string controlId;
		public string ControlId
		{
			get { return controlId; }
			set { controlId = value; }
		}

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
		public string Value
		{
			// this.value names the field, since value alone would be the setter's implicit
			// parameter.
			get { return this.value; }
			set { this.value = value; }
		}

		private Binding binding;
		public Binding Binding
		{
			get { return binding; }
			set { binding = value; }
		}

		/// <summary>
		/// Meant for list controls, where it feeds the items source while Binding carries the
		/// selection.
		/// </summary>
		private Binding sourceBinding;
		public Binding SourceBinding
		{
			get { return sourceBinding; }
			set { sourceBinding = value; }
		}

		private string group;
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		private bool selectedInGroup;
		public bool SelectedInGroup 
		{ 
			get { return selectedInGroup; }
			set { selectedInGroup = value; }
		}

		/// <summary>
		/// Typed as object, so readers must cast it back to whatever was stored.
		/// </summary>
		private object dialogType;
		public object DialogType
		{
			get { return dialogType; } 
			set { dialogType = value; }
		}

		private Object dialogObject;
		public Object DialogObject
		{
			get { return dialogObject; }
			set { dialogObject = value; }
		}
	}
}
