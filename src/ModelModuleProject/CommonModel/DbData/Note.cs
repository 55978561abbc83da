/*
 * Defines the Note entity stored in the "Notes" table, together with the UI, query and command
 * plumbing a master view needs to list, filter, create, edit and delete notes. The static
 * constructor builds shared insert, update and delete commands and gathers them in Commands2. Each
 * command method opens its own SICtx, calls DbService, logs the change and then refreshes the UI
 * through that same list. Instance members supply grid columns, menus, dialog layouts and
 * interaction dictionaries, plus paged and filtered queries. Display text, equality and hashing
 * all come from the "Name: Text" one-line form, so the Id plays no part in comparing notes.
 */
using Unity;
using Microsoft.Win32;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.InteractionBuilder;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using Prism.Events;
using VELRATOR.ToolModuleProject;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.ComponentModel.DataAnnotations.Schema;
namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
  [Table("Notes")]
  public class Note : NamedDictionary, IViewResourceMS, ITypeCommands, ITriggerFactory, IInteractions<Note>, IDialogBuilder, IDialogBuilder2, IDbQueryForMaster2<Note, NoteFilter>, IDbQuery<Note>, ILogText, IGroupInteractions<List<Note>>  // glTvNote
  {
    // =========================  properties  ==============================
    static Dictionary<string, string> label; // glLabelNote2
    [NotMapped]
    public static AwaitableDelegateCommand<Note> InsertCommand;//glInsertCommand
    [NotMapped]
    public static AsyncDelegateCommand UpdateCommand;
    [NotMapped]
    public static AsyncDelegateCommand DeleteCommand;
    [NotMapped]

    public static List<CommandInput> Commands2;
    [NotMapped]
    public string ControlId { get; set; }
    #region Constructor

    static Note()
    {
      InsertCommand = new AwaitableDelegateCommand<Note>(InsertAsync, CanInsert);
      // glut19UpdateCommand 
      UpdateCommand = new AsyncDelegateCommand(UpdateAsync, CanUpdate);
      DeleteCommand = new AsyncDelegateCommand(DeleteAsync, CanDelete);

      Commands2 = new List<CommandInput>();
      // Forces the static constructor of CommonModelImp to run at this point, before refreshInfo
      // is read on the next line.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonModelImp).TypeHandle);
      var refreshInfo2 = CommonModelImp2.refreshInfo;
      // Each CommandInput starts with an empty RefreshObj list.
      var saveInfo = new CommandInput { Label = CommandsEnum.Save, Command = InsertCommand, RefreshObj = new List<IRefreshUI>() };
      var updateInfo = new CommandInput { Label = CommandsEnum.Update, Command = UpdateCommand, RefreshObj = new List<IRefreshUI>() };
      var deleteInfo = new CommandInput { Label = CommandsEnum.Delete, Command = DeleteCommand, RefreshObj = new List<IRefreshUI>() };
      // The order puts refresh at position 0 and save, update and delete at 1, 2 and 3. These are
      // the same numbers the command methods pass to RefreshUIAfterCmdAsync.
      Commands2.Add(refreshInfo2);
      Commands2.Add(saveInfo);
      Commands2.Add(updateInfo);
      Commands2.Add(deleteInfo);
    }
    [NotMapped]
    public static Dictionary<string, string> Label  // glLabelJ
    {
      get
      {
        // Built on first access and reused afterwards. Its keys are property names, which the
        // dialog builders and the AppendInt/AppendString calls use to look up display labels.
        if (label == null)
        {
          label = new Dictionary<string, string>();
          label.Add("Id", "Id Uwagi w bazie");
          label.Add("Name", "Nazwa");
          label.Add("Text", "Uwagi");

        }
        return label;
      }
    }
    [NotMapped]
    public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
    {
      get
      {
        // These assignments set shared static URI parts, so they must come before DataGridResource
        // is read. Otherwise the resource would be loaded for whichever model set them last.
        CommonModelImp2.ResourceHelper.DataGridResourceUri.ModelName = "CommonModel/DbData";
        CommonModelImp2.ResourceHelper.DataGridResourceUri.SubModelName = "Note/ViewResources";
        CommonModelImp2.ResourceHelper.DataGridResourceUri.FileName = "NoteDataGridDictionary.xaml";
        // Earlier mappings are cleared so that only the Note filter-to-cell pair is present when
        // the grid resource is read.
        if (ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping != null) ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping.Clear();
        ModelModuleProject.CommonModel.DbData.ResourceHelper.Maping.Add("NoteFFilter", "NoteFCell");
        var noteColumnResource = CommonModelImp2.ResourceHelper.DataGridResource;
        // Both graphic styles map to the same column list instance.
        return new Dictionary<GraphicStyle, List<ColumnResource>>()
        {
           { GraphicStyle.FirstIteration, noteColumnResource },
           { GraphicStyle.SecondIteration, noteColumnResource }
        };
      }
    }

    [NotMapped]
    public List<MenuItem> MasterMenuResources  // zebMNT
    {
      get
      {
        ResourceDictionary rd = new ResourceDictionary();
        // Pack URI pointing at the Note menu XAML inside the executing assembly. A new dictionary
        // is loaded on every get.
        rd.Source = new System.Uri("/" +
           System.Reflection.Assembly.GetExecutingAssembly().GetName().Name +
       ";component/ModelModuleProject/CommonModel/DbData/Note" +
           "/ViewResources/Menu/Note.xaml", UriKind.RelativeOrAbsolute);

        List<MenuItem> menus = new List<MenuItem>();
        var s = new List<MenuItem>() { (MenuItem)rd["Master_New"], (MenuItem)rd["Master_Edit"],
      (MenuItem)rd["Master_DeleteGroup"]};
        menus.AddRange(s);

        return menus;
      }
    }
    [NotMapped]
    public List<MenuItem> SlaveMenuResources  // zebMNT
    {
      get
      {
        // The slave view receives no menu items for notes.
        var s = new List<MenuItem>() { };
        return s;
      }
    }

    #region Commands
    [NotMapped]
    public List<CommandInput> Commands { get { return Commands2; } } // zebKMCMI   
    #endregion

    #region Insert
    #region Command Methods
    static bool CanInsert(Note obj)
    {
      return true;
    }
    /// <summary>
    /// Inserts the note, awaits reloads of Person and Expertise, then publishes RefreshParentDialog
    /// with the inserted note. After that it logs the change to the database and to the logger, and
    /// refreshes the UI with index 1. Any exception is shown in a message box rather than rethrown.
    /// </summary>
    static async Task InsertAsync(Note obj)
    {
      try
      {
        IDbService dal = new DbService();
        using (var ctx = new SICtx())
        {
          ResetDictNavi(obj);
          await dal.InsertAsync(obj, ctx);



          await Person.GetAllAsync();
          await Expertise.GetAllAsync();
          var aggregator1 = SIGlobal.Container.Resolve<IEventAggregator>();
          var refreshParentDialog = aggregator1.GetEvent<RefreshParentDialog>();
          refreshParentDialog.Publish(obj);

          Loging.LogDb<Note, RecordLog>(dal, ctx, obj, "I");
          Loging.Log<Note>(SIGlobal.Logger, "Note I", obj);
          await CommonModelImp2.RefreshUIAfterCmdAsync(Note.Commands2, 1);
        }
      }
      catch (Exception te)
      {
        MessageBox.Show(te.ToString());
      }
    }
    static void ResetDictNavi(Note obj)
    {
    }
    #endregion
    #endregion
    #region Update
    #region Command Methods

    static bool CanUpdate(object obj)
    {
      return true;
    }

    /// <summary>
    /// The parameter is cast to Note. A value of any other type throws inside the try and is
    /// reported in a message box.
    /// </summary>
    public static async Task UpdateAsync(object param)
    {
      try
      {
        var obj = (Note)param;
        IDbService dal = new DbService();
        using (var ctx = new SICtx())
        {
          await dal.UpdateAsync(obj, ctx);
          // The database log uses the same context as the update, before that context is disposed.
          await Loging.LogDbAsync<Note, RecordLog>(dal, ctx, obj, "U");
        }
        Loging.Log<Note>(SIGlobal.Logger, "Note U", obj);
        // Index 2 matches the update entry's position in Commands2.
        await CommonModelImp2.RefreshUIAfterCmdAsync(Note.Commands2, 2);
      }
      catch (Exception te)
      {
        MessageBox.Show(te.ToString());
      }
    }
    #endregion
    #endregion

    #region Delete
    #region Command Methods

    static bool CanDelete(object param)
    {
      return true;
    }
    /// <summary>
    /// Deletes through the overload below, then refreshes the UI with index 3. A DbUpdateException
    /// leads to a green popup with a fixed message. Any other exception leads to a red popup whose
    /// content is the aggregated exception text.
    /// </summary>
    public static async Task DeleteAsync(object param)
    {
      try
      {

        var obj = (Note)param;
        IDbService dal = new DbService();
        await DeleteAsync(obj, dal);
        // Runs even when no row matched the Id, because the overload returns quietly in that case.
        await CommonModelImp2.RefreshUIAfterCmdAsync(Note.Commands2, 3);
      }
      catch (Exception te)
      {
        if (te is System.Data.Entity.Infrastructure.DbUpdateException) // foreign key conflict 
        {
          var eventA = SIGlobal.Container.Resolve<IEventAggregator>();
          var evP_1 = eventA.GetEvent<ShowCustomPopupGreen>();
          var cmd_1 = new Prism.Interactivity.InteractionRequest.Confirmation
          { Title = "Nie można usunąć", Content = "Obiekt powiązany z innym" };
          evP_1.Publish(cmd_1);
        }
        else
        {
          var eventA = SIGlobal.Container.Resolve<IEventAggregator>();
          var evP_1 = eventA.GetEvent<ShowCustomPopupRed>();
          var cmd_1 = new Prism.Interactivity.InteractionRequest.Confirmation
          { Title = "Nie można usunąć", Content = Tool.AggregateExceptionToStringReverse(te) };
          evP_1.Publish(cmd_1);
        }
      }
    }
    /// <summary>
    /// Reloads the note by Id in a fresh context, so the entity handed to DeleteAsync is one that
    /// ctx tracks. If no row has that Id, nothing is deleted or logged.
    /// </summary>
    static async Task DeleteAsync(Note obj, IDbService dal)
    {
      using (SICtx ctx = new SICtx())
      {

        Note note = ctx.Note.FirstOrDefault(o => o.Id == obj.Id);
        if (note != null)
        {
          await dal.DeleteAsync(note, ctx);
          await Loging.LogDbAsync<Note, RecordLog>(dal, ctx, note, "D");
          Loging.Log<Note>(SIGlobal.Logger, "Note D", note);
        }
      }
    }

    #endregion
    #endregion
    #endregion

    #region InteractionDefinitions
    /// <summary>
    /// Cached per instance and built on first access, for Master mode only.
    /// </summary>
    Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Note>>> interactions = null;
    public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Note>>> Interactions
    {
      get
      {
        if (interactions == null)
        {
          InteractionBuilderDialogMS<Note> ib = new InteractionBuilderDialogMS<Note>(SIGlobal.Container);
          interactions = ib.Interactions(InteractionMode.Master);
        }
        return interactions;
      }
    }
    #endregion
    #region GroupInteraction
    /// <summary>
    /// Cached per instance and built on first access by GroupInteractionsBuilder.
    /// </summary>
    Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Note>>>> groupInteractions = null;
    [NotMapped]
    public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Note>>>> GroupInteractions
    {
      get
      {
        if (groupInteractions == null)
        {
          GroupInteractionsBuilder<Note> ib = new GroupInteractionsBuilder<Note>(SIGlobal.Container);
          groupInteractions = ib.CreateDialogDictionary();
        }
        return groupInteractions;
      }
    }

    #endregion
    #region TriggerActionsFactory
    /// <summary>
    /// Types 0 and 1 both produce the note input dialog and type 2 produces a confirmation dialog.
    /// Any other value returns null.
    /// </summary>
    public TriggerAction<FrameworkElement> TriggerActionsFactory(int type)  //zzTAFOBW
    {
      switch (type)
      {
        case 0:
          return new NoteInputDialogAction();
        case 1:
          return new NoteInputDialogAction();
        case 2:
          return new ConfirmationDialogAction();
        default:
          return null;
      }
    }
    #endregion

    #region IDialogBuilder
    [NotMapped]
    public List<DialogInfo> DialogInfo // yy4
    {
      get
      {
        // A new list is built on each get, with text entries for Name and Text labelled from
        // Label.
        return new List<DialogInfo>()
        {
          this.TextDialogInfo(Label, "Name",this),
          this.TextDialogInfo(Label, "Text", this),
        };
      }
    }
    #endregion
    #region IDialogBuilder2
    /// <summary>
    /// Explicit IDialogBuilder2 implementation that lays out one vertical group: a single-line
    /// TextBox for Name and a multiline box for Text.
    /// </summary>
    List<ControlListInfo> IDialogBuilder2.DialogInfo
    {
      get
      {
        return new List<ControlListInfo>()        {
        new ControlListInfo {
                ControlType = GroupControlType.SingleControlList,
                ControlList = new List<ControlInfo>
          {
            CommonModelImp2.ControlInfoHelper2.TextBinding<Note>(ControlType.TextBox, Label, "Name", this),
             CommonModelImp2.ControlInfoHelper2.TextBinding<Note>(ControlType.MultilineTextBox, Label, "Text", this),

          }, Orientation = System.Windows.Controls.Orientation.Vertical}
        };
      }
    }
    #endregion

    #region IDbQueryForMaster2
    //current 11022018
    public async Task<List<Note>> QueryForMaster()//20190526
    {
      // Loads every note in the table, unfiltered and unpaged.
      using (SICtx ctx = new SICtx())
      {
        List<Note> outList = new List<Note>();
        outList = await QueryAll(ctx).ToListAsync();
        return outList;
      }
    }

    // current 11022018
    public async Task<List<Note>> QueryForMaster(int start, int count)
    {
      using (SICtx ctx = new SICtx())
      {
        List<Note> outList = new List<Note>();
        // Ordering by Id comes before Skip, because Entity Framework needs an ordered query to
        // skip rows. For example, start 20 and count 10 return the 21st to 30th notes by Id.
        outList = await QueryAll(ctx).OrderBy(c => c.Id).Skip(start).Take(count).ToListAsync();
        return outList;
      }
    }
    public async Task<int> QueryForMasterCount(NoteFilter filter)
    {
      using (SICtx ctx = new SICtx())
      {
        // The count is computed over the same FilterQuery used for paging, so the totals agree
        // with the pages.
        return await CommonFunctions.QFMCRev4<Note, NoteFilter>(filter, FilterQuery, ctx);
      }
    }
    public async Task<List<Note>> FilterQueryForMaster(NoteFilter filter, int start, int pageSize) //from db to TvMasterDetailsViewModel
    {
      using (SICtx ctx = new SICtx())
      {
        // The helper receives the filter query, the in-memory post-filter and the Id ordering, and
        // uses the given context.
        List<Note> list = await CommonFunctions.FQFMRev3<Note, NoteFilter>(start, pageSize, filter, FilterQuery, FilterList, OrderByArg(), ctx);
        return list;
      }
    }
    private IQueryable<Note> FilterQuery(NoteFilter filter, DbContext ctx)
    {
      var q = QueryAll(ctx);

      // A null or whitespace filter leaves the query unfiltered.
      string aId = filter.NoteF;
      if (!string.IsNullOrWhiteSpace(aId))
      {
        // Matches a substring of the same "Name: Text" shape that ToString produces. For example,
        // Name "A" and Text "bc" give "A: bc", so the filter ": b" matches that note.
        q = q.Where(x => (x.Name + ": " + x.Text).Contains(aId));
      }
      return q;
    }
    /// <summary>
    /// Returns the list unchanged, so no extra in-memory filtering happens.
    /// </summary>
    private static List<Note> FilterList(List<Note> results)
    {
      return results;
    }
    /// <summary>
    /// Paged filter results are ordered by Id.
    /// </summary>
    private static Expression<Func<Note, int>> OrderByArg()
    {
      return c=>c.Id;
    }
    public IQueryable<Note> QueryAll(DbContext ctx)
    {
      // The plain DbSet is the base that every query here builds on.
      DbSet<Note> set = ctx.Set<Note>();
      return set;
    }
    #endregion
    #region ObjectOverridensMembers
    public override string ToString()
    {
      try
      {
        // Produces the one-line form without the Id. If that throws, the exception is shown and
        // null is returned.
        return this.NoteToOneLine(false, false);

      }
      catch (Exception te)
      {
        MessageBox.Show(te.ToString());
        return null;
      }
    }
    public override bool Equals(object obj)
    {
      // Two notes are equal when their one-line texts match, even if their Ids differ. For
      // example, two rows both holding Name "A" and Text "bc" are equal.
      return obj != null && this.ToString().Equals(obj.ToString());
    }
    public override int GetHashCode()
    {
      // Hashes the same text that Equals compares, so equal notes always get equal hash codes.
      return this.ToString().GetHashCode();
    }
    #endregion
    #region ILogText
    public string LogText
    {
      get
      {
        try
        {
          // The log form includes the Id, unlike ToString.
          return NoteToText();
        }
        catch (Exception te)
        {
          MessageBox.Show(te.ToString());
          return null;
        }
      }

    }
    /// <summary>
    /// With withId false and Name "A", Text "bc", this yields "A: bc". Trim drops the trailing
    /// space when Text is empty, so the result becomes "A:".
    /// </summary>
    private string NoteToOneLine(bool withId = true, bool relationsWithId = true)
    {
      StringBuilder sb = new StringBuilder();
      if (withId)
        this.AppendInt(Label, "Id", sb, Id);
      sb.AppendFormat("{0}: ", Name);
      sb.AppendFormat("{0}", Text);
      return sb.ToString().Trim();

    }
    private string NoteToText(bool withId = true, bool relationsWithId = true)
    {
      StringBuilder sb = new StringBuilder();
      // The log text wraps the labelled fields between this prefix and the closing " ]".
      sb.AppendFormat("Uwagi : [ ");
      if (withId)
        this.AppendInt(Label, "Id", sb, Id);
      this.AppendString(Label, "Name", sb, Name);
      this.AppendString(Label, "Text", sb, Text);
      sb.AppendFormat(" ]");
      return sb.ToString().Trim();
    }
    #endregion ILogText
  }
}
