/*
 * Builds a WPF data grid at runtime for any model type M. Init creates a server-paging view model
 * and probes a fresh M instance for optional capabilities. From these it adds column templates and
 * context-menu items to the grid, and interaction commands to the view model's lists. Interactions
 * are wired as Interactivity event triggers on the interaction objects' "Raised" event, attached
 * to this control. Init must run before the control loads, because it registers the Loaded handler
 * that runs the view model's LoadedCommand, and it sets DataContext only at the end. Keyboard and
 * context-menu handlers switch the grid between cell and full-row selection so Ctrl+C can copy a
 * single cell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Unity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Windows.Input;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using System.Threading.Tasks;
using VELRATOR.GraphicsModuleProject.Interfaces;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces
{
    /// <summary>
    /// Interaction logic for DataGridSingle.xaml
    /// </summary>
    public partial class DataGridSingle : UserControl, ISortable
    {
        /// <summary>
        /// Used in Init as the key into the model's ColumnResources, so it has to be set before
        /// Init is called.
        /// </summary>
        public ModelModuleProject.CommonModel.Config.GraphicStyle GraphicStyle { get; set; }



        public DataGridSingle()
        {
            // Starts at 0 until the owner assigns an order through ISortable.
            SortIndex = 0;

            InitializeComponent();
        }

        /// <summary>
        /// Inicjalizuje kolumny, menu i interakcje widoku dla typu M
        /// </summary>
        /// <typeparam name="M"></typeparam>
        /// <param name="container">Kontener Unity</param>
        /// <param name="title">Tytuł widoku</param>
        /// <param name="testData">Czy wygenerwac testowe dane</param>
        /// <param name="pl">Flaga dla języka polskiego</param>
        /// <returns></returns>
        public async Task Init<M>(IUnityContainer container, string title = "Title", bool testData = false, bool pl = false) where M : new()
        {
            DataGridSingleViewModelServerPaging<M> ctx = new DataGridSingleViewModelServerPaging<M>(container, title, null, pl)
            {
                Title = title
            };

            // M is created only to check which optional interfaces the type implements; this
            // instance is never stored or bound to the grid.
            M obj = new M();

            // The three capability checks are independent. A type implementing none of them gets a
            // grid with no added columns, menu items or triggers.
            if (obj is IViewResourceMS)
            {
                IViewResourceMS vrMS = obj as IViewResourceMS;

                //Add columns
                List<ColumnResource> columnResources = vrMS.ColumnResources[GraphicStyle];
                foreach (ColumnResource columnResource in columnResources)
                {
                    // One template column per resource, in list order, appended after any columns
                    // declared in the XAML.
                    DataGridTemplateColumn dc = new DataGridTemplateColumn();
                    dc.HeaderTemplate = columnResource.HeaderTemplate;
                    dc.CellTemplate = columnResource.CellTemplate;
                    dc.CellStyle = columnResource.CellStyle == null ? null : columnResource.CellStyle;

                    MasterDataGrid.Columns.Add(dc);
                }

                //Add submenu items
                List<MenuItem> masterMenuResources = vrMS.MasterMenuResources;
                foreach (MenuItem masterMenuResource in masterMenuResources)
                {
                    MasterDataGridMenu.Items.Add(masterMenuResource);
                }
            }

            if (obj is IInteractions<M>)
            {
                IInteractions<M> interactions = obj as IInteractions<M>;

                SetupMasterInteractions(ctx, interactions);
            }

            if (obj is IGroupInteractions<List<M>>)
            {
                IGroupInteractions<List<M>> groupInteractions = obj as IGroupInteractions<List<M>>;

                SetupMasterGroupInteractions(ctx, groupInteractions);
            }

            // Set before the Loaded handler exists, so the loaded command already sees the
            // test-data choice.
            ctx.TestDataSwitch = testData;

            Loaded += (sender, arg) =>
            {
                // Loading is deferred to the control's Loaded event rather than done inside Init.
                ctx.LoadedCommand.Execute();
            };
            // The grid hands its selected rows to its selection service (the group commands read Selected).
            MasterDataGrid.SelectionChanged += (sender, arg) => ctx.MasterMultiSelectionService?.SelectionChanged.Execute(MasterDataGrid.SelectedItems);

            // Assigned last, after the columns, menu items and triggers are in place.
            DataContext = ctx;
        }


        public int SortIndex { get; set; }



        /// <summary>
        /// Ustawia akcje dla pozycji w menu
        /// </summary>
        /// <typeparam name="M"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="interact"></param>
        private void SetupMasterInteractions<M>(DataGridSingleViewModelServerPaging<M> ctx, IInteractions<M> interact) where M : new()
        {
            //Iteracja po master interacjach
            Dictionary<InteractionType, InteractionInfo<M>> dict = interact.Interactions[InteractionMode.Master];

            // Every master interaction's command goes into MasterMenuCommands in dictionary
            // enumeration order. Only the five listed types also get a trigger; any other type has
            // a command but no trigger.
            foreach (KeyValuePair<InteractionType, InteractionInfo<M>> kvp in dict)
            {
                ctx.MasterMenuCommands.Add(kvp.Value.Command);

                switch (kvp.Key)
                {
                    case InteractionType.New:
                        CreateTrigger<M>(kvp);
                        break;
                    case InteractionType.Edit:
                        CreateTrigger<M>(kvp);
                        break;
                    case InteractionType.NewChild:
                        CreateTrigger<M>(kvp);
                        break;
                    case InteractionType.Delete:
                        CreateTrigger<M>(kvp);
                        break;
                    case InteractionType.Report:
                        CreateTrigger<M>(kvp);
                        break;
                }
            }
        }

        /// <summary>
        /// Listens for "Raised" on the interaction object and runs its TriggerAction. Attaching to
        /// this control makes the control the action's associated element.
        /// </summary>
        private void CreateTrigger<T>(KeyValuePair<InteractionType, InteractionInfo<T>> interaction)
        {
            System.Windows.Interactivity.EventTrigger trigger = new System.Windows.Interactivity.EventTrigger();
            trigger.EventName = "Raised";
            trigger.SourceObject = interaction.Value.Interaction;

            System.Windows.Interactivity.TriggerAction<FrameworkElement> act = interaction.Value.TriggerAction;
            trigger.Actions.Add(act);

            trigger.Attach(this);
        }

        private void SetupMasterGroupInteractions<M>(DataGridSingleViewModelServerPaging<M> ctx, IGroupInteractions<List<M>> interact) where M : new()
        {
            //Iteracja po master interacjach
            Dictionary<InteractionType, InteractionInfo2<List<M>>> dict = interact.GroupInteractions[InteractionMode.Master];

            // Every group command is added to MasterGroupMenuCommands, but only DeleteGroup gets
            // triggers.
            foreach (KeyValuePair<InteractionType, InteractionInfo2<List<M>>> kvp in dict)
            {
                ctx.MasterGroupMenuCommands.Add(kvp.Value.Command);

                switch (kvp.Key)
                {
                    case InteractionType.DeleteGroup:
                        CreateTriggerList<List<M>>(kvp);
                        break;
                }
            }
        }

        /// <summary>
        /// Pairs Interactions and TriggerActions by index: the i-th interaction runs the i-th
        /// action. TriggerActions must therefore hold at least as many entries as Interactions, or
        /// the index lookup fails.
        /// </summary>
        private void CreateTriggerList<T>(KeyValuePair<InteractionType, InteractionInfo2<T>> interaction)
        {
            for (int i = 0; i < interaction.Value.Interactions.Count; i++)
            {
                System.Windows.Interactivity.EventTrigger trigger = new System.Windows.Interactivity.EventTrigger();
                trigger.EventName = "Raised";
                trigger.SourceObject = interaction.Value.Interactions[i];

                System.Windows.Interactivity.TriggerAction<FrameworkElement> act = interaction.Value.TriggerActions[i];
                trigger.Actions.Add(act);

                trigger.Attach(this);
            }
        }


        private void MasterDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Row clipboard content is passed to Tool.RefactorClipboard along with the grid.
            Tool.RefactorClipboard(MasterDataGrid, e);
        }

        //Naprawienie problemu z CTRL + C na komórce
        private void MasterDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // While either Ctrl key is down the grid selects single cells, so Ctrl+C copies the
            // current cell rather than whole rows.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) ||
               Keyboard.IsKeyDown(Key.RightCtrl))
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MasterDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Full-row selection comes back only once both Ctrl keys are up.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) &&
               Keyboard.IsKeyUp(Key.RightCtrl))
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }


        /// <summary>
        /// True between the context menu's Opened and Closed events; read by the mouse-down
        /// handler.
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

        private void MasterDataGrid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A mouse press while the context menu is open puts the grid back into full-row
            // selection, even if cell mode from a Ctrl press was not undone by KeyUp.
            if (menuOnMasterDataGrid)
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }
}
