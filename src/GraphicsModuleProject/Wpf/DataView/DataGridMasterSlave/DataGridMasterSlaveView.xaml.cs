/*
 * Builds a master/detail pair of WPF data grids whose columns, context menus, commands and event
 * triggers come from throwaway instances of the master and slave model types, and binds both grids
 * to a server-paging view model. Init does all the wiring: it creates the view model, builds each
 * grid's columns from the resources keyed by GraphicStyle, fills the menus, registers commands and
 * triggers, forwards selection changes, and sets DataContext last. The remaining handlers switch
 * each grid between cell and full-row selection while Ctrl is held, and track whether that grid's
 * context menu is open.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using VELRATOR.GraphicsModuleProject.Interfaces;

using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using System.Windows.Interactivity;
using EventTrigger = System.Windows.Interactivity.EventTrigger;


namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlave
{
    /// <summary>
    /// Interaktionslogik für DataGridMasterSlaveView.xaml
    /// </summary>
    public partial class DataGridMasterSlaveView : UserControl, ISortable
    {
        /// <summary>
        /// True from the master context menu's Opened event until its Closed event;
        /// MasterDataGrid_PreviewMouseDown reads it to restore full-row selection.
        /// </summary>
        bool menuOnMasterDataGrid = false;
        bool menuOnSlaveDataGrid = false;
        /// <summary>
        /// Used as the key into ColumnResources in Init, so assign GraphicStyle before calling
        /// Init.
        /// </summary>
        GraphicStyle graphicStyle;
        public DataGridMasterSlaveView()
        {
            // SortIndex starts at 0 until a caller assigns another value.
            SortIndex = 0;
            InitializeComponent();
        }

        public GraphicStyle GraphicStyle { get => graphicStyle; set => graphicStyle = value; }

        /// <summary>
        /// M must name its slave type S, and both types need parameterless constructors so Init can
        /// create instances purely to read their resources. Every call adds columns, menu items,
        /// commands and triggers without clearing earlier ones.
        /// </summary>
        public async Task Init<M, S>
            (IUnityContainer container, string title = "Title", bool testData = false, bool pl = false)
            where M : ISlave<S>, IFilter, IViewResourceMS, IDictionaries, IInteractions<M>, IDbQueryForMaster<M>, new()
            where S : IFilter, IViewResourceMS, IDictionaries, IInteractions<S>, new()
        {
            // The title goes into the constructor and is also assigned to ctx.Title.
            DataGridMasterSlaveViewModelServerPaging<M, S> ctx =
                new DataGridMasterSlaveViewModelServerPaging<M, S>(container, title, null, pl);
            ctx.Title = title;
            //_____________ MasterDataGrid Style _______________________
            M master_ = new M();
            // The master instance is only a source of resources, not a data row; the list order
            // becomes the left-to-right column order.
            List<ColumnResource> masterColumnResource = master_.ColumnResources[GraphicStyle]; 
            foreach (ColumnResource c in masterColumnResource)
            {
                // Each ColumnResource becomes a template column that carries its header template,
                // cell template and cell style unchanged.
                DataGridTemplateColumn cell = new DataGridTemplateColumn();
                cell.HeaderTemplate = c.HeaderTemplate;
                cell.CellTemplate = c.CellTemplate;
                cell.CellStyle = c.CellStyle;
                MasterDataGrid.Columns.Add(cell);
            }
            //_____________ SlaveDataGrid Style _______________________
            S slave_ = new S();
            // Same column building as for the master grid, using the slave type's resources for
            // the same GraphicStyle.
            List<ColumnResource> slaveColumnResource = slave_.ColumnResources[GraphicStyle]; 
            foreach (ColumnResource c in slaveColumnResource)
            {
                DataGridTemplateColumn cell = new DataGridTemplateColumn();
                cell.HeaderTemplate = c.HeaderTemplate;
                cell.CellTemplate = c.CellTemplate;
                cell.CellStyle = c.CellStyle;
                SlaveDataGrid.Columns.Add(cell);
            }
            //_____________ Master DataGrid Menu _______________________
            List<MenuItem> masterMenuResources = master_.MasterMenuResources;
            // Menu items are added as given, after any items the grid's menu already holds.
            foreach (MenuItem menuItem in masterMenuResources)
            {
                MasterDataGridMenu.Items.Add(menuItem);
            }
            //_____________ Slave DataGrid Menu _______________________
            List<MenuItem> slaveMenuResources = slave_.SlaveMenuResources;
            foreach (MenuItem menuItem in slaveMenuResources)
            {
                SlaveDataGridMenu.Items.Add(menuItem);
            }
            // Master interactions are registered before slave interactions, so master commands and
            // triggers are in place first.
            SetupMasterInteractions(ctx, master_);
            SetupSlaveInteractions(ctx, slave_);

            // Set before the Loaded handler is attached, so the switch is in effect when
            // LoadedCommand runs.
            ctx.TestDataSwitch = testData;
            // LoadedCommand runs each time the control raises Loaded, which happens after
            // DataContext is set if Init finishes before the control is shown.
            Loaded += (sender, arg) => ctx.LoadedCommand.Execute();
            // Each grid hands its selected rows to its selection service: UpdateSlave narrows the
            // grid below it, and the group commands read Selected.
            MasterDataGrid.SelectionChanged += (sender, arg) => ctx.MasterMultiSelectionService?.SelectionChanged.Execute(MasterDataGrid.SelectedItems);
            // If a selection service is still null, the selection change is dropped rather than
            // queued.
            SlaveDataGrid.SelectionChanged += (sender, arg) => ctx.SlaveMultiSelectionService?.SelectionChanged.Execute(SlaveDataGrid.SelectedItems);
            // DataContext is set last so bindings see a view model whose command lists and test
            // switch are already filled.
            DataContext = ctx;
        }

        /// <summary>
        /// Reads the slave-mode interactions of the slave instance and appends every command to
        /// SlaveMenuCommands. Only New, Edit, NewChild and Delete also get an event trigger; other
        /// keys contribute just their command. Group interactions are handled only if the slave
        /// type implements IGroupInteractions&lt;List&lt;S&gt;&gt;, and of those only DeleteGroup
        /// gets triggers.
        /// </summary>
        void SetupSlaveInteractions<M, S>(DataGridMasterSlaveViewModelServerPaging<M, S> ctx, S slave)
            where M : ISlave<S>, IFilter, IViewResourceMS, IDictionaries, IInteractions<M>, IDbQueryForMaster<M>, new()
            where S : IFilter, IViewResourceMS, IDictionaries, IInteractions<S>, new()
        {
            var interactions = slave.Interactions[InteractionMode.Slave];

            foreach (var iter in interactions)
            {
                ctx.SlaveMenuCommands.Add(iter.Value.Command);
                switch (iter.Key)
                {
                    case InteractionType.New:
                        CreateTrigger(iter);
                        break;
                    case InteractionType.Edit:
                        CreateTrigger(iter);
                        break;
                    case InteractionType.NewChild:
                        CreateTrigger(iter);
                        break;
                    case InteractionType.Delete:
                        CreateTrigger(iter);
                        break;
                }
            }
            // A slave type without group interactions leaves SlaveGroupMenuCommands empty.
            if (slave is IGroupInteractions<List<S>>)
            {
                var groupInteractions = ((IGroupInteractions<List<S>>)slave).
                    GroupInteractions[InteractionMode.Slave];
                foreach (var iter in groupInteractions)
                {
                    ctx.SlaveGroupMenuCommands.Add(iter.Value.Command);
                    switch (iter.Key)
                    {
                        case InteractionType.DeleteGroup:
                            CreateTriggerList(iter);
                            break;
                    }
                }
            }
        }



        /// <summary>
        /// Mirrors SetupSlaveInteractions for the master instance, using InteractionMode.Master and
        /// the master command lists.
        /// </summary>
        void SetupMasterInteractions<M, S>(DataGridMasterSlaveViewModelServerPaging<M, S> ctx, M master)
            where M : ISlave<S>, IFilter, IViewResourceMS, IDictionaries, IInteractions<M>, IDbQueryForMaster<M>, new()
            where S : IFilter, IViewResourceMS, IDictionaries, IInteractions<S>, new()
        {
            var interactions = master.Interactions[InteractionMode.Master];
            foreach (var iter in interactions)
            {
                ctx.MasterMenuCommands.Add(iter.Value.Command);
                switch (iter.Key)
                {
                    case InteractionType.New:
                        CreateTrigger(iter);
                        break;
                    case InteractionType.Edit:
                        CreateTrigger(iter);
                        break;
                    case InteractionType.NewChild:
                        CreateTrigger(iter);
                        break;
                    case InteractionType.Delete:
                        CreateTrigger(iter);
                        break;
                }
            }
            // A master type without group interactions leaves MasterGroupMenuCommands empty.
            if (master is IGroupInteractions<List<M>>)
            {
                var groupInteractions = ((IGroupInteractions<List<M>>)master).GroupInteractions[InteractionMode.Master];
                foreach (var iter in groupInteractions)
                {
                    ctx.MasterGroupMenuCommands.Add(iter.Value.Command);
                    switch (iter.Key)
                    {
                        case InteractionType.DeleteGroup:
                            CreateTriggerList(iter);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Listens for the "Raised" event on the interaction object and runs its TriggerAction. The
        /// trigger is attached to this control, so the action's associated FrameworkElement is this
        /// view.
        /// </summary>
        void CreateTrigger<T>(KeyValuePair<InteractionType, InteractionInfo<T>> interaction)
        {
            EventTrigger trigger = new EventTrigger();
            trigger.EventName = "Raised";
            trigger.SourceObject = interaction.Value.Interaction;
            TriggerAction<FrameworkElement> triggerAction = interaction.Value.TriggerAction;
            trigger.Actions.Add(triggerAction);
            trigger.Attach(this);
        }

        /// <summary>
        /// Pairs Interactions[i] with TriggerActions[i] by index, one trigger per pair; the loop
        /// count comes from Interactions, so TriggerActions needs at least that many entries. With
        /// two interactions and two actions, two triggers are attached.
        /// </summary>
        void CreateTriggerList<T>(KeyValuePair<InteractionType, InteractionInfo2<T>> interaction)
        {
            for (int i = 0; i < interaction.Value.Interactions.Count; i++)
            {
                EventTrigger trigger = new EventTrigger();
                trigger.EventName = "Raised";
                // Raised Event function 
                trigger.SourceObject = interaction.Value.Interactions[i];
                TriggerAction<FrameworkElement> triggerAction = interaction.Value.TriggerActions[i];
                trigger.Actions.Add(triggerAction);
                trigger.Attach(this);
            }
        }



        /// <summary>
        /// Backing field for SortIndex, the value required by ISortable.
        /// </summary>
        int sortIndex;
        public int SortIndex
        {
            get
            {
                return sortIndex;
            }

            set
            {
                sortIndex = value;
            }
        }

        private void MasterDataGrid_CopyingRowClipboardContent(
            object sender, DataGridRowClipboardEventArgs e)
        {
            // The grid and the row's clipboard event args go to Tool.RefactorClipboard, which
            // works on the content before it reaches the clipboard.
            Tool.RefactorClipboard(MasterDataGrid, e);
        }

        private void MasterDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // This checks the keyboard state, not e.Key, so any key press while either Ctrl is
            // held switches the grid to cell selection.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MasterDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Returns to full-row selection only when both Ctrl keys are up; releasing one while
            // the other is still held keeps cell mode.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        private void MasterDataGrid_ContextMenu_Closed(
            object sender, RoutedEventArgs e)
        {
            menuOnMasterDataGrid = false;
        }

        private void MasterDataGrid_ContextMenu_Opened(
            object sender, RoutedEventArgs e)
        {
            menuOnMasterDataGrid = true;
        }

        private void MasterDataGrid_PreviewMouseDown(
            object sender, MouseButtonEventArgs e)
        {
            // A mouse press while the context menu is open restores full-row selection, so
            // commands run on whole rows even if Ctrl had switched the grid to cells.
            if (menuOnMasterDataGrid)
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        private void SlaveDataGrid_CopyingRowClipboardContent(
            object sender, DataGridRowClipboardEventArgs e)
        {
            // Same clipboard handling as for the master grid, applied to the slave grid.
            Tool.RefactorClipboard(SlaveDataGrid, e);
        }

        private void SlaveDataGrid_KeyDown(
            object sender, KeyEventArgs e)
        {
            // Same Ctrl check as the master grid: any key press while Ctrl is held switches to
            // cell selection.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SlaveDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void SlaveDataGrid_KeyUp(
            object sender, KeyEventArgs e)
        {
            // Full-row selection returns only when both Ctrl keys are released.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                SlaveDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        private void SlaveDataGrid_ContextMenu_Closed(
            object sender, RoutedEventArgs e)
        {
            // Cleared when the slave context menu closes, so later mouse presses leave the
            // selection unit alone.
            menuOnSlaveDataGrid = false;
        }

        private void SlaveDataGrid_ContextMenu_Opened(
            object sender, RoutedEventArgs e)
        {
            menuOnSlaveDataGrid = true;
        }

        private void SlaveDataGrid_PreviewMouseDown(
            object sender, MouseButtonEventArgs e)
        {
            // Restores full-row selection while the slave context menu is open, mirroring
            // MasterDataGrid_PreviewMouseDown.
            if (menuOnSlaveDataGrid)
            {
                SlaveDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }
}
