using VELRATOR.GraphicsModuleProject.Interfaces;
using VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetail.AwaitVersion;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Prism.Mvvm;
using Prism.Commands;
using Unity;
namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetail
{
    /// <summary>
    /// Логика взаимодействия для DataGridMasterSlaveDetailView.xaml
    /// </summary>
    public partial class DataGridMasterSlaveDetailView : UserControl, ISortable
    {
        private GraphicStyle _graphicStyle;
        private int _sortIndex;

        /// <summary>
        /// Each flag is true only between its context menu's Opened and Closed events.
        /// PreviewMouseDown on the matching grid reads it.
        /// </summary>
        private bool menuOnMasterDataGrid = false;
        private bool menuOnSlaveDataGrid = false;
        private bool menuOnDetailDataGrid = false;

        public DataGridMasterSlaveDetailView()
        {
           
            // SortIndex starts at 0 before the XAML is loaded and is only stored here, to satisfy
            // ISortable.
            SortIndex = 0;
            InitializeComponent();
        }

        public GraphicStyle GraphicStyle
        {
            get { return _graphicStyle; }
            set
            {
                _graphicStyle = value;
            }
        }

        /// <summary>
        /// В метод Init входят:
        /// 
        /// 1) контекст представления container
        /// 2) Заголовок представления title
        /// </summary>
        /// <param name="container"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public async Task Init<M, S,D>(IUnityContainer container, string title = "Title",bool testData = false)
            where M : ITestEntity<M>, ISlave<S>, IViewResource, IFilter, IDictionaries, IInteractions<M>, IRefreshModel<M>,IDbQueryForMaster<M>, new()
            where S : ITestEntity<S>, ISlave<D>, IViewResource, IFilter, IDictionaries, IInteractions<S>, IRefreshModel<S>, new()
            where D : ITestEntity<D>, IViewResource, IFilter, IDictionaries, IInteractions<D>, IRefreshModel<D>, new()
        {
            // Builds columns, menus and triggers for the three grids from fresh instances of M, S
            // and D, then hands the view model to the view as its DataContext.
            var ctx = new DataGridMasterSlaveDetailViewModelServerPaging<M,S,D>(container, title);
            ctx.Title = title;
            M master = new M();
            // GraphicStyle selects which column set each model returns, so it must be set before
            // Init. Columns are appended and never cleared, so a second Init on the same view adds
            // a duplicate set to each grid.
            List<ColumnResource> masterColumns = master.ColumnResources[GraphicStyle];
            foreach (var columnResource in masterColumns)
            {
                // With AutoGenerateColumns off in the XAML, these template columns are the only
                // columns the master grid shows.
                DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
                dataGridTemplateColumn.HeaderTemplate = columnResource.HeaderTemplate;
                dataGridTemplateColumn.CellTemplate = columnResource.CellTemplate;
                // The direct cast means a non-null cell style of any type other than Style throws
                // InvalidCastException here.
                dataGridTemplateColumn.CellStyle = (Style)columnResource.CellStyle;
                MasterDataGrid.Columns.Add(dataGridTemplateColumn);
            }

            S slave = new S();
            List<ColumnResource> slaveColumns = slave.ColumnResources[GraphicStyle];
            foreach (var columnResource in slaveColumns)
            {
                DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
                dataGridTemplateColumn.HeaderTemplate = columnResource.HeaderTemplate;
                dataGridTemplateColumn.CellTemplate = columnResource.CellTemplate;
                dataGridTemplateColumn.CellStyle = (Style)columnResource.CellStyle;
                SlaveDataGrid.Columns.Add(dataGridTemplateColumn);
            }

            D detail = new D();
            List<ColumnResource> detailColumns = detail.ColumnResources[GraphicStyle];
            foreach (var columnResource in detailColumns)
            {
                DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
                dataGridTemplateColumn.HeaderTemplate = columnResource.HeaderTemplate;
                dataGridTemplateColumn.CellTemplate = columnResource.CellTemplate;
                dataGridTemplateColumn.CellStyle = (Style)columnResource.CellStyle;
                DetailDataGrid.Columns.Add(dataGridTemplateColumn);
            }

            // Each model fills only the context menu of its own level, and items are added in list
            // order.
            List<MenuItem> masterMenu = master.MasterMenuResources;
            foreach (var elem in masterMenu)
            {
                MasterDataGridMenu.Items.Add(elem);
            }
            List<MenuItem> slaveMenu = slave.SlaveMenuResources;
            foreach (var elem in slaveMenu)
            {
                SlaveDataGridMenu.Items.Add(elem); 
            }
            List<MenuItem> detailMenu = detail.DetailMenuResources;
            foreach (var elem in detailMenu)
            {
                DetailDataGridMenu.Items.Add(elem);
            }

            // Wiring runs before DataContext is set, filling the ctx command lists in the order
            // master, slave, detail.
            SetupMasterInteractions(ctx, master);
            SetupSlaveInteractions(ctx, slave);
            SetupDetailInteractions(ctx, detail);

            // Set before the Loaded handler is hooked, so the first load command sees the chosen
            // test-data mode.
            ctx.TestDataSwitch = testData; 
            // The load command runs on every Loaded event, and WPF raises Loaded again whenever
            // the view is re-added to the visual tree. If Init runs after the view has already
            // loaded, nothing loads until the next Loaded.
            Loaded += (sender,arg) => ctx.LoadedCommand.Execute();
            // Each grid hands its selected rows to its selection service: UpdateSlave narrows the
            // grid below it, and the group commands read Selected.
            MasterDataGrid.SelectionChanged += (sender, arg) => ctx.MasterMultiSelectionService?.SelectionChanged.Execute(MasterDataGrid.SelectedItems);
            SlaveDataGrid.SelectionChanged += (sender, arg) => ctx.SlaveMultiSelectionService?.SelectionChanged.Execute(SlaveDataGrid.SelectedItems);
            DetailDataGrid.SelectionChanged += (sender, arg) => ctx.DetailMultiSelectionService?.SelectionChanged.Execute(DetailDataGrid.SelectedItems);
            DataContext = ctx;
        }

        /// <summary>
        /// Спускаемся от ViewModel к Model - представляющую модель модуля данных и, устанавливаем триггеры и
        /// выполняемые команды для каждого метода, которые хранятся в словаре model.Interactions
        /// Словарь interactions имеет ключ - тип метода(new, edit, newChild, delete) и значение - комплект триггера и
        /// команды. Управление вызовом методов осуществляется не из кода, а на языке XAML в представлении
        /// </summary>
        /// <typeparam name="M"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <typeparam name="D"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="detail"></param>
        void SetupDetailInteractions<M, S, D>(DataGridMasterSlaveDetailViewModelServerPaging<M, S, D> ctx, D detail)
            where M : ITestEntity<M>, ISlave<S>, IViewResource, IFilter, IDictionaries, IInteractions<M>, IRefreshModel<M>,IDbQueryForMaster<M>, new()
            where S : ITestEntity<S>, ISlave<D>, IViewResource, IFilter, IDictionaries, IInteractions<S>, IRefreshModel<S>, new()
            where D : ITestEntity<D>, IViewResource, IFilter, IDictionaries, IInteractions<D>, IRefreshModel<D>, new()
        {
            // Same rule as the master wiring, keyed by InteractionMode.Detail, with commands going
            // to DetailMenuCommands.
            Dictionary<InteractionType, InteractionInfo<D>> methodTypeDictionary = detail.Interactions[InteractionMode.Detail];
            foreach (var method in methodTypeDictionary)
            {
                ctx.DetailMenuCommands.Add(method.Value.Command);
                switch (method.Key)
                {
                    case InteractionType.New:

                        CreateTrigger(method);
                        break;

                    case InteractionType.Edit:

                        CreateTrigger(method);
                        break;

                    case InteractionType.NewChild:

                        CreateTrigger(method);
                        break;

                    case InteractionType.Delete:

                        CreateTrigger(method);
                        break;
                }
            }

            // As with the master, group wiring applies only when the detail model implements the
            // list form of IGroupInteractions.
            IGroupInteractions<List<D>> groupDetailTypeList = detail as IGroupInteractions<List<D>>;
            if (groupDetailTypeList != null)
            {
                Dictionary<InteractionType, InteractionInfo2<List<D>>> methodTypeDictionary2 = groupDetailTypeList.GroupInteractions[InteractionMode.Detail];
                foreach (var method in methodTypeDictionary2)
                {
                    ctx.DetailGroupMenuCommands.Add(method.Value.Command);
                    switch (method.Key)
                    {
                        case InteractionType.DeleteGroup:

                            CreateTriggerList(method);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Спускаемся от ViewModel к Model - представляющую модель модуля данных и, устанавливаем триггеры и
        /// выполняемые команды для каждого метода, которые хранятся в словаре model.Interactions
        /// Словарь interactions имеет ключ - тип метода(new, edit, newChild, delete) и значение - комплект триггера и
        /// команды. Управление вызовом методов осуществляется не из кода, а на языке XAML в представлении
        /// </summary>
        /// <typeparam name="M"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <typeparam name="D"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="slave"></param>
        void SetupSlaveInteractions<M,S,D>(DataGridMasterSlaveDetailViewModelServerPaging<M,S,D> ctx, S slave)
            where M : ITestEntity<M>, ISlave<S>, IViewResource, IFilter, IDictionaries, IInteractions<M>, IRefreshModel<M>, IDbQueryForMaster<M>, new()
            where S : ITestEntity<S>, ISlave<D>, IViewResource, IFilter, IDictionaries, IInteractions<S>, IRefreshModel<S>, new()
            where D : ITestEntity<D>, IViewResource, IFilter, IDictionaries, IInteractions<D>, IRefreshModel<D>, new()
        {
            // Same rule as the master wiring, keyed by InteractionMode.Slave, with commands going
            // to SlaveMenuCommands.
            Dictionary<InteractionType, InteractionInfo<S>> methodTypeDictionary = slave.Interactions[InteractionMode.Slave];
            foreach (var method in methodTypeDictionary)
            {
                ctx.SlaveMenuCommands.Add(method.Value.Command);
                switch (method.Key)
                {
                    case InteractionType.New:

                        CreateTrigger(method);
                        break;
                    case InteractionType.Edit:

                        CreateTrigger(method);
                        break;
                    case InteractionType.NewChild:

                        CreateTrigger(method);
                        break;
                    case InteractionType.Delete:

                        CreateTrigger(method);
                        break;
                }
            }
            // As with the master, group wiring applies only when the slave model implements the
            // list form of IGroupInteractions.
            IGroupInteractions<List<S>> groupSlaveTypeList = slave as IGroupInteractions<List<S>>;
            if(groupSlaveTypeList != null)
            {
                Dictionary<InteractionType, InteractionInfo2<List<S>>> methodSlaveGroup = groupSlaveTypeList.GroupInteractions[InteractionMode.Slave];
                foreach (var method in methodSlaveGroup)
                {
                    ctx.SlaveGroupMenuCommands.Add(method.Value.Command);
                    switch (method.Key)
                    {
                        case InteractionType.DeleteGroup:

                            CreateTriggerList(method);
                            break;
                    }
                }
            }

            
        }

        /// <summary>
        /// Спускаемся от ViewModel к Model - представляющую модель модуля данных и, устанавливаем триггеры и
        /// выполняемые команды для каждого метода, которые хранятся в словаре model.Interactions
        /// Словарь interactions имеет ключ - тип метода(new, edit, newChild, delete) и значение - комплект триггера и
        /// команды. Управление вызовом методов осуществляется не из кода, а на языке XAML в представлении
        /// </summary>
        /// <typeparam name="M"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <typeparam name="D"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="master"></param>
        void SetupMasterInteractions<M,S,D>(DataGridMasterSlaveDetailViewModelServerPaging<M,S,D> ctx, M master)
            where M : ITestEntity<M>, ISlave<S>, IViewResource, IFilter, IDictionaries, IInteractions<M>, IRefreshModel<M>, IDbQueryForMaster<M>, new()
            where S : ITestEntity<S>, ISlave<D>, IViewResource, IFilter, IDictionaries, IInteractions<S>, IRefreshModel<S>, new()
            where D : ITestEntity<D>, IViewResource, IFilter, IDictionaries, IInteractions<D>, IRefreshModel<D>, new()
        {


            // Every entry's command goes into MasterMenuCommands whatever its key. Only New, Edit,
            // NewChild and Delete also get a trigger, so any other key adds a command with no
            // trigger. The model must supply an entry for InteractionMode.Master.
            Dictionary<InteractionType, InteractionInfo<M>> methodTypeDictionary = master.Interactions[InteractionMode.Master];
            foreach (var method in methodTypeDictionary)
            {
                ctx.MasterMenuCommands.Add(method.Value.Command);
                switch (method.Key)
                {
                    case InteractionType.New:

                        CreateTrigger(method);
                        break;
                    case InteractionType.Edit:

                        CreateTrigger(method);
                        break;
                    case InteractionType.NewChild:

                        CreateTrigger(method);
                        break;
                    case InteractionType.Delete:

                        CreateTrigger(method);
                        break;
                }

            }

            // A model that does not implement IGroupInteractions over a list of its own type skips
            // group wiring entirely. Among group entries only DeleteGroup gets triggers, but every
            // entry's command is still added to MasterGroupMenuCommands.
            IGroupInteractions<List<M>> groupMasterList = master as IGroupInteractions<List<M>>;
            if (groupMasterList != null)
            {
                Dictionary<InteractionType, InteractionInfo2<List<M>>> methodMasterGroup = groupMasterList.GroupInteractions[InteractionMode.Master];
                foreach (var method in methodMasterGroup)
                {
                    ctx.MasterGroupMenuCommands.Add(method.Value.Command);
                    switch (method.Key)
                    {
                        case InteractionType.DeleteGroup:

                            CreateTriggerList(method);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Метод CreateTrigger, отслеживает интерфейсы триггеров, вызывающих внутренний метод после приема события.
        /// Цепочка вызова триггеров при событии: от представления View окна, через ViewModel,  спускаемся to model, где содержитяс
        /// закрытый интерфейс ITriggerAction взаимодействий (interaction) с DataView, интерфейс вызывает внутренний метод ITriggerAction
        /// интерфейсы из представления в модели, например New, Edit, NewChild, Delete и Refresh - по мере развития функционала могут вызываться
        /// другие методы представления
        /// </summary>
        /// <typeparam name="T">impelementiert type of Slave or Master by CreateTrigger methods</typeparam>
        /// <param name="interaction">KeyValuePair: Methodtype and ModelInteraction</param>
        void CreateTrigger<T>(KeyValuePair<InteractionType, InteractionInfo<T>> interaction)
        {
            System.Windows.Interactivity.EventTrigger trigger = new System.Windows.Interactivity.EventTrigger();
            trigger.EventName = "Raised";
            // The trigger listens on the model's interaction object rather than on a control in
            // this view, so "Raised" must name an event that object exposes.
            trigger.SourceObject = interaction.Value.Interaction;
            // The action runs with this view as its associated element, because the trigger is
            // attached to the view itself. It is not added to the view's Interaction.Triggers
            // collection.
            TriggerAction<FrameworkElement> action = interaction.Value.TriggerAction;
            //private interface in Model
            trigger.Actions.Add(action); //выполнение OnEvent(object obj) после получения события от триггера TriggerAction
            //в методе Edit -контексте слоя ViewModel и уже между моделью и представлением событие вызывает внутренник метод
            //NewModal, DeleteModal, etc. - всё это делается в модели
            trigger.Attach(this);

        }

        /// <summary>
        /// Метод CreateTriggerList создает список мгновенных событий Raised, прием которых вызывает метод в
        /// интерфейс ITriggerActionList в модели, т.е. создает список (list) триггеров типа TriggerAction каждый из которых
        /// обслуживаетс внутренний метод, которые получает параметры для дальнейшего вызова внутренних методов модели,
        /// реализующей собственно запрограммированный функционал
        /// </summary>
        /// <typeparam name="T">Generic type T for TriggerActionList  model'a interface in methods CreateTriggerList</typeparam>
        /// <param name="interaction">KeyValuePair: Methodtype и ModelInteraction</param>
        void CreateTriggerList<T>(KeyValuePair<InteractionType, InteractionInfo2<T>> interaction)
        {
            // Interactions and TriggerActions are parallel lists matched by index, so
            // TriggerActions must hold at least as many entries as Interactions. Each pair gets
            // its own trigger on the "Raised" event, and an empty Interactions list creates no
            // trigger.
            for (int i = 0; i < interaction.Value.Interactions.Count; i++)
            {
                System.Windows.Interactivity.EventTrigger trigger = new System.Windows.Interactivity.EventTrigger();
                trigger.EventName = "Raised";
                // Each trigger here is attached to this view separately, so a group interaction
                // with several entries gives the view several independent triggers.
                trigger.SourceObject = interaction.Value.Interactions[i];
                TriggerAction<FrameworkElement> action = interaction.Value.TriggerActions[i];
                //private interface in Model
                trigger.Actions.Add(action); //выполнение OnEvent(object obj) после получения события от триггера TriggerAction
                //в методе Edit -контексте слоя ViewModel и уже между моделью и представлением событие вызывает внутренник метод
                //NewModal, DeleteModal, etc. - всё это делается в модели
                trigger.Attach(this);
            }
           
        }
     
        /// <summary>
        /// https://stackoverflow.com/questions/5239005/how-to-select-entire-row-in-a-wpf-datagrid-cell
        /// Следующий код отключает выбор целой строки при копировании в буфер обмена и таким образом выделерся только
        /// ячейка, содержащая значение.
        /// </summary>

        private void MasterDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Raised once for each row being copied, which lets the clipboard content be reshaped
            // per row.
            Tool.RefactorClipboard(MasterDataGrid,e);
        }

        private void MasterDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Holding either Ctrl key when a key goes down switches the grid to cell selection.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MasterDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release while both Ctrl keys are up returns the grid to full-row
            // selection.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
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
            // While this grid's context menu is open, a mouse press puts the grid back into
            // full-row selection, even if Ctrl had switched it to cell selection.
            if (menuOnMasterDataGrid)
            {
                MasterDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;

            }
        }
        /*---Slave---*/
        private void SlaveDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(SlaveDataGrid,e);
        }

        private void SlaveDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Same Ctrl handling as the master grid, applied to the slave grid.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SlaveDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void SlaveDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                SlaveDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }

        }

        private void SlaveDataGrid_ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            menuOnSlaveDataGrid = false;
        }

        private void SlaveDataGrid_ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            menuOnSlaveDataGrid = true;
        }

        private void SlaveDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same context-menu rule as the master grid, applied to the slave grid.
            if (menuOnSlaveDataGrid)
            {
                SlaveDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;

            }
        }
        /*---Detail---*/
        private void DetailDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(DetailDataGrid,e);
        }

        private void DetailDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Same Ctrl handling as the master grid, applied to the detail grid.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                DetailDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void DetailDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                DetailDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }

        }

        private void DetailDataGrid_ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            menuOnDetailDataGrid = false;
        }

        private void DetailDataGrid_ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            menuOnDetailDataGrid = true;
        }

        private void DetailDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same context-menu rule as the master grid, applied to the detail grid.
            if (menuOnDetailDataGrid)
            {
                DetailDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;

            }
        }

        public int SortIndex
        {
            get { return _sortIndex; }
            set
            {
               _sortIndex = value;
            }
        }   
    }
}
