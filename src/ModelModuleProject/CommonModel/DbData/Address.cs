/*
 * Holds one postal address as an Entity Framework entity and also serves as the WPF layer's source
 * of dialog descriptions, grid columns, menu items and CRUD commands for addresses. The static
 * constructor creates the shared commands. Each insert or update first turns loaded navigation
 * objects into plain foreign-key ids, saves in a fresh SICtx, logs the change and refreshes the
 * UI. Delete either clears dependent links first or lets the database refuse. The combo boxes in
 * the dialogs read static Country, Province and Locality lists that stay null until GetAllAsync
 * has run. Equality and hashing use the one-line text form instead of the Id.
 */
using log4net;
using log4net.Repository.Hierarchy;
using Unity;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Controls;
using VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ToolModuleProject;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Resources;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
  /// <summary>
  /// Entity for one address; its Correspondence link points to another Address row, and the
  /// ITypeParent members expose that link as the parent.
  /// </summary>
  public class Address : CommonModelImp, IDialogBuilder, ITypeDbId, ITypeParent<Address, Address>, ITypeCommands, IViewResourceMS,
IDbQueryForMaster2<Address, AddressFilter>, IDbQuery<Address>, IInteractions<Address>, ITriggerFactory, IDialogBuilder2, ILogText, IGroupInteractions<List<Address>>
  {
    #region 1 Labels
    /// <summary>
    /// Shared by all instances and built on first read. Keys are property names and values are the
    /// Polish captions shown to users.
    /// </summary>
    private static Dictionary<string, string> label;
    [NotMapped]
    public static Dictionary<string, string> Label
    {
      get
      {
        if (label == null)
        {
          // The keys match the property-name strings passed alongside Label in
          // IDialogBuilder2.DialogInfo and in AddressToText, so renaming a property means renaming
          // its key here as well.
          label = new Dictionary<string, string>() 
          { 
            {"Id", "Id Adresu" },
            {"Street", "Ulica" },
            {"BuildingNr", "Numer Budynku" },
            {"FlatNr", "Numer Lokalu" },
            {"PostalCode", "Kod Pocztowy" },
            {"Email", "EMail" },
            {"PhoneNr", "Numer telefonu" },
            {"FaxNr", "Fax" },
            {"WWW", "Strona WWW" },
            {"CountryId", "Id Kraju" },
            {"Country", "Kraj" },
            {"ProvinceId", "Id województwa" },
            {"Province", "Wojewódźtwo" },
            {"LocalityId", "Id Miejscowości" },
            {"Locality", "Miejscowośc" },
            {"CorrespondenceId", "Id Adresu Korespondencyjnego" },
            {"Correspondence", "Adres Korespondencyjny" },
          };
        }
        return label;
      }
    }
    #endregion
    /// <summary>
    /// Builds a new list on every read. Each text field binds to this instance with
    /// PropertyChanged, so edits reach the object as they are typed. The three combo entries take
    /// their items from the static lookup lists as they stand at the moment of the read, and those
    /// lists are null before GetAllAsync.
    /// </summary>
    [NotMapped]
    public List<DialogInfo> DialogInfo
    {
      get
      {
        return new List<DialogInfo>() 
        { 
          new DialogInfo() 
          { 
            Label = "Ulica",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("Street") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Numer budynku",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("BuildingNr") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Numer lokalu",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("FlatNr") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Kod pocztowy",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("PostalCode") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Email",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("Email") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Numer Tel.",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("PhoneNr") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Numer Fax",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("FaxNr") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Strona www",
            ControlType = ControlType.TextBox, 
            Binding = new Binding("WWW") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Kraj",
            ControlType = ControlType.ComboBox, 
            Binding = new Binding("Country") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            },
            SourceBinding = new Binding("")
            {
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = CountryDb
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Prowincja",
            ControlType = ControlType.ComboBox, 
            Binding = new Binding("Province") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            },
            SourceBinding = new Binding("")
            {
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = ProvinceDb
            }
          } ,
          new DialogInfo() 
          { 
            Label = "Miejscowość",
            ControlType = ControlType.ComboBox, 
            Binding = new Binding("Locality") 
            { 
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this  
            },
            SourceBinding = new Binding("")
            {
              UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = LocalityDb
            }
          } ,
        };
      }
    }
    /// <summary>
    /// Explicit IDialogBuilder2 version of the dialog. It adds a Correspondence combo whose items
    /// come from Person.AddressDb and whose caption comes from Person.Label, not Address.Label.
    /// </summary>
    List<ControlListInfo> IDialogBuilder2.DialogInfo => new List<ControlListInfo>()
    {
      new ControlListInfo()
      {
        // All twelve controls sit in one vertical single-control list, in the order they are
        // listed.
        ControlType = GroupControlType.SingleControlList,
        ControlList = new List<ControlInfo>()
        {
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "Street", this),
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "BuildingNr", this),
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "FlatNr", this),
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "PostalCode", this),
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "Email", this),
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "PhoneNr", this),
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "FaxNr", this),
          CommonModelImp2.ControlInfoHelper2.TextBinding<Address>(ControlType.TextBox, Address.Label, "WWW", this),
          CommonModelImp2.ControlInfoHelper2.ComboBoxBinding<Address,Country>(Address.Label, "Country", this, CountryDb, new Address(), ControlType.FilteredComboBox), 
          CommonModelImp2.ControlInfoHelper2.ComboBoxBinding<Address,Province>(Address.Label, "Province", this, ProvinceDb, new Address(), ControlType.FilteredComboBox), 
          CommonModelImp2.ControlInfoHelper2.ComboBoxBinding<Address,Locality>(Address.Label, "Locality", this, LocalityDb, new Address(), ControlType.FilteredComboBox), 
          CommonModelImp2.ControlInfoHelper2.ComboBoxBinding<Address,Address>(Person.Label, "Correspondence", this, Person.AddressDb, new Address(), ControlType.ComboBoxWithDialogI1), 
        },
        Orientation = Orientation.Vertical,
      }
    };
    #region 2 Commands
    /// <summary>
    /// The commands are static, so every Address instance shares them; the static constructor
    /// assigns them once.
    /// </summary>
    [NotMapped]
    public static AwaitableDelegateCommand<Address> InsertCommand;
    [NotMapped]
    public static AwaitableDelegateCommand<Address> UpdateCommand;
    [NotMapped]
    public static AwaitableDelegateCommand<Address> DeleteDespiteRelCommand;
    [NotMapped]
    public static AwaitableDelegateCommand<Address> DeleteNonRelCommand;


    /// <summary>
    /// Pairs each command with its async executor and its predicate, then fills Commands2 in
    /// display order: the shared refresh entry, save, update, delete.
    /// </summary>
    static Address() 
    {
      InsertCommand = new AwaitableDelegateCommand<Address>(InsertAsync, CanInsert);
      UpdateCommand = new AwaitableDelegateCommand<Address>(UpdateAsync, CanUpdate);
      DeleteDespiteRelCommand = new AwaitableDelegateCommand<Address>(DeleteDespiteRelAsync, CanDeleteDespiteRel);
      DeleteNonRelCommand = new AwaitableDelegateCommand<Address>(DeleteNonRelAsync, CanDeleteNonRel);

      Commands2 = new List<CommandInput>();
      #region 1
      CommandInput inputInsert = new CommandInput()
      {
        Label = CommandsEnum.Save,
        Command = InsertCommand,
        RefreshObj = new List<IRefreshUI>(),
      };
      CommandInput inputUpdate = new CommandInput()
      {
        Label = CommandsEnum.Update,
        Command = UpdateCommand,
        RefreshObj = new List<IRefreshUI>(),
      };
      // The Delete menu entry runs the non-relational delete, which leaves related rows alone and
      // reports a database refusal to the user.
      CommandInput inputDelete = new CommandInput()
      {
        Label = CommandsEnum.Delete,
        Command = DeleteNonRelCommand,
        RefreshObj = new List<IRefreshUI>(),
      };
      #endregion
      #region 2
      // The refresh entry comes from CommonModelImp and is the same object for every type that
      // adds it.
      Commands2.Add(CommonModelImp.refreshInfo);
      Commands2.Add(inputInsert);
      Commands2.Add(inputUpdate);
      Commands2.Add(inputDelete);
      #endregion
    }

    [NotMapped]
    public static List<CommandInput> Commands2;
    /// <summary>
    /// Moves each loaded navigation object into its id and then nulls it, so a save in a fresh
    /// context relies only on id columns and does not attach objects loaded elsewhere. Example:
    /// Country with Id 5 becomes CountryId = 5, Country = null. The caller's object is changed in
    /// place. A navigation that is already null leaves its existing id untouched.
    /// </summary>
    private static void ResetDictNavi(Address obj) 
    {
      if (obj.Country != null)
      {
        obj.CountryId = obj.Country.Id;
        obj.Country = null;
      }
      if (obj.Province != null)
      {
        obj.ProvinceId = obj.Province.Id;
        obj.Province = null;
      }
      if (obj.Locality != null)
      {
        obj.LocalityId = obj.Locality.Id;
        obj.Locality = null;
      }
      if (obj.Correspondence != null)
      {
        obj.CorrespondenceId = obj.Correspondence.Id;
        obj.Correspondence = null;
      }
    }
    private static bool CanInsert(Address obj)
    {
      return true;
    }

    /// <summary>
    /// Insert path: strip the navigations, insert, reload the Person and Expertise static data,
    /// write a database log row and a log4net entry, then refresh the UI for the Save command.
    /// </summary>
    private static async Task InsertAsync(Address obj)
    {
      try
      {
        IDbService dbService = new DbService();
        // Every command opens its own context and disposes it when done, so no tracked state
        // carries over between commands.
        using (SICtx ctx = new SICtx())
        {
          Address.ResetDictNavi(obj);
          await dbService.InsertAsync(obj, ctx);
          #region Every Command
          // Only the insert reloads these other types' cached data, and it does so before logging.
          await Person.GetAllAsync();
          await VELRATOR.ModelModuleProject.SpeciesIdentification.Expertise.GetAllAsync();

          // The action code is "I" here, "U" for update and "D" for both deletes.
          Loging.LogDb<Address, RecordLog>(dbService, ctx, obj, "I");
          Loging.Log(SIGlobal.Logger, "Address I", obj);
          await RefreshUIAfterCmdAsync(Commands2, (int)CommandsEnum.Save);
          #endregion
        }
      }
      catch (Exception exc)
      {
        // Any failure is shown as a message box and the command's task still completes normally,
        // so callers never observe the exception.
        MessageBox.Show(exc.ToString());
      }
    }
    private static bool CanUpdate(Address obj)
    {
      return true;
    }
    /// <summary>
    /// Same steps as insert minus the reload of other types; ResetDictNavi must run before the
    /// update for the same reason.
    /// </summary>
    private static async Task UpdateAsync(Address obj)
    {
      try
      {
        IDbService dbService = new DbService();
        using (SICtx ctx = new SICtx())
        {
          Address.ResetDictNavi(obj);
          await dbService.UpdateAsync(obj, ctx);
          Loging.LogDb<Address, RecordLog>(dbService, ctx, obj, "U");
          Loging.Log(SIGlobal.Logger, "Address U", obj);
          await RefreshUIAfterCmdAsync(Commands2, (int)CommandsEnum.Update);
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }
    private static bool CanDeleteDespiteRel(Address obj)
    {
      return true;
    }
    /// <summary>
    /// Detaches dependents before deleting. Every Institution that references this address gets its
    /// AddressId cleared and is saved. Then this row's own Correspondence link is cleared and
    /// saved, and finally the row is deleted, all in one context.
    /// </summary>
    private static async Task DeleteDespiteRelAsync(Address obj)
    {
      try
      {
        IDbService dbService = new DbService();
        using (SICtx ctx = new SICtx())
        {
          List<Institution> linst = await ctx.Set<Institution>().Include(m => m.Address).Where(m => m.AddressId == obj.Id).ToListAsync();
          foreach (Institution inst in linst)
          {
            inst.Address = null;
            inst.AddressId = null;
            await dbService.UpdateAsync(inst, ctx);
          }
          // Reloads the row by Id. If no row matches, cors is null and the next line throws, which
          // the catch shows as a message box.
          Address cors = ctx.Set<Address>().Include(a => a.Correspondence).FirstOrDefault(o => o.Id == obj.Id);
          // Only this row's own outgoing link is cleared; rows that use this address as their
          // correspondence address are not changed by this method.
          cors.Correspondence = null;
          cors.CorrespondenceId = null;
          await dbService.UpdateAsync(cors, ctx);
          await dbService.DeleteAsync(cors, ctx);
          Loging.LogDb<Address, RecordLog>(dbService, ctx, cors, "D");
          Loging.Log(SIGlobal.Logger, "Address D", obj);
          await RefreshUIAfterCmdAsync(Commands2, (int)CommandsEnum.Delete);
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }
    private static bool CanDeleteNonRel(Address obj)
    {
      return true;
    }
    /// <summary>
    /// Deletes without touching related rows, so the database decides whether the delete is
    /// allowed.
    /// </summary>
    private static async Task DeleteNonRelAsync(Address obj)
    {
      try
      {
        IDbService dbService = new DbService();
        using (SICtx ctx = new SICtx())
        {
          // Loads the stored row by Id instead of deleting the passed object, which may carry
          // navigations from another context.
          Address dbAdr = ctx.Set<Address>().Include(a => a.Correspondence).Where(o => o.Id == obj.Id).FirstOrDefault();
          await dbService.DeleteAsync(dbAdr, ctx);
          Loging.LogDb<Address, RecordLog>(dbService, ctx, dbAdr, "D");
          Loging.Log(SIGlobal.Logger, "Address D", obj);
          await RefreshUIAfterCmdAsync(Commands2, (int)CommandsEnum.Delete);
        }
      }
      catch (Exception exc)
      {
        // A DbUpdateException is read as "still referenced" and gets a short green popup. Any
        // other error gets a red popup with the exception chain as text.
        if (exc is System.Data.Entity.Infrastructure.DbUpdateException)
        {
          // Popups are raised by publishing a Prism event resolved through the application
          // container; the subscriber shows the dialog.
          ShowCustomPopupGreen popUpErr = SIGlobal.Container.Resolve<IEventAggregator>().GetEvent<ShowCustomPopupGreen>();
          var confExc = new Confirmation { Title = "Nie można usunąć", Content = "Obiekt powiązany z innym" };
          popUpErr.Publish(confExc);
        }
        else
        {
          ShowCustomPopupRed popUpErr = SIGlobal.Container.Resolve<IEventAggregator>().GetEvent<ShowCustomPopupRed>();
          var confExc = new Confirmation { Title = "Nie można usunąć", Content = Tool.AggregateExceptionToStringReverse(exc) };
          popUpErr.Publish(confExc);
        }
      }
    }
    #endregion
    #region 3 Fields
    #endregion
    #region 4 Properties

    /// <summary>
    /// Shared by every instance: Filter and Refresh use this single static filter, while
    /// RegisterNewFilter only appends separate filters to the list.
    /// </summary>
    public static AddressFilter filter = new AddressFilter();
    public static List<AddressFilter> filters = new List<AddressFilter>();

    public int Id { get; set; }
    public string Street { get; set; }
    /// <summary>
    /// BuildingNr and FlatNr are non-nullable ints, so an unfilled value is 0 and appears as "0" in
    /// text and in search strings.
    /// </summary>
    public int BuildingNr { get; set; }
    public int FlatNr { get; set; }
    public string PostalCode { get; set; }
    public string Email { get; set; }
    public string PhoneNr { get; set; }
    public string FaxNr { get; set; }
    public string WWW { get; set; }
    public int? CountryId { get; set; }
    [ForeignKey("CountryId")]
    public virtual Country Country { get; set; }
    public int? ProvinceId { get; set; }
    [ForeignKey("ProvinceId")]
    public virtual Province Province { get; set; }
    public int? LocalityId { get; set; }
    [ForeignKey("LocalityId")]
    public virtual Locality Locality { get; set; }
    /// <summary>
    /// Self-reference to another Address; nullable, so an address may have no correspondence
    /// address.
    /// </summary>
    public int? CorrespondenceId { get; set; }
    [ForeignKey("CorrespondenceId")]
    public virtual Address Correspondence { get; set; }


    #region Dialogs
    /// <summary>
    /// Alias for Id used through ITypeDbId; writing DbId writes Id.
    /// </summary>
    [NotMapped]
    public int DbId
    {
      get { return Id; }
      set
      {
        Id = value;
      }
    }

    /// <summary>
    /// Runs a database query on every read and returns all addresses, including this one, without
    /// the Include calls used by QueryAll.
    /// </summary>
    [NotMapped]
    public List<Address> PotentialParents
    {
      get
      {
        using (SICtx ctx = new SICtx())
        {
          IQueryable<Address> res2 = ctx.Set<Address>();
          List<Address> pr = res2.Select<Address, Address>(a => a).ToList();
          return pr;
        }
      }
    }
    /// <summary>
    /// Parent and ParentDbId are aliases for Correspondence and CorrespondenceId, so the generic
    /// parent UI edits the correspondence link.
    /// </summary>
    [NotMapped]
    public Address Parent
    { get => Correspondence; set => this.Correspondence = value; }
    [NotMapped]
    public int? ParentDbId
    { get => CorrespondenceId; set => this.CorrespondenceId = value; }
    [NotMapped]
    public string ParentLabel => "Adres korespondencyjny";

    #endregion
    #endregion
    #region 5 Mine Methods
    [NotMapped]
    public List<CommandInput> Commands { get { return Commands2; } }

    #region IFilter Members D
    /// <summary>
    /// Delegates to the static shared filter, not to any filter created by RegisterNewFilter.
    /// </summary>
    public bool Filter(object obj)
    {
      return filter.Filter(obj);
    }
    [NotMapped]
    public Action Refresh
    {
      get
      {
        return filter.Refresh;
      }
      set
      {
        filter.Refresh = value;
      }
    }
    /// <summary>
    /// Each call creates and keeps a new independent filter in the static list and returns it to
    /// the caller.
    /// </summary>
    public IFilter RegisterNewFilter()
    {
      AddressFilter fAdr = new AddressFilter();
      filters.Add(fAdr);
      return fAdr;
    }
    #endregion

    #region ViewResources I
    /// <summary>
    /// Both graphic styles get the same column list object.
    /// </summary>
    [NotMapped]
    public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
    {
      get
      {
        List<ColumnResource> colr1 = ProduceStyle1();
        Dictionary<GraphicStyle, List<ColumnResource>> result = new Dictionary<GraphicStyle, List<ColumnResource>>()
        {
          {GraphicStyle.FirstIteration,colr1 },
          {GraphicStyle.SecondIteration,colr1}
        };
        return result;
      }
    }
    /// <summary>
    /// Loads resource dictionaries from pack URIs inside the application assembly. The single
    /// column takes its header and cell templates from the Address dictionary, and a missing key or
    /// wrong resource type makes the cast throw.
    /// </summary>
    private static List<ColumnResource> ProduceStyle1()
    {
      ResourceDictionary urlResources = new ResourceDictionary();
      urlResources.Source = new Uri(
     "/VELRATOR;component/ModelModuleProject/CommonModel/DbData/Address/ViewResources/AddressDataGridDictionary.xaml",
     UriKind.RelativeOrAbsolute);
      ResourceDictionary urlStandard = new ResourceDictionary();
      urlStandard.Source = new Uri(
       "/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml",
       UriKind.RelativeOrAbsolute);

      List<ColumnResource> result = new List<ColumnResource>()
      {
        new ColumnResource()
        {
          HeaderTemplate = (DataTemplate)urlResources["AddressFFilter"],
          CellTemplate = (DataTemplate)urlResources["AddressFCell"],
        }
      };
      return result;
    }
    #endregion
    #region ViewResources II
    /// <summary>
    /// Loads the menu dictionary on every read and returns the New, Edit and DeleteGroup items in
    /// that fixed order.
    /// </summary>
    [NotMapped]
    public List<MenuItem> MasterMenuResources
    {
      get
      {
        ResourceDictionary uriSource = new ResourceDictionary();
        uriSource.Source = new Uri(
       "/VELRATOR;component/ModelModuleProject/CommonModel/DbData/Address/ViewResources/Menu/Address.xaml",
       UriKind.RelativeOrAbsolute);

        List<MenuItem> result = new List<MenuItem>();
        result.AddRange(new List<MenuItem>()
        {
          (MenuItem)uriSource["Master_New"],
          (MenuItem)uriSource["Master_Edit"],
          (MenuItem)uriSource["Master_DeleteGroup"],
        });
        return result;
      }
    }



    /// <summary>
    /// Slave menus are always empty for addresses.
    /// </summary>
    [NotMapped]
    public List<MenuItem> SlaveMenuResources
    {
      get
      {

        List<MenuItem> result = new List<MenuItem>();
        return result;
      }
    }

    #endregion

    #region IDbQuery Members B
    
    /// <summary>
    /// Returns every address with its four navigations loaded, without paging.
    /// </summary>
    public async Task<List<Address>> QueryForMaster()
    {
      using (SICtx ctx = new SICtx())
      {
        List<Address> res = new List<Address>();
        res = await this.QueryAll(ctx).ToListAsync();
        return res;
      }
    }
    #region Sliding Window
    /// <summary>
    /// The try/finally disposes the context the same way a using block would. Sorting by Id keeps
    /// the pages stable: start 20, count 10 returns the 21st to 30th addresses by Id.
    /// </summary>
    public async Task<List<Address>> QueryForMaster(int start, int count)
    {
      var ctx = new SICtx();
      try
      {
        List<Address> qr = new List<Address>();
        qr = await this.QueryAll(ctx).OrderBy(c => c.Id).Skip(start).Take(count).ToListAsync();
        return qr;
      }
      finally
      {
        ctx.Dispose();
      }
    }
    #endregion
    /// <summary>
    /// The row count is computed by a shared helper over FilterQuery, so it sees the same filtering
    /// as the paged query.
    /// </summary>
    public async Task<int> QueryForMasterCount(AddressFilter filter)
    {
      using (SICtx ctx = new SICtx())
      {
        return await CommonFunctions.QFMCRev4(filter, this.FilterQuery, ctx);
      }
    }

    #region Sliding Window and Select Count
    /// <summary>
    /// Paged and filtered query through the shared helper, passing FilterQuery for filtering,
    /// FilterList for post-processing and Id as the sort key.
    /// </summary>
    public async Task<List<Address>> FilterQueryForMaster(AddressFilter filter, int start, int pageSize)
    {
      using (SICtx ctx = new SICtx())
      {
        return await CommonFunctions.FQFMRev3(start, pageSize, filter, this.FilterQuery, FilterList, OrderByArg(), ctx);
      }
    }
    /// <summary>
    /// Searches a text built as "Street BuildingNr/FlatNr LocalityName". Example: Polna, 12, 3,
    /// Gdańsk gives "Polna 12/3 Gdańsk", and the filter "12/3" matches it. An empty or whitespace
    /// filter returns the unfiltered query.
    /// </summary>
    private IQueryable<Address> FilterQuery(AddressFilter filter, DbContext ctx)
    {
      IQueryable<Address> query;
      query = this.QueryAll(ctx);

      string aId = filter.AddressF;
      if (!String.IsNullOrWhiteSpace(aId))
      {
        query = query.Where(a => (a.Street + " " + a.BuildingNr + "/" + a.FlatNr + " " + a.Locality.Name).Contains(aId));
      }
      return query;
    }
    /// <summary>
    /// Identity post-filter: the page comes back unchanged.
    /// </summary>
    private static List<Address> FilterList(List<Address> results)
    {
      return results;
    }
    private static System.Linq.Expressions.Expression<Func<Address, int>> OrderByArg()
    {
      return c => c.Id;
    }
    #endregion


    /// <summary>
    /// Base query for every read in this class: all addresses with Country, Province, Locality and
    /// Correspondence included.
    /// </summary>
    public IQueryable<Address> QueryAll(DbContext ctx)
    {
      IQueryable<Address> result = ctx.Set<Address>().Include(o => o.Country)
        .Include(o => o.Province).Include(o => o.Locality).Include(o => o.Correspondence);
      return result;
    }
    #endregion

    #region IInteractions Members C
    /// <summary>
    /// Built on first read per instance through InteractionBuilder3 in Master mode, then cached in
    /// the field below.
    /// </summary>
    public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Address>>> Interactions 
    { 
      get 
      {
        if (interactions == null)
        {
          var tmpBuilder = new InteractionBuilder3<Address>(SIGlobal.Container);
          interactions = tmpBuilder.Interactions(InteractionMode.Master);
        }
        return interactions;
      }
    }
    Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Address>>> interactions = null;

    #region Group
    /// <summary>
    /// Per-instance cache for group interactions, built once by GroupInteractionsBuilder on first
    /// read.
    /// </summary>
    [NotMapped]
    public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Address>>>> GroupInteractions
    {
      get
      {
        if (groupInteractions == null)
        {
          var tmpBuilder = new GroupInteractionsBuilder<Address>(SIGlobal.Container);
          groupInteractions = tmpBuilder.CreateDialogDictionary();
        }
        return groupInteractions;
      }
    }
    Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Address>>>> groupInteractions = null;
    #endregion
    /// <summary>
    /// Maps the trigger type to an action: 0 and 1 both open the address input dialog, 2 opens a
    /// confirmation, and any other value returns null.
    /// </summary>
    public TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
    {
      switch (type)
      {
        case 0:
          return new AddressInputDialogAction();
        case 1:
          return new AddressInputDialogAction();
        case 2:
          return new ConfirmationDialogAction();
        default:
          return null;
      }
    }
    #endregion
    #region IMSBrowsable
    #endregion
    /// <summary>
    /// Static lookup caches shared by all instances and by the dialog descriptions; they are null
    /// until GetAllAsync fills them.
    /// </summary>
    private static List<Country> countryDb;
    private static List<Province> provinceDb;
    private static List<Locality> localityDb;
    #region AllAsync
    /// <summary>
    /// Loads the three lookup lists one after another in a single context and replaces the static
    /// fields with new lists. Dialog descriptions built earlier keep the old list objects. It
    /// returns "done" on success.
    /// </summary>
    static public async Task<string> GetAllAsync()
    {
      IDbService dbService = new DbService();
      using (SICtx ctx = new SICtx())
      {
        countryDb = await ModelTool.LoadItemsAsync<Country>(dbService, ctx);
        localityDb = await ModelTool.LoadItemsAsync<Locality>(dbService, ctx);
        provinceDb = await ModelTool.LoadItemsAsync<Province>(dbService, ctx);
        return "done";
      }
    }
    /// <summary>
    /// Does nothing and returns a completed task with a null result.
    /// </summary>
    static public Task<string> AddAllAsync()
    {
      return Task.FromResult<string>(null);
    }
    #endregion
    #region Dictionary
    [NotMapped]
    static public List<Country> CountryDb
    {
      get { return countryDb; }
    }
    [NotMapped]
    static public List<Province> ProvinceDb
    {
      get { return provinceDb; }
    }
    [NotMapped]
    static public List<Locality> LocalityDb
    {
      get { return localityDb; }
    }
    #endregion

    #region ILogText

    /// <summary>
    /// Text form used for logging; on failure it shows the error in a message box and returns null.
    /// </summary>
    public string LogText
    {
      get
      {
        try
        {
          return AddressToText();
        }
        catch (Exception exc)
        {
          MessageBox.Show(exc.ToString());
          return null;
        }
      }
    }

    /// <summary>
    /// Example: Id 7, Polna, 12, 3, Gdańsk gives "Id 7, Polna 12/3 Gdańsk". With a null Locality
    /// the trailing space is trimmed away, leaving "Polna 12/3".
    /// </summary>
    private string AddressToOneLine(bool withId = true, bool relationsWithId = true)
    {
      StringBuilder sb = new StringBuilder();
      if (withId) sb.AppendFormat("Id {0}, ", this.Id);
      sb.AppendFormat("{0} ", this.Street);
      sb.AppendFormat("{0}/", this.BuildingNr);
      sb.AppendFormat("{0} ", this.FlatNr);
      sb.AppendFormat("{0}", this.Locality != null ? this.Locality.Name : "");
      return sb.ToString().Trim();
    }

    /// <summary>
    /// Wraps captioned fields in "Adres : [ ... ]"; each field's caption is taken from Label by the
    /// property-name key.
    /// </summary>
    private string AddressToText(bool withId = true, bool relationsWithId = true)
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("Adres : [ ");

      if (withId) AppendInt(Label, "Id", sb, this.Id);
      AppendString(Label, "Street", sb, this.Street);
      AppendInt(Label, "BuildingNr", sb, this.BuildingNr);
      AppendInt(Label, "FlatNr", sb, this.FlatNr);
      AppendString(Label, "PostalCode", sb, this.PostalCode);
      AppendString(Label, "Email", sb, this.Email);
      AppendString(Label, "PhoneNr", sb, this.PhoneNr);
      AppendString(Label, "FaxNr", sb, this.FaxNr);
      AppendString(Label, "WWW", sb, this.WWW);
      this.AppendRelation<Country>(Label, "Country", sb, this.CountryId, this.Country, relationsWithId);
      this.AppendRelation<Province>(Label, "Province", sb, this.ProvinceId, this.Province, relationsWithId);
      this.AppendRelation<Locality>(Label, "Locality", sb, this.LocalityId, this.Locality, relationsWithId);
      this.AppendRelation<Address>(Label, "Correspondence", sb, this.CorrespondenceId, this.Correspondence, relationsWithId);

      sb.AppendFormat(" ]");
      return sb.ToString().Trim();
    }
    /// <summary>
    /// Returns the one-line form without the Id, which is what combo boxes and equality compare.
    /// </summary>
    public override string ToString()
    {
      try
      {
        return AddressToOneLine(false, false);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.ToString());
        return null;
      }
    }
    /// <summary>
    /// Two addresses count as equal when street, building, flat and locality name match, even if
    /// their Ids differ. Equality also depends on whether Locality is loaded, since a null Locality
    /// contributes an empty name.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj != null && this.ToString().Equals(obj.ToString());
    }
    /// <summary>
    /// Uses the same text as Equals, so the hash changes whenever those fields change; an address
    /// edited while held in a hash set or dictionary key will no longer be found there.
    /// </summary>
    public override int GetHashCode()
    {
      return this.ToString().GetHashCode();
    }
    #endregion
    #endregion
    #region 6 Ext Methods
    #endregion
  }
}
