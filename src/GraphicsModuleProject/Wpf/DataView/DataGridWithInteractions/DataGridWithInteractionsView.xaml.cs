/*
 * Builds a data grid for an entity type T at run time. Init creates a view model and uses a blank
 * T as a template: its filter goes on the grid's default collection view, it receives that view's
 * Refresh method, and it supplies template columns, context-menu items, menu commands and event
 * triggers. Init then loads rows and sets the view model as DataContext. GraphicStyle selects the
 * column set, so it must be set before Init. The remaining handlers switch between row and cell
 * selection from the Ctrl keys and the context menu's open state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using Prism.Regions;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridWithInteractions
{
    [ViewSortHint("103")]    
    public partial class DataGridWithInteractionsView : UserControl
    {
        private GraphicStyle _GraphicStyle;
        /// <summary>
        /// True while the grid's context menu is open, as set by the menu's Opened and Closed
        /// handlers.
        /// </summary>
        private bool menuOn = false;

        public DataGridWithInteractionsView()
        {
            InitializeComponent();
        }

        public GraphicStyle GraphicStyle
        {
            get
            {
                return _GraphicStyle;
            }
            set
            {
                _GraphicStyle = value;
            }
        }

        public void Init<T>(string title = "Title", List<T> list = null, bool testData = false) where T : ITestEntity<T>, IViewResource, IFilter, IInteractions<T>, new()
        {
            try
            {
                DataGridWithInteractionsViewModel<T> ctx = new DataGridWithInteractionsViewModel<T>();
                ctx.Title = title;
                T temp = new T();
                // The rows are shown through their default view, filtered by T's filter, which
                // the column headers edit.
                var view = CollectionViewSource.GetDefaultView(ctx.Items);
                view.Filter = temp.Filter;
                temp.Refresh = view.Refresh;
                CreateColumns(temp);
                CreateMenu(temp);
                CreateInteractions(temp, ctx);
                CreateDoubleClickInteraction(temp, ctx);
                FeedData(list, testData, ctx);
                // Assigned only after every step above succeeds; if one throws, the catch shows
                // the exception text and the DataContext is not replaced.
                DataContext = ctx;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void CreateDoubleClickInteraction<T>(T temp, DataGridWithInteractionsViewModel<T> ctx) where T : ITestEntity<T>, IViewResource, IFilter, IInteractions<T>, new()
        {
            // Only entity types that also implement ISlaves<T> get the view model's double-click
            // handler.
            var slave = temp as ISlaves<T>;
            if (slave != null)
                MainDataGrid.MouseDoubleClick += ctx.MouseDoubleClick; 
        }

        private static void FeedData<T>(List<T> list, bool testData, DataGridWithInteractionsViewModel<T> ctx) where T : ITestEntity<T>, IViewResource, IFilter, IInteractions<T>, new()
        {
            // Rows load only when exactly one source is chosen: no list with testData true loads
            // test data, and a list with testData false loads real data. A list with testData
            // true, or neither, loads nothing.
            if (list == null && testData)
            {
                ctx.TestData();
            }
            else if (list != null && !testData)
            {
                ctx.RealData(list);
            }
        }

        private void CreateInteractions<T>(T temp, DataGridWithInteractionsViewModel<T> ctx) where T : ITestEntity<T>, IViewResource, IFilter, IInteractions<T>, new()
        {
            // Only Master interactions are used. Each one adds its command to the menu commands,
            // but only New, Edit and NewChild also get an event trigger.
            var interactions = temp.Interactions[InteractionMode.Master];
            foreach (var interaction in interactions)
            {
                ctx.MenuCommands.Add(interaction.Value.Command);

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
                }
            }           
        }

        private void CreateMenu<T>(T temp) where T : ITestEntity<T>, IViewResource, IFilter, IInteractions<T>, new()
        {
            var menuResources = temp.MasterMenuResources;
            foreach (var item in menuResources)
            {
                GridMenu.Items.Add(item);
            }
        }

        private void CreateColumns<T>(T temp) where T : ITestEntity<T>, IViewResource, IFilter, IInteractions<T>, new()
        {
            // The resources are looked up by the current GraphicStyle, and each becomes one
            // template column with its header and cell templates, in list order.
            var columnResources = temp.ColumnResources[GraphicStyle];
            foreach (var resource in columnResources)
            {
                DataGridTemplateColumn column = new DataGridTemplateColumn();
                column.HeaderTemplate = resource.HeaderTemplate;
                column.CellTemplate = resource.CellTemplate;
                MainDataGrid.Columns.Add(column);
            }
        }

        /// <summary>
        /// Builds in code what a XAML event trigger would declare: when the interaction object
        /// raises an event named exactly Raised, the interaction's trigger action runs on this
        /// view.
        /// </summary>
        private void CreateTrigger<T>(KeyValuePair<InteractionType, InteractionInfo<T>> interaction)
        {
            System.Windows.Interactivity.EventTrigger xaml = new System.Windows.Interactivity.EventTrigger();
            xaml.EventName = "Raised";
            xaml.SourceObject = interaction.Value.Interaction;
            TriggerAction<FrameworkElement> action = interaction.Value.TriggerAction;
            xaml.Actions.Add(action);
            xaml.Attach(this);
        }

        #region DataGridActionEvents

        private void MainDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(MainDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Holding either Ctrl key when a key goes down switches to cell selection, which KeyUp
            // undoes.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                MainDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
        }

        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Both Ctrl keys must be up, so while either Ctrl is held, a key release keeps
            // cell selection.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
                MainDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            menuOn = false;
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            menuOn = true;
        }

        private void MainDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A mouse press while the context menu is open restores whole-row selection, even if
            // Ctrl left the grid in cell mode.
            if (menuOn)
                MainDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
        }

        #endregion
    }
}
