/*
 * Defines an institution record (Polish and English names, short name, optional address) stored
 * through Entity Framework 6, together with everything the grid and dialog views need to show and
 * edit it. Reads open a fresh SICtx per call and build on QueryAll, which always loads Address
 * eagerly; FilterQuery narrows that query by name and address text for the paged and counted
 * master views. The insert, update and delete commands are static and shared by every instance;
 * each writes a record log entry, and update and delete then refresh the UI by their position in
 * Commands2. Equality and hashing follow the display text, not Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Unity;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.GraphicsModuleProject.Wpf.Controls;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.InteractionBuilder;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ToolModuleProject;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using ConfirmationPopup = VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;
using Expertise = VELRATOR.ModelModuleProject.SpeciesIdentification.Expertise;
using Log = VELRATOR.ToolModuleProject.Loging;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
   public class Institution : CommonModelImp, IViewResourceMS, IDbQueryForMaster2<Institution, InstitutionFilter2>,
                             IDbQuery<Institution>,
                             IDialogBuilder, IDictionaries, ITypeCommands, ITriggerFactory,
                             IInteractions<Institution>, ILogText, IGroupInteractions<List<Institution>>,IDialogBuilder2
   {
      /// <summary>
      /// Builds the three shared commands and registers them in Commands2 in a fixed order:
      /// refreshInfo at 0, save at 1, update at 2, delete at 3. UpdateAsync and DeleteAsync refresh
      /// by index 2 and 3, so changing the order or inserting an entry breaks which command's
      /// RefreshObj lists get refreshed.
      /// </summary>
      static Institution()
      {
         InsertCommand = new AwaitableDelegateCommand<Institution>(InsertAsync, CanInsert);
         UpdateCommand = new AsyncDelegateCommand(UpdateAsync, CanUpdate);
         DeleteCommand = new AsyncDelegateCommand(DeleteAsync, CanDelete);

         Commands2 = new List<CommandInput>();
         // Forces CommonModelImp's static constructor to run now, before refreshInfo is read and
         // added to the list below.
         RuntimeHelpers.RunClassConstructor(typeof(CommonModelImp).TypeHandle);

         var saveCommand = new CommandInput
                           {
                              Label      = CommandsEnum.Save, Command = InsertCommand,
                              RefreshObj = new List<IRefreshUI>()
                           };

         var updateCommand = new CommandInput
                             {
                                Label      = CommandsEnum.Update, Command = UpdateCommand,
                                RefreshObj = new List<IRefreshUI>()
                             };

         var deleteCommand = new CommandInput
                             {
                                Label      = CommandsEnum.Delete, Command = DeleteCommand,
                                RefreshObj = new List<IRefreshUI>()
                             };

         Commands2.Add(refreshInfo);
         Commands2.Add(saveCommand);
         Commands2.Add(updateCommand);
         Commands2.Add(deleteCommand);
      }
      
      /// <summary>
      /// Built on first access and cached in the static label field. Keys are property names,
      /// values are the Polish captions used by the dialog helpers and by the text formatting
      /// below.
      /// </summary>
      [NotMapped]
      static public Dictionary<string, string> Label =>
         label ??
         (label = new Dictionary<string, string>
                  {
                     {"Id", "Id Instytucji"   },
                     {"NamePL", "Nazwa po polsku" },
                     {"ShortNamePL", "Nazwa(skrót)" },
                     {"NameEn", "Nazwa po angielsku" },
                     {"AddressId", "Id Adresu" },
                     {"Address", "Adres" }
                  });
      
      [NotMapped]
      public Dictionary<Config.GraphicStyle, List<ColumnResource>> ColumnResources
      {
         // Both styles are rebuilt on every read. The pairing is crossed: FirstIteration gets the
         // ProduceStyle2 result, SecondIteration gets the ProduceStyle1 result.
         get
         {
            var resources  = ProduceStyle1();
            var resources2 = ProduceStyle2();

            return new Dictionary<Config.GraphicStyle, List<ColumnResource>>
                   {
                      {Config.GraphicStyle.FirstIteration, resources2},
                      {Config.GraphicStyle.SecondIteration, resources}
                   };
         }
      }

      /// <summary>
      /// Yields a single column whose header and cell templates come from the InstitutionFFilter
      /// and InstitutionFCell keys of the Institution grid dictionary.
      /// </summary>
      static List<ColumnResource> ProduceStyle1()
      {
         var res = new ResourceDictionary();
         res.Source = new Uri("/VELRATOR;component/" +
                              "ModelModuleProject/CommonModel/DbData/Institution/ViewResources/InstitutionDataGridDictionary.xaml",
                              UriKind.RelativeOrAbsolute);

         var res2 = new ResourceDictionary();
         res2.Source = new Uri("/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml",
                               UriKind.RelativeOrAbsolute);

         var resources = new List<ColumnResource>
                         {
                             new ColumnResource
                             {
                                HeaderTemplate = (DataTemplate)res["InstitutionFFilter"],
                                CellTemplate = (DataTemplate)res["InstitutionFCell"]
                             }
                         };

         return resources;
      }

      /// <summary>
      /// ResourceHelper state is static and shared, so the URI parts and the filter-to-cell key
      /// mapping must be set before DataGridResource is read, and they replace whatever another
      /// entity set earlier.
      /// </summary>
      static List<ColumnResource> ProduceStyle2()
      {
         ResourceHelper.DataGridResourceUri.ModelName    = "SpeciesIdentification";
         ResourceHelper.DataGridResourceUri.SubModelName = "ViewResources";
         ResourceHelper.DataGridResourceUri.FileName     = "InstitutionAddressDataGridDictionary2.xaml";

         DbData.ResourceHelper.Maping?.Clear();
         // Each pair links a header filter template key to its cell template key, one for the name
         // column and one for the address column.
         DbData.ResourceHelper.Maping.Add("InstitutionFFilter", "InstitutionFCell");
         DbData.ResourceHelper.Maping.Add("InstitutionAddressFFilter", "InstitutionAddressFCell");

         var resources = ResourceHelper.DataGridResource;
         return resources;
      }

      [NotMapped]
      public List<MenuItem> MasterMenuResources
      {
         // Loads the menu dictionary on every read and returns its items in the order new, edit,
         // delete group.
         get
         {
            var res = new ResourceDictionary();

            res.Source = new Uri("/VELRATOR;component/" +
                                 "ModelModuleProject/CommonModel/DbData/Institution/ViewResources/Menu/Institution.xaml",
                                 UriKind.RelativeOrAbsolute);
            var menuItems = new List<MenuItem>();

            menuItems.AddRange(new List<MenuItem>
                               {
                                  (MenuItem) res["Master_New"],
                                  (MenuItem) res["Master_Edit"],
                                  (MenuItem) res["Master_DeleteGroup"]
                               });

            return menuItems;
         }
      }

      [NotMapped]
      public List<MenuItem> SlaveMenuResources => new List<MenuItem>();

      #region QueryForMaster

      /// <summary>
      /// The context is disposed once the list is materialised, so the returned entities are
      /// detached; Address is already loaded because QueryAll includes it.
      /// </summary>
      public async Task<List<Institution>> QueryForMaster()
      {
         List<Institution> results;

         using (var ctx = new SICtx())
         {
            results = new List<Institution>();

            results = await QueryAll(ctx).ToListAsync();
         }

         return results;
      }

      /// <summary>
      /// Ordering by Id comes before Skip because LINQ to Entities accepts Skip only on sorted
      /// input. For example, start 20 and count 10 return the 21st to 30th institutions by Id.
      /// </summary>
      public async Task<List<Institution>> QueryForMaster(int start, int count)
      {
         List<Institution> results;

         using (var ctx = new SICtx())
         {
            results = new List<Institution>();

            //https://docs.microsoft.com/en-us/ef/ef6/querying/async
            results = await QueryAll(ctx).OrderBy(c => c.Id).Skip(start).Take(count).ToListAsync();
         }

         return results;
      }

      public async Task<int> QueryForMasterCount(InstitutionFilter2 filter)
      {
         using (var ctx = new SICtx())
         {
            return await CommonFunctions.QFMCRev4<Institution, InstitutionFilter2>(filter, FilterQuery, ctx);
         }
      }

      public async Task<List<Institution>> FilterQueryForMaster(InstitutionFilter2 filter, int start, int pageSize)
      {
         using (var ctx = new SICtx())
         {
            return await CommonFunctions.FQFMRev3<Institution, InstitutionFilter2>(start, pageSize, filter, FilterQuery,
                                                                                   FilterList, OrderByArg(), ctx);
         }
      }

      /// <summary>
      /// Whitespace-only or null filter texts add no condition; a null filter object throws. The
      /// name test matches a substring of NamePL, NameEn and ShortNamePL joined with no separator,
      /// so a match can span two fields: "Abc" plus "Def" matches "cD". The address parts, by
      /// contrast, are joined with single spaces.
      /// </summary>
      IQueryable<Institution> FilterQuery(InstitutionFilter2 filter, DbContext ctx)
      {
         var results = QueryAll(ctx);

         var f1 = filter.InstitutionF;

         if (!string.IsNullOrWhiteSpace(f1))
            results =
               results.Where(a => (a.NamePL + a.NameEn + a.ShortNamePL).Contains(f1));

         var f2 = filter.InstitutionAddressF;

         if (!string.IsNullOrWhiteSpace(f2))
            results =
               results.Where(
                             a => (a.Address.Street +
                                   " " + a.Address.BuildingNr +
                                   " " + a.Address.FlatNr     +
                                   " " + a.Address.PostalCode +
                                   " " + a.Address.Locality.Name
                                  ).Contains(f2));

         return results;
      }

      /// <summary>
      /// Returns the list unchanged; this is where materialised results can be processed after the
      /// query runs.
      /// </summary>
      static List<Institution> FilterList(List<Institution> results)
      {
         // place for custom post proccesig

         return results;
      }

      static Expression<Func<Institution, int>> OrderByArg() => c => c.Id;

      /// <summary>
      /// Address is included eagerly so it can still be read after the context is disposed, when
      /// lazy loading is no longer possible.
      /// </summary>
      public IQueryable<Institution> QueryAll(DbContext ctx)
      {
         var results = ctx.Set<Institution>().Include(o => o.Address);

         return results;
      }

      #endregion

      /// <summary>
      /// The Address selector takes its items from the static AddressDb list, which stays null
      /// until GetAllAsync has run.
      /// </summary>
      [NotMapped]
      public List<DialogInfo> DialogInfo => new List<DialogInfo>
                                            {
                                               TextDialogInfo(Label, nameof(NamePL), this),
                                               TextDialogInfo(Label, nameof(NameEn), this),
                                               RelationDialogInfo(Label, nameof(Address), this, AddressDb)
                                            };

      /// <summary>
      /// Explicit implementation for the second dialog builder. The Address combo box takes its
      /// caption and item list from Person.Label and Person.AddressDb, not from this class's Label
      /// and AddressDb.
      /// </summary>
      List<ControlListInfo> IDialogBuilder2.DialogInfo =>
         new List<ControlListInfo>
         {
             new ControlListInfo
             {
                ControlType = GroupControlType.SingleControlList,
                ControlList = new List<ControlInfo>
                                           {
                                              CommonModelImp2.ControlInfoHelper.TextDialogInfo(Label, nameof(NamePL), this),
                                              CommonModelImp2.ControlInfoHelper.TextDialogInfo(Label,   nameof(NameEn), this),
                                              CommonModelImp2.ControlInfoHelper2.ComboBoxBinding(Person.Label,
                                                                                nameof(Address),
                                                                                this, Person.AddressDb, new Address(),
                                                                                ControlType.ComboBoxWithDialogI1)
                                           },
                Orientation = Orientation.Vertical
             }
         };


   
      #region Dictionary

      /// <summary>
      ///    dla parametrów relacyjnych obłożyć tym jak na wstępnie będą prezentowane
      ///    bindowanie dla comboboksa z relacyjnymi danymi
      /// </summary>
      public async Task<string> GetAllAsync()
      {
         // Fills the static addressDb shared by every instance, so one call serves all open
         // dialogs; the returned string carries no data.
         var dal = new DbService();

         using (var ctx = new SICtx())
         {
            addressDb = await ModelTool.LoadItemsAsync<Address>(dal, ctx);
         }

         return "done";
      }

      /// <summary>
      /// Returns an already completed task with a null result and does no work.
      /// </summary>
      public Task<string> AddAllAsync() => Task.FromResult((string) null);

      [NotMapped]
      static public List<Address> AddressDb => addressDb;

      #endregion

      /// <summary>
      /// Every instance exposes the same static list.
      /// </summary>
      [NotMapped]
      public List<CommandInput> Commands => Commands2;

      #region InsertHandler

      static bool CanInsert(Institution obj) { return true; }

      /// <summary>
      /// Exceptions are shown in a message box and swallowed, so an awaiting caller sees the insert
      /// as finished either way. Unlike update and delete, no RefreshUIAfterCmdAsync call follows.
      /// </summary>
      static async Task InsertAsync(Institution obj)
      {
         try
         {
            var dal = new DbService();

            using (var ctx = new SICtx())
            {
               // Must run before the insert: only the foreign key should reach the database, not
               // an Address object that another context loaded and that would otherwise join the
               // inserted graph. The caller's object loses its Address reference.
               ResetDictNavi(obj);

               await dal.InsertAsync(obj, ctx);

               // The Person and Expertise cached data are reloaded after the row exists so their
               // dictionaries can pick up the change.
               await Person.GetAllAsync();

               await Expertise.GetAllAsync();

               var eventAgregator = SIGlobal.Container.Resolve<IEventAggregator>();

               eventAgregator.GetEvent<RefreshParentDialog>().Publish(obj);

               Log.LogDb<Institution, RecordLog>(dal, ctx, obj, "I");

               Log.Log(SIGlobal.Logger, "Institution I", obj);
            }
         }
         catch (Exception ex) { MessageBox.Show(ex.ToString()); }
      }

      static void ResetDictNavi(Institution obj)
      {
         if (obj.Address != null)
         {
            // With no Address object, AddressId is left exactly as set by the caller.
            obj.AddressId = obj.Address.Id;
            obj.Address   = null;
         }
      }
      
      #endregion

      #region UpdateHandler

      static bool CanUpdate(object obj) { return true; }

      static public async Task UpdateAsync(object param)
      {
         try
         {
            var dal = new DbService();
            // A parameter of another type throws InvalidCastException, which the catch below turns
            // into a message box.
            var obj = (Institution) param;

            using (var ctx = new SICtx())
            {
               await dal.UpdateAsync(obj, ctx);
               await Log.LogDbAsync<Institution, RecordLog>(dal, ctx, obj, "U");
            }

            Log.Log(SIGlobal.Logger, "Institution U", obj);
            // Index 2 is the update entry registered in the static constructor. It runs only when
            // the update and its log entry succeeded.
            await RefreshUIAfterCmdAsync(Commands2, 2);

         }
         catch (Exception ex) { MessageBox.Show(ex.ToString()); }
      }

      #endregion

      #region DeleteHandler

      static bool CanDelete(object param) { return true; }

      static public async Task DeleteAsync(object param)
      {
         try
         {
            var dal = new DbService();
            var obj = (Institution) param;

            // The refresh with index 3 (the delete entry) is skipped if this throws.
            await DeleteAsync(obj, dal);

            await RefreshUIAfterCmdAsync(Commands2, 3);
         }
         catch (Exception ex)
         {
            // DbUpdateException is reported with a green popup saying the object cannot be deleted
            // because another record is linked to it. Any other error gets a red popup with the
            // aggregated exception text.
            if (ex is DbUpdateException)
               SIGlobal.Container.Resolve<IEventAggregator>().GetEvent<ConfirmationPopup.ShowCustomPopupGreen>()
                       .Publish(new Confirmation
                                {
                                   Title   = "Nie można usunąć",
                                   Content = "Obiekt powiązany z innym"
                                });
            else
               SIGlobal.Container.Resolve<IEventAggregator>().GetEvent<ConfirmationPopup.ShowCustomPopupRed>()
                       .Publish(new Confirmation
                                {
                                   Title   = "Nie można usunąć",
                                   Content = Tool.AggregateExceptionToStringReverse(ex)
                                });

         }
      }

      static async Task DeleteAsync(Institution obj, IDbService dal)
      {
         using (var ctx = new SICtx())
         {
            // Reloads the row by Id in this context so the entity being deleted is one the context
            // tracks. If no row has that Id, nothing is deleted and no error is raised, so the
            // caller still refreshes.
            var toDel = ctx.Institution.FirstOrDefault(o => o.Id == obj.Id);

            if (toDel != null)
            {
               await dal.DeleteAsync(toDel, ctx);
               await Log.LogDbAsync<Institution, RecordLog>(dal, ctx, toDel, "D");
               Log.Log(SIGlobal.Logger, "Institution D", toDel);
            }
         }
      }

      #endregion
      
      public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Institution>>> Interactions
      {
         // Built once per instance for master mode, then served from the interactions field.
         get
         {
            if (interactions == null)
            {
               var interactionBuilder = new InteractionBuilderDialogMS<Institution>(SIGlobal.Container);
               interactions = interactionBuilder.Interactions(InteractionMode.Master);
            }

            return interactions;
         }
      }

      [NotMapped]
      public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Institution>>>>
         GroupInteractions
      {
         // Also built once per instance and cached in groupInteractions.
         get
         {
            if (groupInteractions == null)
            {
               var groupInteractionsBuilder = new GroupInteractionsBuilder<Institution>(SIGlobal.Container);

               groupInteractions = groupInteractionsBuilder.CreateDialogDictionary();
            }

            return groupInteractions;
         }
      }

      /// <summary>
      /// Types 0 and 1 both produce a new input dialog action, 2 a confirmation action, and any
      /// other value null.
      /// </summary>
      public TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
      {
         switch (type)
         {
            case 0: return new InstitutionInputDialogAction();
            case 1: return new InstitutionInputDialogAction();
            case 2: return new ConfirmationDialogAction();
            default: return null;
         }
      }

      #region Text

      /// <summary>
      /// Omits Id and uses ShortNamePL, falling back to NamePL, so a record with both null prints
      /// as an empty string. Any exception becomes a message box and a null result.
      /// </summary>
      public override string ToString()
      {
         try { return InstitutionToOneLine(false, false); }
         catch (Exception ex)
         {
            MessageBox.Show(ex.ToString());
            return null;
         }
      }

      /// <summary>
      /// Two institutions are equal when their display text matches, whatever their Id: two records
      /// both short-named "ABC" compare equal. Because the hash also follows the names, renaming an
      /// institution held in a hash set or dictionary key changes its hash.
      /// </summary>
      public override bool Equals(object obj) { return obj != null && ToString().Equals(obj.ToString()); }

      public override int GetHashCode() { return ToString().GetHashCode(); }

      public string LogText
      {
         get
         {
            // The log form includes the Id and the address relation with its Id.
            try { return InstitutionToText(true, true); }
            catch (Exception ex)
            {
               MessageBox.Show(ex.ToString());
               return null;
            }
         }
      }

      /// <summary>
      /// relationsWithId has no effect here; only withId changes the output.
      /// </summary>
      string InstitutionToOneLine(bool withId = true, bool relationsWithId = true)
      {
         var sb = new StringBuilder();

         if (withId) AppendInt(Label, "Id", sb, Id);
         
         var displayName = ShortNamePL ?? NamePL;

         sb.AppendFormat("{0}", displayName);

         return sb.ToString().Trim();
      }

      /// <summary>
      /// ShortNamePL is not part of this text, only NamePL, NameEn and the Address relation, all
      /// wrapped in "Instytucja : [ " and " ]".
      /// </summary>
      string InstitutionToText(bool withId = true, bool relationsWithId = true)
      {
         var sb = new StringBuilder();
         
         sb.AppendFormat("Instytucja : [ ");
         
         if (withId) AppendInt(Label, "Id", sb, Id);

         AppendString(Label, "NamePL", sb, NamePL);
         AppendString(Label, "NameEn", sb, NameEn);
         AppendRelation(Label, "Address", sb, AddressId, Address, relationsWithId);

         sb.AppendFormat(" ]");

         return sb.ToString().Trim();
      }

      #endregion

      #region Interface

      private int id ;

      private string namePL ;

      private string shortNamePL ;

      private string nameEn ;

      private string controlId ;

      /// <summary>
      /// Nullable, so an institution may exist with no address.
      /// </summary>
      private System.Nullable<int> addressId ;

      private VELRATOR.ModelModuleProject.CommonModel.DbData.Address address ;

      /// <summary>
      /// Per-instance cache filled on first read of Interactions.
      /// </summary>
      private System.Collections.Generic.Dictionary<VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.InteractionMode, System.Collections.Generic.Dictionary<VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.InteractionType, InteractionInfo<Institution>>> interactions;

      private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Institution>>>> groupInteractions = null;

      /// <summary>
      /// Not mapped, so it is never stored in the database.
      /// </summary>
      [NotMapped]
      public string ControlId { get => controlId       ; set => controlId = value;        }
      
      public int Id { get => id; set => id = value; }

      public string NamePL { get => namePL; set => namePL = value; }

      public string ShortNamePL { get => shortNamePL; set => shortNamePL = value; }

      public string NameEn { get => nameEn; set => nameEn = value; }

      public int? AddressId { get => addressId; set => addressId = value; }

      /// <summary>
      /// Linked to AddressId by the ForeignKey attribute. Being virtual lets Entity Framework use
      /// lazy-loading proxies while a context is still open.
      /// </summary>
      [ForeignKey("AddressId")]
      public virtual VELRATOR.ModelModuleProject.CommonModel.DbData.Address Address { get => address; set => address = value;   }

      #endregion

      #region Statics

      /// <summary>
      /// Lazy cache behind Label, shared by all instances.
      /// </summary>
      static Dictionary<string, string> label;

      /// <summary>
      /// Filled only by GetAllAsync and read through AddressDb; null until then.
      /// </summary>
      static List<Address> addressDb;

      [NotMapped]
      static public AwaitableDelegateCommand<Institution> InsertCommand;

      [NotMapped]
      static public AsyncDelegateCommand UpdateCommand;

      [NotMapped]
      static public AsyncDelegateCommand DeleteCommand;

      /// <summary>
      /// Filled once in the static constructor; its order determines the refresh indexes used by
      /// the update and delete handlers.
      /// </summary>
      [NotMapped]
      static public List<CommandInput> Commands2;

      #endregion
   }
}
