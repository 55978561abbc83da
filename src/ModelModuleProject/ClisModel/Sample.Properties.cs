/*
 * Holds the stored fields of a laboratory sample together with the WPF resources used to show it.
 * Scalar properties and nullable foreign-key ids carry mapping attributes. Every [NotMapped]
 * member is computed for the UI: column templates for each GraphicStyle, master and slave context
 * menus, and a refresh callback passed through to the filter field. Each resource getter loads its
 * XAML dictionaries again on every read, so each caller gets newly created objects. The static
 * constructor runs once, before the first Sample is created or any static member is used, and
 * appends the save, update and delete commands to Commands2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows;
using System.Windows.Controls;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;

namespace VELRATOR.ModelModuleProject.ClisModel
{
	public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText, IDataErrorInfo, IStringTableConverter, IDbQueryForMaster<Sample>, IDbQuery<Sample>,
		IInteractions<Sample>, IGroupInteractions<List<Sample>>, IDialogBuilder, ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, INextDbId, IRefreshModel<Sample>, IDictionaries,
		ITestEntity<Sample>, ISlave<Test>, ISlave<Animal>, ITypeStatus, IFilter, IViewResource
	{
		/// <summary>
		/// Hands the decision to the filter field and returns its answer for obj unchanged, so
		/// filter must be assigned before a view calls this.
		/// </summary>
		public bool Filter(object obj)
		{
			return filter.Filter(obj);
		}

		/// <summary>
		/// Reads and writes go straight through to filter.Refresh, so the callback lives on the
		/// filter object and not on Sample. [NotMapped] keeps the delegate out of the database
		/// mapping.
		/// </summary>
		[NotMapped]
		public Action Refresh
		{
			get { return filter.Refresh; }
			set { filter.Refresh = value; }
		}

		/// <summary>
		/// Starts Tests as an empty list so code that adds tests to a new, unsaved sample does not
		/// meet a null collection.
		/// </summary>
		public Sample()
		{
			Tests = new List<Test>();
		}

		public int Id { get; set; }

		/// <summary>
		/// The unique index named "UniqueId" makes saving a second sample with the same LabNr fail.
		/// The column is stored as VARCHAR with at most 250 characters.
		/// </summary>
		[StringLength(250)]
		[Index("UniqueId", IsUnique = true)]
		[Column(TypeName = "VARCHAR")]
		public string LabNr { get; set; }

		public DateTime? AdmissionDate { get; set; }

		public DateTime? CollectionDate { get; set; }

		public DateTime? IsolationDate { get; set; }

		public DateTime? DeadlineDate { get; set; }

		public string Note { get; set; }

		public string Nr { get; set; }

		public double? DNAConcentration { get; set; }

		public double? nr260280 { get; set; }

		public bool? IsIzolatOk { get; set; }

		public bool? IsTested { get; set; }

		/// <summary>
		/// Each ForeignKey attribute names the navigation property it backs. Because the id is
		/// nullable, a sample can be saved with no type, quantity, isolate quantity or status.
		/// </summary>
		[ForeignKey("SampleType")]
		public int? SampleTypeId { get; set; }

		public virtual SampleType SampleType { get; set; }

		[ForeignKey("Quantity")]
		public int? QuantityId { get; set; }

		public virtual Quantity Quantity { get; set; }

		/// <summary>
		/// IzolatQuantity refers to the same Quantity type as Quantity but keeps its own key
		/// column, so the two values can differ for one sample.
		/// </summary>
		[ForeignKey("IzolatQuantity")]
		public int? IzolatQuantityId { get; set; }

		public virtual Quantity IzolatQuantity { get; set; }

		[ForeignKey("SampleStatus")]
		public int? SampleStatusId { get; set; }

		public virtual SampleStatus SampleStatus { get; set; }

		/// <summary>
		/// Unlike the other ids, this one is not nullable, so every saved sample must refer to an
		/// animal.
		/// </summary>
		public int AnimalId { get; set; }

		public virtual Animal Animal { get; set; }

		public virtual List<Test> Tests { get; set; }

		/// <summary>
		/// Compares by Name and not by reference or Id, so an equal-named status taken from another
		/// list or load still matches. this.SampleStatus must be loaded and non-null, or reading
		/// its Name throws.
		/// </summary>
		private bool IsSampleStatus(SampleStatus s)
		{
			return s.Name == this.SampleStatus.Name;
		}

		/// <summary>
		/// Same Name comparison as IsSampleStatus; this.SampleType must be non-null.
		/// </summary>
		private bool IsSampleType(SampleType s)
		{
			return s.Name == this.SampleType.Name;
		}

		/// <summary>
		/// Requires Quantity to be non-null; a sample with no QuantityId makes this throw.
		/// </summary>
		private bool IsSampleQuantity(Quantity s)
		{
			return s.Name == Quantity.Name;
		}

		/// <summary>
		/// Checks against IzolatQuantity, not Quantity; requires IzolatQuantity to be non-null.
		/// </summary>
		private bool IsSampleIsolatQuantity(Quantity s)
		{
			return s.Name == IzolatQuantity.Name;
		}

		/// <summary>
		/// The status names are matched by exact, case-sensitive string equality. For example, a
		/// status named "New Sample" does not match "NEW SAMPLE".
		/// </summary>
		private static bool IsNewSampleStatus(SampleStatus o)
		{
			return o.Name == "NEW SAMPLE";
		}

		private static bool IsIsolatedSampleStatus(SampleStatus o)
		{
			return o.Name == "ISOLATED SAMPLE";
		}

		private static bool IsTestedSampleStatus(SampleStatus o)
		{
			return o.Name == "TESTED SAMPLE";
		}

		private static bool IsErrorSampleStatus(SampleStatus o)
		{
			return o.Name == "ERROR";
		}

		/// <summary>
		/// The Has* helpers test the same four names as the Is* helpers, with the same exact-match
		/// rule.
		/// </summary>
		private static bool HasNewSampleStatus(SampleStatus o)
		{
			return o.Name == "NEW SAMPLE";
		}

		private static bool HasIsolatedSampleStatus(SampleStatus o)
		{
			return o.Name == "ISOLATED SAMPLE";
		}

		private static bool HasTestedSampleStatus(SampleStatus o)
		{
			return o.Name == "TESTED SAMPLE";
		}

		private static bool HasErrorSampleStatus(SampleStatus o)
		{
			return o.Name == "ERROR";
		}

		/// <summary>
		/// Each header text is computed once, when Headers is first touched, by passing the literal
		/// through Tool.ParseStr. Later reads return that stored value.
		/// </summary>
		public static class Headers
		{
			public static readonly string BreederSampleNr = Tool.ParseStr("Breeder Id");
			public static readonly string LaboratorySampleIdNr = Tool.ParseStr("Laboratory SampleId Nr");
			public static readonly string LaboratorySampleIdText = Tool.ParseStr("Id Text");
			public static readonly string DNAIsolationDate = Tool.ParseStr("DNA Isolation Date");
			public static readonly string DNAConcentration = Tool.ParseStr("DNA Concentration");
			public static readonly string Parameter260280 = Tool.ParseStr("260280");
			public static readonly string SampleType = Tool.ParseStr("Type");
			public static readonly string CollectionDate = Tool.ParseStr("Collection Date");
			public static readonly string AdmissionDate = Tool.ParseStr("Admission Date");
			public static readonly string DeadlineDate = Tool.ParseStr("Deadline Date");
			public static readonly string IsolationDate = Tool.ParseStr("Isolation Date");
			public static readonly string Quantity = Tool.ParseStr("Quantity");
			public static readonly string IsolateQuantity = Tool.ParseStr("Isolate Quantity");
			public static readonly string IsolateValidation = Tool.ParseStr("Isolate Validation");
			public static readonly string Note = Tool.ParseStr("Note");

			/// <summary>
			/// Labels for the four sample states. These literals differ in case from the names the
			/// status helpers compare against, so they are display text, not lookup keys.
			/// </summary>
			public static class Status
			{
				public static readonly string NewSample = Tool.ParseStr("New sample");
				public static readonly string IsolatedSample = Tool.ParseStr("Isolated sample");
				public static readonly string TestedSample = Tool.ParseStr("Tested sample");
				public static readonly string Error = Tool.ParseStr("Error");
			}
		}

		/// <summary>
		/// Builds a new dictionary on each read: FirstIteration maps to ProduceStyle1's list and
		/// SecondIteration to ProduceStyle2's. The second value is null when ProduceStyle2 fails.
		/// An exception in ProduceStyle1 propagates out of this getter.
		/// </summary>
		[NotMapped]
		public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
		{
			get
			{
				var style1 = ProduceStyle1();
				var style2 = ProduceStyle2();

				return new Dictionary<GraphicStyle, List<ColumnResource>>()
				{
					{GraphicStyle.FirstIteration, style1},
					{GraphicStyle.SecondIteration, style2}
				};
			}
		}

		/// <summary>
		/// Loads the sample templates and the shared DataGrid styles from component URIs in the
		/// application assembly. It returns 17 columns whose list order is the column order, from
		/// sample id through note.
		/// </summary>
		private static List<ColumnResource> ProduceStyle1()
		{
			var dictionary = new ResourceDictionary();
			dictionary.Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/SampleDataGridDictionary.xaml", UriKind.RelativeOrAbsolute);

			var dictionary1 = new ResourceDictionary();
			dictionary1.Source = new Uri(@"/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml", UriKind.RelativeOrAbsolute);

			List<ColumnResource> resources1 = new List<ColumnResource>
			{
				new ColumnResource()
				{
					// Each column pairs a header template ending in Filter with a cell template
					// ending in Cell. The DNA concentration, water and Nr260280 columns also take
					// the CellAlignLeft style from the common styles. A key that holds the wrong
					// resource type makes its cast throw.
					HeaderTemplate = (DataTemplate) dictionary["SampleIdFilter"],
					CellTemplate = (DataTemplate) dictionary["SampleIdCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["AnimalIdFilter"],
					CellTemplate = (DataTemplate) dictionary["AnimalIdCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["BreederIdFilter"],
					CellTemplate = (DataTemplate) dictionary["BreederIdCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["TypeFilter"],
					CellTemplate = (DataTemplate) dictionary["TypeCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["StatusFilter"],
					CellTemplate = (DataTemplate) dictionary["StatusCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["CollectionDateFilter"],
					CellTemplate = (DataTemplate) dictionary["CollectionDateCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["AdmissionDateFilter"],
					CellTemplate = (DataTemplate) dictionary["AdmissionDateCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["IsolationDateFilter"],
					CellTemplate = (DataTemplate) dictionary["IsolationDateCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["DeadlineFilter"],
					CellTemplate = (DataTemplate) dictionary["DeadlineCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["QuantityFilter"],
					CellTemplate = (DataTemplate) dictionary["QuantityCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["DNAConcentrationFilter"],
					CellTemplate = (DataTemplate) dictionary["DNAConcentrationCell"],
					CellStyle = (System.Windows.Style) dictionary1["CellAlignLeft"]
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["DNAFilter"],
					CellTemplate = (DataTemplate) dictionary["DNACell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["WaterFilter"],
					CellTemplate = (DataTemplate) dictionary["WaterCell"],
					CellStyle = (System.Windows.Style) dictionary1["CellAlignLeft"]
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["Nr260280Filter"],
					CellTemplate = (DataTemplate) dictionary["Nr260280Cell"],
					CellStyle = (System.Windows.Style) dictionary1["CellAlignLeft"]
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["IsolateValidationFilter"],
					CellTemplate = (DataTemplate) dictionary["IsolateValidationCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["IsolateQuantityFilter"],
					CellTemplate = (DataTemplate) dictionary["IsolateQuantityCell"],
				},
				new ColumnResource()
				{
					HeaderTemplate = (DataTemplate) dictionary["NoteFilter"],
					CellTemplate = (DataTemplate) dictionary["NoteCell"],
				}
			};

			return resources1;
		}

		/// <summary>
		/// Builds the same 17 columns in the same order and with the same keys, but reads the
		/// templates from the Style2 dictionary. Any exception from loading a dictionary or casting
		/// a resource is caught here, so the caller sees null instead of an exception.
		/// </summary>
		private static List<ColumnResource> ProduceStyle2()
		{
			try
			{
				var dictionary = new ResourceDictionary();
				dictionary.Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/SampleDataGridDictionaryStyle2.xaml", UriKind.RelativeOrAbsolute);

				var dictionary1 = new ResourceDictionary();
				dictionary1.Source = new Uri(@"/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml", UriKind.RelativeOrAbsolute);

				List<ColumnResource> resources1 = new List<ColumnResource>
				{
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["SampleIdFilter"],
						CellTemplate = (DataTemplate) dictionary["SampleIdCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["AnimalIdFilter"],
						CellTemplate = (DataTemplate) dictionary["AnimalIdCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["BreederIdFilter"],
						CellTemplate = (DataTemplate) dictionary["BreederIdCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["TypeFilter"],
						CellTemplate = (DataTemplate) dictionary["TypeCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["StatusFilter"],
						CellTemplate = (DataTemplate) dictionary["StatusCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["CollectionDateFilter"],
						CellTemplate = (DataTemplate) dictionary["CollectionDateCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["AdmissionDateFilter"],
						CellTemplate = (DataTemplate) dictionary["AdmissionDateCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["IsolationDateFilter"],
						CellTemplate = (DataTemplate) dictionary["IsolationDateCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["DeadlineFilter"],
						CellTemplate = (DataTemplate) dictionary["DeadlineCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["QuantityFilter"],
						CellTemplate = (DataTemplate) dictionary["QuantityCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["DNAConcentrationFilter"],
						CellTemplate = (DataTemplate) dictionary["DNAConcentrationCell"],
						CellStyle = (System.Windows.Style) dictionary1["CellAlignLeft"]
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["DNAFilter"],
						CellTemplate = (DataTemplate) dictionary["DNACell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["WaterFilter"],
						CellTemplate = (DataTemplate) dictionary["WaterCell"],
						CellStyle = (System.Windows.Style) dictionary1["CellAlignLeft"]
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["Nr260280Filter"],
						CellTemplate = (DataTemplate) dictionary["Nr260280Cell"],
						CellStyle = (System.Windows.Style) dictionary1["CellAlignLeft"]
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["IsolateValidationFilter"],
						CellTemplate = (DataTemplate) dictionary["IsolateValidationCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["IsolateQuantityFilter"],
						CellTemplate = (DataTemplate) dictionary["IsolateQuantityCell"],
					},
					new ColumnResource()
					{
						HeaderTemplate = (DataTemplate) dictionary["NoteFilter"],
						CellTemplate = (DataTemplate) dictionary["NoteCell"],
					}
				};

				return resources1;
			}
			catch (System.Exception e)
			{
				// ToString includes the exception type, message and stack trace, so the full
				// details reach the user before null is returned.
				System.Windows.MessageBox.Show(e.ToString());
				return null;
			}

		}

		/// <summary>
		/// Loads Menu/Sample.xaml again on every read and returns four items in fixed order:
		/// Master_New, Master_Edit, Master_NewTest, Master_DeleteGroup.
		/// </summary>
		[NotMapped]
		public List<MenuItem> MasterMenuResources
		{
			get
			{
				var dictionary = new ResourceDictionary();
				dictionary.Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/Menu/Sample.xaml",
					UriKind.RelativeOrAbsolute);

				var res = new List<MenuItem>();
				res.AddRange(new List<MenuItem>()
				{
					(MenuItem)dictionary["Master_New"],
					(MenuItem)dictionary["Master_Edit"],
					(MenuItem)dictionary["Master_NewTest"],
					(MenuItem)dictionary["Master_DeleteGroup"],
				});

				return res;
			}
		}

		/// <summary>
		/// Uses the same menu dictionary as the master menu but returns only the three Slave_
		/// items: edit, new test and group delete. There is no entry for creating a sample.
		/// </summary>
		[NotMapped]
		public List<MenuItem> SlaveMenuResources
		{
			get
			{
				var dictionary = new ResourceDictionary();
				dictionary.Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/Menu/Sample.xaml",
					UriKind.RelativeOrAbsolute);

				var res = new List<MenuItem>();
				res.AddRange(new List<MenuItem>()
				{
					(MenuItem)dictionary["Slave_Edit"],
					(MenuItem)dictionary["Slave_NewTest"],
					(MenuItem)dictionary["Slave_DeleteGroup"]
				});

				return res;
			}
		}

		/// <summary>
		/// Always returns a new, empty list, so the detail view gets no menu items from Sample.
		/// </summary>
		[NotMapped]
		public List<MenuItem> DetailMenuResources
		{
			get
			{
				var res = new List<MenuItem>();

				return res;
			}
		}

		/// <summary>
		/// Static, so one value is shared by all Sample instances. [NotMapped] keeps it out of the
		/// database mapping.
		/// </summary>
		[NotMapped]
		public static double MeanDNAC { get; set; }

		/// <summary>
		/// Nested lookup keyed first by InteractionMode and then by InteractionType, each entry
		/// acting on a list of samples. The field starts as null.
		/// </summary>
		private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Sample>>>> groupInteractions = null;

		/// <summary>
		/// Runs once per application domain, before Commands2 is first used through Sample. Adding
		/// the commands here means the list holds them before any instance asks for commands.
		/// </summary>
		static Sample()
		{
			CommandInput a, b, c;

			// Each CommandInput pairs a CommandsEnum label with one of the static commands and
			// gets its own empty RefreshObj list. Because the lists are not shared, UI objects can
			// be registered for one command without affecting the others.
			a = new CommandInput()
			{
				Label = CommandsEnum.Save,
				Command = InsertCommand2,
				RefreshObj = new List<IRefreshUI>()
			};

			b = new CommandInput()
			{
				Label = CommandsEnum.Update,
				Command = UpdateCommand2,
				RefreshObj = new List<IRefreshUI>()
			};

			c = new CommandInput()
			{
				Label = CommandsEnum.Delete,
				Command = DeleteCommand2,
				RefreshObj = new List<IRefreshUI>()
			};

			// Appends in the order Save, Update, Delete, which is the order consumers of Commands2
			// will see. Commands2 must already hold a list when this runs.
			Commands2.Add(a);
			Commands2.Add(b);
			Commands2.Add(c);
		}
	}
}
