/*
 * Defines a person record that Entity Framework maps to a database table, together with the static
 * commands, queries, lookup lists and WPF resources the application's master grid and edit dialogs
 * use to show and change people. Read paths open a fresh SICtx for each call, load people with
 * their title, address and institution, and filter or page them for the grid. Write paths first
 * replace each navigation object with its key, then insert, update or delete, log the change and
 * refresh the UI. The title, address and institution lists are shared statically by every instance
 * and stay empty or null until GetAll or GetAllAsync fills them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Unity;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.InteractionBuilder;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ToolModuleProject;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
	/// <summary>
	///     klasa definiuje model istoty zawierajaça
	///     właściwości i komendy dostępne dla tego modelu (oraz rekord odpowiadający rekordowi tabeli wystepującej
	///     w bazie danych)
	/// </summary>
	public class Person : CommonModelImp, IDbQueryForMaster2<Person,PersonFilter2>, IDbQuery<Person>, IViewResourceMS, ITriggerFactory, IDialogBuilder, IInteractions<Person>, ITypeCommands, ILogText, IGroupInteractions<List<Person>>, IDialogBuilder2
	{
		/// <summary>
		/// Display-name map keyed by property name, built on first read of Label and shared by the
		/// dialog builders and the text formatters.
		/// </summary>
		private static Dictionary<string, string> label;
		/// <summary>
		/// Built lazily, once per instance, by the Interactions getter.
		/// </summary>
		private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Person>>> interactions;
		/// <summary>
		/// The static constructor creates these three commands once, and Commands2 exposes them to
		/// every Person.
		/// </summary>
		[NotMapped] public static AwaitableDelegateCommand<Person> InsertCommand;
		[NotMapped] public static AsyncDelegateCommand UpdateCommand;
		[NotMapped] public static AsyncDelegateCommand DeleteCommand;
		[NotMapped] public static List<CommandInput> Commands2;
		/// <summary>
		/// Null until GetAll or GetAllAsync runs, because the static constructor does not create
		/// it, and each load then replaces the list object.
		/// </summary>
		private static List<Title> titleDb;
		/// <summary>
		/// Created empty in the static constructor and later filled in place, so any binding that
		/// already holds this collection keeps the same instance.
		/// </summary>
		private static ObservableCollection<Address> addressDb;
		private static ObservableCollection<Institution> institutionDb;
		/*------------Properties------------------*/
		private int personId;
		private string name;
		private string surname;
		private string nip;
		private string izooName;
		private string controlId;
		private int? titleId;
		private Title title;
		private int? addressId;
		private Address address;
		private int? institutionId;
		private Institution institution;
		private ICollection<SamplePerson> samplePersons;
		public Person()
		{
			// Starts with an empty collection so callers can add sample links without checking for
			// null.
			this.SamplePersons = new List<SamplePerson>();
		}
		public int PersonId
		{
			get { return this.personId; }
			set { this.personId = value; }
		}
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
		public string Surname
		{
			get { return this.surname; }
			set { this.surname = value; }
		}

		
		public string NIP
		{
			get { return this.nip; }
			set { this.nip = value; }
		}
		public string IZOOName
		{
			get { return this.izooName; }
			set { this.izooName = value; }
		}
		/// <summary>
		/// The person's user name in the company (DORTETIX) domain, matched against the logged-in
		/// user.
		/// </summary>
		public string DORTETIXName { get; set; }
		/// <summary>
		/// Excluded from the table; it only tags an instance for dialog controls.
		/// </summary>
		[NotMapped]
		public string ControlId
		{ get { return this.controlId; } set { this.controlId = value; } }

		public int? TitleId
		{ get { return this.titleId; } set { this.titleId = value; } }
		/// <summary>
		/// Each ForeignKey attribute ties a navigation property to the nullable id beside it, so a
		/// person can have no title, address or institution.
		/// </summary>
		[ForeignKey("TitleId")]
		public virtual Title Title
		{ get { return this.title; } set { this.title = value; } }
		public int? AddressId
		{ get { return this.addressId; } set { this.addressId = value; } }
		[ForeignKey("AddressId")]
		public virtual Address Address
		{ get { return this.address; } set { this.address = value; } }
		public int? InstitutionId
		{ get { return this.institutionId; } set { this.institutionId = value; } }
		[ForeignKey("InstitutionId")]
		public virtual Institution Institution
		{ get { return this.institution; } set { this.institution = value; } }


		public virtual ICollection<SamplePerson> SamplePersons
		{ get { return this.samplePersons; } set { this.samplePersons = value; } }
		static Person()
		{
			// The Can* predicates always return true, so these commands are never disabled.
			InsertCommand = new AwaitableDelegateCommand<Person>(InsertAsync, CanInsert);
			UpdateCommand = new AsyncDelegateCommand(UpdateAsync, CanUpdate);
			DeleteCommand = new AsyncDelegateCommand(DeleteAsync, CanDelete);

			Commands2 = new List<CommandInput>();

			CommandInput refreshInfo = CommonModelImp.refreshInfo;
			CommandInput insertInfo = new CommandInput { Label = CommandsEnum.Save, Command = InsertCommand, RefreshObj = new List<IRefreshUI>() };
			CommandInput updateInfo = new CommandInput { Label = CommandsEnum.Update, Command = UpdateCommand, RefreshObj = new List<IRefreshUI>() };
			CommandInput deleteInfo = new CommandInput { Label = CommandsEnum.Delete, Command = DeleteCommand, RefreshObj = new List<IRefreshUI>() };

			// The order here matters: refresh, insert, update and delete sit at positions 0 to 3,
			// and the update and delete paths pass 2 and 3 to RefreshUIAfterCmdAsync.
			Commands2.Add(refreshInfo);
			Commands2.Add(insertInfo);
			Commands2.Add(updateInfo);
			Commands2.Add(deleteInfo);

			addressDb = new ObservableCollection<Address>();
			institutionDb = new ObservableCollection<Institution>();
		}
		/*---------------------Label-----------------------------------*/
		[NotMapped]

		public static Dictionary<string, string> Label
		{
			get
			{
				// Filled on first access only; later reads return the same dictionary.
				if (label == null)
				{
					label = new Dictionary<string, string>();
					label.Add("Id", "Id Osoby");
					label.Add("Name", "Imię");
					label.Add("Surname", "Nazwisko");
					label.Add("NIP", "NIP");
					label.Add("IZOOName", "Nazwa w Izoo");
					label.Add("TitleId", "Id Tytułu");
					label.Add("Title", "Tytuł");
					label.Add("AddressId", "Id Adresu");
					label.Add("Address", "Adres");
					label.Add("InstitutionId", "Id Instytucji");
					label.Add("Institution", "Instytucja");
					label.Add("CorrespondenceId", "Id Adresu Korespondencyjnego");
					label.Add("Correspondence", "Adres Korespondencyjny");
				}
				return label;
			}
		}
		/*---------------Implementacja QueryForMaster---------------*/
		public async Task<List<Person>> QueryForMaster()
		{
			using (SICtx ctx = new SICtx())
			{
				var personL = new List<Person>();
				// Loads every person with no ordering or paging.
				personL = await QueryAll(ctx).ToListAsync();
				return personL;
			}
		}

		public async Task<List<Person>> QueryForMaster(int start, int count)
		{
			using (SICtx ctx = new SICtx())
			{
				var personL = new List<Person>();
				// The OrderBy on PersonId is needed because LINQ to Entities will only apply Skip
				// to an ordered query. For example, start 20 with count 10 returns the 21st
				// through 30th people by id.
				personL = await QueryAll(ctx).OrderBy(c => c.PersonId).Skip(start).Take(count).ToListAsync();
				return personL;
			}
		}

		public async Task<int> QueryForMasterCount(PersonFilter2 filter)
		{
			using (SICtx ctx = new SICtx())
			{
				// Counts the rows matching the same FilterQuery that FilterQueryForMaster pages,
				// so the grid's total agrees with its pages.
				var r = await CommonFunctions.QFMCRev4(filter, this.FilterQuery, ctx);


				return r;
			}
		}

		public async Task<List<Person>> FilterQueryForMaster(PersonFilter2 filter, int start, int pageSize)
		{
			using (SICtx ctx = new SICtx())
			{
				// Passes the filter, the pass-through FilterList and the PersonId ordering to the
				// shared paging helper.
				var r = await CommonFunctions.FQFMRev3(start, pageSize, filter, this.FilterQuery, Person.FilterList,
					Person.OrderByArg(), ctx);
				return r;
			}
		}
		/// <summary>
		/// Builds the filtered query. Each filter text that is not blank adds one Where, so several
		/// filled fields are combined with AND. For example, PersonF "B" keeps people whose title
		/// name, first name and surname, joined with spaces, contain "B". Blank or whitespace
		/// filters are ignored, so an empty filter returns the same rows as QueryAll.
		/// </summary>
		private IQueryable<Person> FilterQuery(PersonFilter2 filter, DbContext ctx)
		{
			var q = QueryAll(ctx);
			string f1 = filter.PersonF;
			if (!String.IsNullOrWhiteSpace(f1))
			{
				q = q.Where(a => (a.Title.NamePL + " " + a.Name + " " + a.Surname).Contains(f1));
			}
			string f2 = filter.PersonAddressF;
			if (!String.IsNullOrWhiteSpace(f2))
			{
				// The address filter matches against street, building, flat, postal code and
				// locality name joined with spaces, so one text can hit any of these parts.
				q = q.Where(a => (a.Address.Street + " " + a.Address.BuildingNr + " " + a.Address.FlatNr + " " + a.Address.PostalCode + " " + a.Address.Locality.Name).Contains(f2));
			}
			string f3 = filter.PersonInstitutionF;
			if (!String.IsNullOrWhiteSpace(f3))
			{
				q = q.Where(a => a.Institution.ShortNamePL.Contains(f3));
			}
			string f4 = filter.PersonInstitutionAddressF;
			if (!String.IsNullOrWhiteSpace(f4))
			{
				q = q.Where(a => (a.Institution.Address.Street + " " + a.Institution.Address.BuildingNr + " " + a.Institution.Address.FlatNr + " " + a.Institution.Address.PostalCode + " " + a.Institution.Address.Locality.Name).Contains(f4));
			}
			return q;
		}
		/// <summary>
		/// Leaves the in-memory results unchanged.
		/// </summary>
		private static List<Person> FilterList(List<Person> results)
		{
			return results;
		}
		private static Expression<Func<Person, int>> OrderByArg()
		{
			return c => c.PersonId;
		}
		/// <summary>
		/// Eager-loads title, address and institution so the grid and the ToString output can read
		/// them after the context is disposed.
		/// </summary>
		public IQueryable<Person> QueryAll(DbContext ctx)
		{
			var d = ctx.Set<Person>()
								.Include(o => o.Title)
								.Include(o => o.Address)
								.Include(o => o.Institution);
			return d;
		}
		/// <summary>
		/// Builds the same query as QueryAll, but as a static method that needs no instance.
		/// </summary>
		public static IQueryable<Person> QueryAll2(DbContext ctx)
		{
			var d = ctx.Set<Person>()
								.Include(o => o.Title)
								.Include(o => o.Address)
								.Include(o => o.Institution);
			return d;
		}
		[NotMapped]

		public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
		{
			get
			{
				// Both column sets are rebuilt on every read. The first-iteration style gets the
				// four-column set from ProduceStyle2, and the second-iteration style gets the
				// one-column set from ProduceStyle1.
				var r1 = ProduceStyle1();
				var r2 = ProduceStyle2();
				return new Dictionary<GraphicStyle, List<ColumnResource>>()
			{
			{GraphicStyle.FirstIteration, r2},	
			{GraphicStyle.SecondIteration, r1},
			};
			}
		}
		private static List<ColumnResource> ProduceStyle1()
		{
			ResourceDictionary r1 = new ResourceDictionary();
			r1.Source = new Uri("/VELRATOR;component/ModelModuleProject/CommonModel/DbData/Person/ViewResources/PersonDataGridDictionary.xaml", UriKind.RelativeOrAbsolute);
			ResourceDictionary r2 = new ResourceDictionary();
			r2.Source = new Uri("/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml", UriKind.RelativeOrAbsolute);
			var r3 = new List<ColumnResource>
			{
				new ColumnResource
				{
					// The `as` casts give null templates if a key is missing from the loaded
					// dictionary.
					HeaderTemplate=r1["PersonFFilter"] as DataTemplate,
					CellTemplate=r1["PersonFCell"] as DataTemplate,
				},
			};
			return r3;
		}
		private static List<ColumnResource> ProduceStyle2()
		{
			// Works through shared static ResourceHelper state. The file location and the
			// filter-to-cell key pairs must be set before DataGridResource is read, and every
			// caller of ResourceHelper overwrites them.
			ResourceHelper.DataGridResourceUri.ModelName = "SpeciesIdentification";
			ResourceHelper.DataGridResourceUri.SubModelName = "ViewResources";
			ResourceHelper.DataGridResourceUri.FileName = "PersonAddressInstitutionAddressDataGridDictionary2.xaml";
			// Clears the pairs left by an earlier call so that only these four filter/cell pairs
			// apply to this read.
			if (VELRATOR.ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping != null)
				VELRATOR.ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping.Clear();
			VELRATOR.ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping.Add("PersonFFilter", "PersonFCell");
			VELRATOR.ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping.Add("PersonAddressFFilter", "PersonAddressFCell");
			VELRATOR.ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping.Add("PersonInstitutionFFilter", "PersonInstitutionFCell");
			VELRATOR.ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping.Add("PersonInstitutionAddressFFilter", "PersonInstitutionAddressFCell");
			var r3 = ResourceHelper.DataGridResource;
			return r3;
		}
		[NotMapped]

		public List<MenuItem> MasterMenuResources
		{
			get
			{
				// Loads the menu dictionary again on each read and returns the new, edit and
				// group-delete items in that order.
				ResourceDictionary r1 = new ResourceDictionary();
				r1.Source = new Uri("/VELRATOR;component/ModelModuleProject/CommonModel/DbData/Person/ViewResources/Menu/Person.xaml", UriKind.RelativeOrAbsolute);
				List<MenuItem> l = new List<MenuItem>();
				l.AddRange(new List<MenuItem>()
						{
							r1["Master_New"] as MenuItem,
							r1["Master_Edit"] as MenuItem,
							r1["Master_DeleteGroup"] as MenuItem
						});
				return l;
			}
		}
		[NotMapped]
		public List<MenuItem> SlaveMenuResources
		{
			get
			{
				// Detail views get no menu items for people.
				List<MenuItem> l = new List<MenuItem>();
				return l;

			}
		}
		[NotMapped]
		public List<DialogInfo> DialogInfo
		{
			get
			{
				// Each text field binds two-way to this instance and writes on every keystroke
				// (PropertyChanged), so edits reach the entity before any command runs.
				List<DialogInfo> d = new List<DialogInfo>()
				{
					new DialogInfo()
					{
						
						Label="Imię",
						ControlType= ControlType.TextBox,
						Binding = new Binding("Name"){ UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source=this},
					},
					new DialogInfo()
					{
						
						Label ="Nazwisko",
						ControlType= ControlType.TextBox,
						Binding = new Binding("Surname") { UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source=this},
					},
					new DialogInfo()
					{
						Label ="NIP",
						ControlType= ControlType.TextBox,
						Binding = new Binding("NIP") { UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source=this},
					
					},
					new DialogInfo()
					{
						Label ="Nazwa izoo",
						ControlType= ControlType.TextBox,
						Binding = new Binding("IZOOName") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source=this},
						
					},

					new DialogInfo()
					{
						Label ="Tytuł",
						ControlType = ControlType.ComboBox,
						Binding = new Binding("Title"){ UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source = this},
						SourceBinding = new Binding("") { UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source = TitleDb },
					},

					new DialogInfo()
					{
						Label ="Adres",
						ControlType = ControlType.ComboBox,
						Binding = new Binding("Address"){ UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source = this},
						SourceBinding = new Binding("") { UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source = AddressDb },
					},

					new DialogInfo()
					{
						Label ="Instytucja",
						ControlType = ControlType.ComboBox,
						Binding =  new Binding("Institution"){ UpdateSourceTrigger= UpdateSourceTrigger.PropertyChanged, Source = this},
						SourceBinding = new Binding(""){UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = InstitutionDb},

					}
				};
				return d;
			}
		}
		/// <summary>
		/// An explicit interface implementation, so this version is only reached through
		/// IDialogBuilder2. It takes its captions from Label through the helper calls and lays the
		/// controls out vertically in one list.
		/// </summary>
		[NotMapped]
		List<ControlListInfo> IDialogBuilder2.DialogInfo
		{
			get
			{



				List<ControlListInfo> l2 = new List<ControlListInfo>()
				{
					new ControlListInfo()
					{
					ControlType = GroupControlType.SingleControlList,
					ControlList = new List<ControlInfo>()
					{
						CommonModelImp2.ControlInfoHelper.TextDialogInfo<Person>(Label,"Name",this),
						CommonModelImp2.ControlInfoHelper.TextDialogInfo<Person>(Label,"Surname",this),
						CommonModelImp2.ControlInfoHelper.TextDialogInfo<Person>(Label,"NIP",this),
						CommonModelImp2.ControlInfoHelper.TextDialogInfo<Person>(Label,"IZOOName",this),
						CommonModelImp2.ControlInfoHelper2.ComboBoxBinding<Person, Title>(Label,"Title",this,TitleDb,new Person() { },ControlType.FilteredComboBox),
	 					CommonModelImp2.ControlInfoHelper2.ComboBoxBinding<Person,Address>(Label,"Address",this,AddressDb,new Address(){},ControlType.ComboBoxWithDialogI1),	
						CommonModelImp2.ControlInfoHelper2.ComboBoxViewBinding<Person>(Label,"Institution",this,Expertise.InstitutionView2,new Institution(),ControlType.ComboBoxWithDialogI2,new Institution(){ControlId = "PersonInstitution"},"PersonInstitution"),
					},
					Orientation=Orientation.Vertical
				}
				};
				return l2;
			}
		}

		public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Person>>> Interactions
		{
			get
			{
				// Built once per instance from the container-backed builder in Master mode, then
				// cached.
				if (this.interactions == null)
				{
					var bld = new InteractionBuilderDialogMS<Person>(SIGlobal.Container);
					this.interactions = bld.Interactions(InteractionMode.Master);
				}
				return this.interactions;

			}
		}
		/*---------------Implementacja IGroupInteractions--------------*/
		private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Person>>>> groupInteractions = null;
		[NotMapped]
		public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Person>>>> GroupInteractions
		{
			get
			{
				// Cached per instance after the first build, just as Interactions is.
				if (this.groupInteractions == null)
				{
					GroupInteractionsBuilder<Person> bld = new GroupInteractionsBuilder<Person>(SIGlobal.Container);
					this.groupInteractions = bld.CreateDialogDictionary();
				}
				return this.groupInteractions;
			}
		}
		/*------------------ComandImplementation-----------------*/
		public System.Windows.Interactivity.TriggerAction<System.Windows.FrameworkElement> TriggerActionsFactory(int type)
		{
			// Types 0 and 1 both open the person input dialog, type 2 opens a confirmation, and
			// any other value gives null.
			switch (type)
			{
				case 0: return new PersonInputDialogAction();
				case 1: return new PersonInputDialogAction();
				case 2: return new ConfirmationDialogAction();
				default: return null;
			}
		}
		[NotMapped]
		public List<CommandInput> Commands
		{ get { return Commands2; } }

		// Insert
		private static bool CanInsert(Person obj)
		{
			return true;
		}
		/// <summary>
		/// Strips the navigation objects, inserts the person, reloads the shared lookups for Person
		/// and Expertise, and publishes RefreshParentDialog with the saved object so parent dialogs
		/// can update. It logs last. Any exception is shown in a message box and not rethrown, so
		/// awaiting the command always completes normally.
		/// </summary>
		private static async Task InsertAsync(Person obj)
		{
			try
			{
				IDbService dal = new DbService();
				using (var ctx = new SICtx())
				{
					// Must run before the insert so that only the key values, not the related
					// objects loaded elsewhere, go with the person into this context.
					Person.ResetDictNavi(obj);

					await dal.InsertAsync<Person>(obj, ctx);
					
					await Person.GetAllAsync();
					await Expertise.GetAllAsync();
					IEventAggregator eventAggregator = SIGlobal.Container.Resolve<IEventAggregator>();
					eventAggregator.GetEvent<RefreshParentDialog>().Publish(obj);

					Loging.LogDb<Person, RecordLog>(dal, ctx, obj, "I");
					Loging.Log(SIGlobal.Logger, "Person I", obj);



				}
			}
			catch (Exception ex)
			{


				MessageBox.Show(ex.ToString());
			}
		}
		/// <summary>
		/// Moves each chosen related object into its foreign-key id and clears the reference. For
		/// example, an Institution with Id 7 becomes InstitutionId 7 with Institution set to null.
		/// A null navigation leaves its id as it was. This changes the caller's object in place.
		/// </summary>
		private static void ResetDictNavi(Person obj)
		{
			if (obj.Institution != null)
			{
				obj.InstitutionId = obj.Institution.Id;
				obj.Institution = null;
			}
			if (obj.Title != null)
			{
				obj.TitleId = obj.Title.Id;
				obj.Title = null;
			}
			if (obj.Address != null)
			{
				obj.AddressId = obj.Address.Id;
				obj.Address = null;
			}
		}

		//update
		private static bool CanUpdate(object obj)
		{
			return true;
		}
		/// <summary>
		/// The parameter comes in untyped from the command. A parameter that is not a Person throws
		/// on the cast, and that error ends in the message box.
		/// </summary>
		public static async Task UpdateAsync(object param)
		{
			try
			{
				Person obj= (Person)param;

				IDbService dal = new DbService();
				using (var ctx = new SICtx())
				{
					// Same key-only preparation as the insert, done before the update is attached
					// to the new context.
					Person.ResetDictNavi(obj);

					await dal.UpdateAsync<Person>(obj, ctx);
					// The database log is written with the same context as the update. The UI
					// refresh runs only after that context is disposed.
					await Loging.LogDbAsync<Person, RecordLog>(dal, ctx, obj, "U");


				}

				Loging.Log(SIGlobal.Logger, "Person U", obj);
				// Index 2 matches updateInfo's position in Commands2.
				await CommonModelImp.RefreshUIAfterCmdAsync(Commands2, 2);

				
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());

			}
		}
		//delete
		private static bool CanDelete(object param)
		{
			return true;
		}
		/// <summary>
		/// Deletes, then refreshes the UI with index 3, deleteInfo's position in Commands2. The
		/// refresh is skipped when deletion throws.
		/// </summary>
		public static async Task DeleteAsync(object param)
		{
			try
			{
				Person obj = (Person)param;
				var dal = new DbService();
				await DeleteAsync(obj, dal);
				await CommonModelImp.RefreshUIAfterCmdAsync(Commands2, 3);
			}
			catch (Exception ex)
			{
				// A DbUpdateException shows the green "cannot delete" popup saying the object is
				// linked to another. Every other error shows the red popup with the aggregated
				// exception text.
				if (ex is System.Data.Entity.Infrastructure.DbUpdateException)
				{
					ShowCustomPopupGreen o = SIGlobal.Container.Resolve<IEventAggregator>().GetEvent<ShowCustomPopupGreen>();
					Confirmation b = new Confirmation();
					b.Title = "Nie można usunąć";
					b.Content = "Obiekt powiązany z innym";
					o.Publish(b);
					return;
				}

				ShowCustomPopupRed n = SIGlobal.Container.Resolve<IEventAggregator>().GetEvent<ShowCustomPopupRed>();
				Confirmation a = new Confirmation();
				a.Title = "Nie można usunąć";
				a.Content = Tool.AggregateExceptionToStringReverse(ex);
				n.Publish(a);
			}
		}
		//delete
		private static async Task DeleteAsync(Person obj, IDbService dal)
		{
			try
			{
				using (var ctx = new SICtx())
				{
					// Reloads the person by id in this context so the entity that is deleted
					// belongs to ctx rather than to the caller's context. If no row matches,
					// nothing is deleted or logged and no error is raised.
					Person p = ctx.Person.FirstOrDefault(o => o.PersonId == obj.PersonId);
					if (p != null)
					{
						await dal.DeleteAsync<Person>(p, ctx);
						await Loging.LogDbAsync<Person, RecordLog>(dal, ctx, p, "D");

						Loging.Log(SIGlobal.Logger, "Person D", p);
					}
					

				}
			}
			catch (Exception) { throw; }
		}

		public override string ToString()
		{
			try
			{
				// Returns the one-line form without ids, such as "A B" for a person with no title,
				// name "A" and surname "B".
				return this.PersonToOneLine(false, false);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return null;
			}
		}
		public override bool Equals(object obj)
		{
			var z = obj as Person;
			if (z == null)
				return false;
			// Identity depends only on PersonId, so two unsaved people that both have id 0 compare
			// equal.
			return PersonId.Equals(z.PersonId);
		}
		public override int GetHashCode()
		{
			// Hashes the id's string form, which stays consistent with Equals because both use
			// PersonId alone.
			return PersonId.ToString().GetHashCode();
		}
		[NotMapped]
		public string Text
		{ get { return this.PersonToOneLine(false, false); } }
		public string LogText
		{
			get
			{
				try
				{
					// The log form includes this person's id and the ids of the title, address and
					// institution.
					return this.PersonToText(withId: true, relationsWithId: true);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
					return null;
				}
			}
		}
		/// <summary>
		/// Each part is written with a trailing space and the result is trimmed, so a null title
		/// leaves no leading gap. With a title, its ToString output comes first. The
		/// relationsWithId argument is not read here.
		/// </summary>
		private string PersonToOneLine(bool withId = false, bool relationsWithId = false)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				if (withId)
					AppendInt(Person.Label, "Id", sb, this.PersonId);
				sb.AppendFormat("{0} ", this.Title);
				sb.AppendFormat("{0} ", this.Name);
				sb.AppendFormat("{0}", this.Surname);
				return sb.ToString().Trim();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Wraps the fields in "Osoba : [ ... ]", taking captions from Label through the base
		/// class's Append helpers. The relations are written by id and object according to
		/// relationsWithId.
		/// </summary>
		private string PersonToText(bool withId = true, bool relationsWithId = true)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Osoba : [ ");
			if (withId)
				AppendInt(Person.Label, "Id", sb, this.PersonId);
			AppendString(Person.Label, "Name", sb, this.Name);
			AppendString(Person.Label, "Surname", sb, this.Surname);
			AppendString(Person.Label, "NIP", sb, this.NIP);
			AppendString(Person.Label, "IZOOName", sb, this.IZOOName);
			AppendRelation<Title>(Person.Label, "Title", sb, this.TitleId, this.Title, relationsWithId);
			AppendRelation<Address>(Person.Label, "Address", sb, this.AddressId, this.Address, relationsWithId);
			AppendRelation<Institution>(Person.Label, "Institution", sb, this.InstitutionId, this.Institution, relationsWithId);
			sb.AppendFormat(" ]");
			return sb.ToString().Trim();
		}

		/// <summary>
		/// Replaces the title list but updates the address and institution collections in place
		/// through ModelTool.UpdateCollection, so bindings that already hold AddressDb or
		/// InstitutionDb keep the same instance. All three loads share one context. The returned
		/// "done" string only marks completion.
		/// </summary>
		public static async Task<string> GetAllAsync()
		{
			IDbService dal = new DbService();
			using (SICtx ctx = new SICtx())
			{
				titleDb = await ModelTool.LoadItemsAsync<Title>(dal, ctx);
				ModelTool.UpdateCollection<Address>(addressDb, await ModelTool.LoadItemsAsync<Address>(dal, ctx));
				ModelTool.UpdateCollection<Institution>(institutionDb, await ModelTool.LoadItemsAsync<Institution>(dal, ctx));
			}
			return "done";
		}
		/// <summary>
		/// The synchronous version of GetAllAsync, with the same replacement and in-place update
		/// rules.
		/// </summary>
		public static void GetAll()
		{
			var dal = new DbService();
			using (SICtx ctx = new SICtx())
			{
				titleDb = ModelTool.LoadItems<Title>(dal, ctx);
				ModelTool.UpdateCollection<Address>(addressDb, ModelTool.LoadItems<Address>(dal, ctx));
				ModelTool.UpdateCollection<Institution>(institutionDb, ModelTool.LoadItems<Institution>(dal, ctx));
			}
		}
		public static async Task<string> AddAllAsync()
		{
			return null;
		}

		/// <summary>
		/// Returns null until one of the GetAll methods has run.
		/// </summary>
		[NotMapped]
		public static List<Title> TitleDb
		{ get { return titleDb; } }
		[NotMapped]
		public static ObservableCollection<Address> AddressDb
		{ get { return addressDb; } }
		[NotMapped]
		public static ObservableCollection<Institution> InstitutionDb
		{ get { return institutionDb; } }
	}
}
