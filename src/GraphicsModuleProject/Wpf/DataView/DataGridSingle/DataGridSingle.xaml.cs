/*
 * Builds a master data grid at runtime from the model type M. Init creates a server-paging view
 * model and adds one template column for each column resource of the current GraphicStyle. It
 * copies the model's master menu items into the grid's context menu, wires the interaction
 * triggers, and then makes the view model the DataContext. GraphicStyle must be set before Init,
 * because it picks the column set. Key and mouse handlers switch the grid between cell and row
 * selection, using a flag that the context menu handlers keep up to date.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interactivity;
using Prism.Commands;
using Prism.Mvvm;
using Unity;
using VELRATOR.GraphicsModuleProject.Interfaces;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle
{
    public partial class DataGridSingle : UserControl, ISortable
    {
        public GraphicStyle GraphicStyle { get; set; }
        /// <summary>
        /// True while the master grid's context menu is open; the Opened and Closed handlers set
        /// it, and PreviewMouseDown reads it.
        /// </summary>
        private bool menuOnMasterDataGrid = false;
        public DataGridSingle()
        {
            SortIndex = 0;
            InitializeComponent();
        }
        public async Task Init<M>(IUnityContainer container, string title = "Title", bool testData = false)
            where M : IFilter, IViewResourceMS, IDictionaries, IInteractions<M>, IDbQueryForMaster<M>, new()
        {
            var ctx = new DataGridSingleViewModelServerPaging<M>(container, title);
            ctx.Title = title;
            // 1. Setup MasterDataGrid columns
            var master = default(M) == null ? new M() : default(M);
            // The column set is looked up by the GraphicStyle that was set before Init was called.
            var masterColumns = master.ColumnResources[this.GraphicStyle];
            foreach (var item in masterColumns)
            {
                var col = new DataGridTemplateColumn()
                {
                    HeaderTemplate = item.HeaderTemplate,
                    CellTemplate = item.CellTemplate,
                    CellStyle = item.CellStyle ?? null as Style
                };
                // Columns are appended, so each further call of Init adds another full set of
                // columns, menu items and handlers.
                MasterDataGrid.Columns.Add(col);
            }
            // 2. Setup MasterDataGridMenu
            var masterMenuItems = master.MasterMenuResources;
            foreach (var item in masterMenuItems)
            {
                MasterDataGridMenu.Items.Add(item);
            }
            // 3. Interactions
            SetupMasterInteractions(ctx, master);
            ctx.TestDataSwitch = testData;
            // The view model's LoadedCommand runs every time the control raises Loaded, not just
            // the first time.
            Loaded += (sender, arg) => ctx.LoadedCommand.Execute();
            // The grid hands its selected rows to its selection service (the group commands read Selected).
            MasterDataGrid.SelectionChanged += (sender, arg) => ctx.MasterMultiSelectionService?.SelectionChanged.Execute(MasterDataGrid.SelectedItems);
            // DataContext is assigned last, after the columns, menu and triggers exist, so their
            // bindings resolve against this view model.
            this.DataContext = ctx;
        }

        #region Sortable related

        public int SortIndex { get; set; }

        #endregion

        private void SetupMasterInteractions<M>(DataGridSingleViewModelServerPaging<M> ctx, M master)
            where M : IFilter, IViewResourceMS, IDictionaries, IInteractions<M>, IDbQueryForMaster<M>, new()
        {
            var masterInteractions = master.Interactions[InteractionMode.Master];
            foreach (var interaction in masterInteractions)
            {
                // Every master interaction's command goes into MasterMenuCommands, but only the
                // four kinds in the switch below also get an event trigger.
                ctx.MasterMenuCommands.Add(interaction.Value.Command);
                switch (interaction.Key)
                {
                    case InteractionType.New:
                        CreateTrigger(interaction);
                        break;
                    case InteractionType.Edit:
                        CreateTrigger(interaction);
                        break;
                    case InteractionType.NewChild:
                        CreateTrigger(interaction);
                        break;
                    case InteractionType.Delete:
                        CreateTrigger(interaction);
                        break;
                }
            }
            // This is null when the model does not implement group interactions over a List of M,
            // and then no group commands or triggers are registered.
            var groupMaster = (object)master as IGroupInteractions<List<M>>;
            if (groupMaster != null)
            {
                var masterGroupInteractions = groupMaster.GroupInteractions[InteractionMode.Master];
                foreach (var interaction in masterGroupInteractions)
                {
                    // Every group command is registered, but only DeleteGroup gets triggers.
                    ctx.MasterGroupMenuCommands.Add(interaction.Value.Command);
                    switch (interaction.Key)
                    {
                        case InteractionType.DeleteGroup:
                            CreateTriggerList(interaction);
                            break;
                    }
                }
            }
        }

        private void CreateTrigger<T>(KeyValuePair<InteractionType, InteractionInfo<T>> interaction)
        {
            // The trigger listens for the "Raised" event on the interaction object and runs the
            // given action, with this control as its attached object.
            var trigger = new System.Windows.Interactivity.EventTrigger();
            trigger.EventName = "Raised";
            trigger.SourceObject = interaction.Value.Interaction;
            trigger.Actions.Add(interaction.Value.TriggerAction);
            trigger.Attach(this);
        }

        private void CreateTriggerList<T>(KeyValuePair<InteractionType, InteractionInfo2<T>> interaction)
        {
            // Interactions and TriggerActions are paired by index, so TriggerActions needs at
            // least as many entries as Interactions.
            for (int i = 0; i < interaction.Value.Interactions.Count; i++)
            {
                var trigger = new System.Windows.Interactivity.EventTrigger();
                trigger.EventName = "Raised";
                trigger.SourceObject = interaction.Value.Interactions[i];
                trigger.Actions.Add(interaction.Value.TriggerActions[i]);
                trigger.Attach(this);
            }
        }

        private void MasterDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(MasterDataGrid, e);
        }

        private void MasterDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // A key press while either Ctrl key is held switches the grid to per-cell selection.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) ||
                Keyboard.IsKeyDown(Key.RightCtrl))
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MasterDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing a key while both Ctrl keys are up returns the grid to whole-row selection.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) &&
                Keyboard.IsKeyUp(Key.RightCtrl))
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        private void MasterDataGrid_ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            menuOnMasterDataGrid = false;
        }

        private void MasterDataGrid_ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            menuOnMasterDataGrid = true;
        }

        private void MasterDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse press while the context menu is open puts the grid back to full-row
            // selection, undoing cell mode left over from a Ctrl press.
            if (menuOnMasterDataGrid)
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }

}
