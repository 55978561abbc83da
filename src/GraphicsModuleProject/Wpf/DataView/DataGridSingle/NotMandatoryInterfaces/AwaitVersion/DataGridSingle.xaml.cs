/*
 * A WPF user control that shows one server-paged data grid whose columns, context menu entries and
 * command triggers come from the model type M given to Init. Init builds the view model, then
 * probes a fresh instance of M for optional interfaces: view resources, per-item interactions and
 * group interactions. It wires up only the ones that instance implements, hooks loading and
 * selection, and sets the DataContext last. Keyboard and context-menu handlers switch the grid
 * between cell and full-row selection. IsActive is passed on to the DataContext when that object
 * is active-aware.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using Prism;
using Prism.Events;
using Unity;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.GraphicsModuleProject.Interfaces;
using EventTrigger = System.Windows.Interactivity.EventTrigger;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion
{
    /// <summary>
    /// Interaction logic for DataGridSingle.xaml
    /// </summary>
    public partial class DataGridSingle : UserControl, ISortable, IActiveAware
    {
        /// <summary>
        /// Backing field for IsActive; the setter also pushes each new value to the DataContext.
        /// </summary>
        private bool _IsActive;
        /// <summary>
        /// Must be set before Init, because Init uses it as the key into the model's
        /// ColumnResources.
        /// </summary>
        private GraphicStyle _graphicStyle;
        private int _sortIndex;

        public DataGridSingle()
        {
            // initialize by default
            SortIndex = 0;
            InitializeComponent();
        }


        public GraphicStyle GraphicStyle
        {
            get { return _graphicStyle; }
            set { _graphicStyle = value; }
        }

        /// <summary>
        /// Columns and menu items are added to whatever the grid already holds, so each call to
        /// Init extends the existing grid. The title goes both to the view model constructor and to
        /// its Title property.
        /// </summary>
        public async Task Init<M, F>(IUnityContainer container, string title = "Title", bool testData = false, bool pl = false)
            where M : new()
            where F : IFilter, new()
        {
            var ctx = new DataGridSingleViewModelServerPaging<M, F>(container, title, null, pl);
            ctx.Title = title;
            // A separate instance of M is created only to test which optional interfaces the model
            // type implements. It is not shown in the grid.
            M mt;
            mt = new M();

            if (mt is IViewResourceMS)
            {
                var viewResource = mt as IViewResourceMS;

                // Column set for the current GraphicStyle; each resource becomes one template
                // column, in the order the collection yields them.
                var columnResources = viewResource.ColumnResources[GraphicStyle];

                foreach (var columnResource in columnResources)
                {
                    var c = new DataGridTemplateColumn()
                    {
                        HeaderTemplate = columnResource.HeaderTemplate,
                        CellTemplate = columnResource.CellTemplate,
                        CellStyle = columnResource.CellStyle == null ? null : columnResource.CellStyle
                    };

                    MasterDataGrid.Columns.Add(c);
                }

                var ms = viewResource.MasterMenuResources;

                foreach (var accessory in ms)
                {
                    MasterDataGridMenu.Items.Add(accessory);
                }
            }

            if (mt is IInteractions<M>)
            {
                var it = mt as IInteractions<M>;

                this.SetupMasterInteractions<M, F>(ctx, it);
            }

            if (mt is IGroupInteractions<List<M>>)
            {
                var it = mt as IGroupInteractions<List<M>>;

                this.SetupMasterGroupInteractions<M, F>(ctx, it);
            }

            ctx.TestDataSwitch = testData;

            // The load command runs on every Loaded event, and WPF raises Loaded again whenever
            // the control re-enters the visual tree.
            this.Loaded += (sender, arg) =>
            {
                ctx.LoadedCommand.Execute();
            };
            // The grid hands its selected rows to its selection service (the group commands read Selected).
            this.MasterDataGrid.SelectionChanged += (sender, arg) => ctx.MasterMultiSelectionService?.SelectionChanged.Execute(this.MasterDataGrid.SelectedItems);

            // Assigned after the menu commands and triggers are registered, so the view model is
            // fully populated when bindings first resolve.
            this.DataContext = ctx;
        }

        public int SortIndex
        {
            get { return _sortIndex; }
            set { _sortIndex = value; }
        }

        /// <summary>
        /// Every Master interaction's command is added to the menu commands. Triggers are created
        /// only for New, Edit, NewChild, Delete and Report, so any other kind gets a menu command
        /// but no trigger.
        /// </summary>
        private void SetupMasterInteractions<M, F>(DataGridSingleViewModelServerPaging<M, F> ctx, IInteractions<M> interct) where M : new() where F : IFilter, new()
        {
            var gmis = interct.Interactions[InteractionMode.Master];

            foreach (var gmi in gmis)
            {
                ctx.MasterMenuCommands.Add(gmi.Value.Command);

                switch (gmi.Key)
                {
                    case InteractionType.New:
                        this.CreateTrigger<M>(gmi);
                        break;
                    case InteractionType.Edit:
                        this.CreateTrigger<M>(gmi);
                        break;
                    case InteractionType.NewChild:
                        this.CreateTrigger<M>(gmi);
                        break;
                    case InteractionType.Delete:
                        this.CreateTrigger<M>(gmi);
                        break;
                    case InteractionType.Report:
                        this.CreateTrigger<M>(gmi);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Attaches an Interactivity EventTrigger to this control that listens for the "Raised"
        /// event on the interaction object. When TriggerAction is null, the trigger is built but
        /// never attached, so raising the interaction does nothing here.
        /// </summary>
        private void CreateTrigger<T>(KeyValuePair<InteractionType, InteractionInfo<T>> interaction)
        {
            EventTrigger et = new EventTrigger();

            et.EventName = "Raised";

            et.SourceObject = interaction.Value.Interaction;

            if (interaction.Value.TriggerAction != null)
            {
                var ta = interaction.Value.TriggerAction;

                et.Actions.Add(ta);

                et.Attach(this);
            }
        }

        /// <summary>
        /// Group commands are all added to the group menu, but only DeleteGroup gets triggers.
        /// </summary>
        private void SetupMasterGroupInteractions<M, F>(DataGridSingleViewModelServerPaging<M, F> ctx, IGroupInteractions<List<M>> interct) where M : new() where F : IFilter, new()
        {
            var gmis = interct.GroupInteractions[InteractionMode.Master];

            foreach (var gmi in gmis)
            {
                ctx.MasterGroupMenuCommands.Add(gmi.Value.Command);

                switch (gmi.Key)
                {
                    case InteractionType.DeleteGroup:
                        this.CreateTriggerList<List<M>>(gmi);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Pairs Interactions[i] with TriggerActions[i] by index and attaches one trigger per pair.
        /// TriggerActions therefore needs at least as many entries as Interactions.
        /// </summary>
        private void CreateTriggerList<T>(KeyValuePair<InteractionType, InteractionInfo2<T>> interaction)
        {
            for (int i = 0; i < interaction.Value.Interactions.Count; i++)
            {
                EventTrigger et = new EventTrigger();

                et.EventName = "Raised";

                et.SourceObject = interaction.Value.Interactions[i];

                var ta = interaction.Value.TriggerActions[i];

                et.Actions.Add(ta);

                et.Attach(this);
            }
        }

        /// <summary>
        /// Clipboard content for each copied row is handed to Tool.RefactorClipboard together with
        /// the grid.
        /// </summary>
        private void MasterDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(this.MasterDataGrid, e);
        }

        private void MasterDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Holding either Ctrl key switches to cell selection. KeyUp restores full-row
            // selection only once both Ctrl keys are up.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                this.MasterDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MasterDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                this.MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        /// <summary>
        /// True while the grid's context menu is open; set by the Opened and Closed handlers below.
        /// </summary>
        bool menuOnMasterDataGrid = false;

        private void MasterDataGrid_ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            menuOnMasterDataGrid = false;
        }

        private void MasterDataGrid_ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            menuOnMasterDataGrid = true;
        }

        /// <summary>
        /// A mouse press while the context menu is open puts the grid back into full-row selection,
        /// undoing a cell mode left over from Ctrl.
        /// </summary>
        private void MasterDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (menuOnMasterDataGrid)
            {
                this.MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        #region IActiveAware
        public bool IsActive
        {
            get { return _IsActive; }
            // The value is stored and forwarded only when the DataContext implements IActiveAware.
            // IsActiveChanged is not raised here.
            set
            {
                _IsActive = value;

                var context = this.DataContext as IActiveAware;

                if (context != null) context.IsActive = value;
            }
        }

        /// <summary>
        /// Starts with an empty delegate so that raising it needs no null check.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };
        #endregion
    }
}
