/*
 * Describes a group of controls for a dialog: a GroupControlType, two labels, the ControlInfo list
 * and a layout Orientation. It is excluded from Entity Framework mapping and holds values only.
 */
namespace VELRATOR.ModelModuleProject
{
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Windows.Controls;

	[NotMapped]
	public class ControlListInfo
	{
		private GroupControlType controlType;
		public GroupControlType ControlType
		{
			get { return controlType; }
			set { controlType = value; }
		}

		private string label1;
		public string Label1
		{
			get { return label1; }
			set { label1 = value; }
		}

		private string label2;
		public string Label2
		{
			get { return label2; }
			set { label2 = value; }
		}

		//INFO: May be a single control too.
		private List<ControlInfo> controlList;
		/// <summary>
		/// The list is not created here and stays null until assigned.
		/// </summary>
		public List<ControlInfo> ControlList
		{
			get { return controlList; }
			set { controlList = value; }
		}

		/// <summary>
		/// Unset, this is Horizontal, the enum's zero value.
		/// </summary>
		private Orientation orientation;
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}
	}
}
