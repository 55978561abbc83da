/*
 * Opens the application's data and report views inside Prism regions and routes popup events to
 * the popup views. The constructor resolves the event aggregator and region manager from the Unity
 * container, builds one command per view kind, subscribes to toolbar and popup events, and places
 * a confirmation popup and a custom popup into the message region. Each view command builds a
 * server-paged data grid or a report view, adds it to Body under a counter-numbered name,
 * activates it and links the grid's refresh interface into the static command lists of entity
 * types. Header and Body must be assigned before any view command or toolbar rebuild runs, and
 * only one instance may be constructed per process.
 */
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Linq;
using System.Security;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf;
using VELRATOR.PrismModuleProject.Configs;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.SpeciesIdentification.ViewResources;
using VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;
using System.Windows.Controls;
using VELRATOR.GraphicsModuleProject.Wpf.ToolBar;
using VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion;
using VELRATOR.GraphicsModuleProject.Wpf.ReportViewer.Clis;

namespace VELRATOR.PrismModuleProject.AppConfigs.SIApp
{
    public class SIViewsService
    {
        private IUnityContainer container;
        private IEventAggregator eventAggregator;
        private IRegionManager regionManager;

        /// <summary>
        /// Per-kind counters that make each view name in the Body region unique; they only
        /// increase, so the second sample grid opened is named "Sample2" and is never reused.
        /// </summary>
        private int sampleViews = 0;
        private int reportViews = 0;
        private int personViews = 0;
        private int addressViews = 0;
        private int institutionViews = 0;
        private int noteViews = 0;
        private int reportFieldsViews = 0;
        /// <summary>
        /// Holds the most recently built toolbar view; each rebuild replaces it with a new
        /// instance.
        /// </summary>
        private ToolbarView toolbarView;
        /// <summary>
        /// Created once in the constructor and shared by every toolbar view built afterwards, so
        /// toolbar state held in the model survives a rebuild.
        /// </summary>
        private ToolbarModel toolbarModel;

        public SIViewsService(IUnityContainer container)
        {
            this.container = container;
            this.eventAggregator = container.Resolve<IEventAggregator>();
            this.regionManager = container.Resolve<IRegionManager>();

            SampleViewCmd = new AwaitableDelegateCommand(SampleViewAsync, CanSampleViewAsync);
            ReportViewCmd = new DelegateCommand<List<int>>(ReportView, CanReportView);
            PersonViewCmd = new AwaitableDelegateCommand(PersonViewAsync, CanPersonViewAsync);
            InstitutionViewCmd = new AwaitableDelegateCommand(InstitutionViewAsync, CanInstitutionViewAsync);
            NoteViewCmd = new AwaitableDelegateCommand(NoteViewAsync, CanNoteViewAsync);
            ReportFieldViewCmd = new AwaitableDelegateCommand(ReportFieldViewAsync, CanReportFieldViewAsync);
            AddressViewCmd = new AwaitableDelegateCommand(AddressViewAsync, CanAddressViewAsync);

            // On each NewToolbarViewModel event the old toolbar is removed before the new one is
            // added, because both use the fixed region name "ToolbarView" and Prism refuses a
            // second view under a name already in the region. The event payload is ignored.
            this.eventAggregator.GetEvent<NewToolbarViewModel>().Subscribe(o => {
                ToolbarViewDelete();
                ToolbarViewConfig();
            });

            toolbarModel = new ToolbarModel(container, Modal, this);

            // The count is static, so constructing a second SIViewsService anywhere in the process
            // throws here.
            counter++;
            if (counter > 1) { throw new Exception("SIViewsService is singleton"); }

            // The popups are added in this order because the handlers below find them by position:
            // the confirmation popup as the first view, the custom popup as the second.
            var dd = regionManager.Regions[RegionNames.MessageRegion];
            dd.Add(new ConfirmationPopup());
            dd.Add(new CustomPopup());

            // ThreadOption.UIThread makes the handler run on the UI thread even when the event is
            // published from a worker thread, and keepSubscriberReferenceAlive true holds a strong
            // reference, so this service stays subscribed for its whole lifetime.
            eventAggregator.GetEvent<ShowConfirmationPopup>()
                .Subscribe(HandleShowConfirmationPopup, ThreadOption.UIThread, true);

            this.container.Resolve<IEventAggregator>()
                .GetEvent<ShowCustomPopupGreen>()
                .Subscribe(HandleShowCustomPopupGreen, ThreadOption.UIThread, true);

            this.container.Resolve<IEventAggregator>()
                .GetEvent<ShowCustomPopupRed>()
                .Subscribe(HandleShowCustomPopupRed, ThreadOption.UIThread, true);
        }
        /// <summary>
        /// Counts constructed instances across the process for the single-instance check in the
        /// constructor.
        /// </summary>
        private static int counter = 0;
        /// <summary>
        /// Header, Modal and Body are assigned by the caller after construction; Header receives
        /// the toolbar and Body receives every grid and report view.
        /// </summary>
        public IRegion Header { get; set; }
        public IRegion Modal { get; set; }
        public IRegion Body { get; set; }

        /// <summary>
        /// Looks the toolbar up by its fixed name and removes it; any failure, such as Header not
        /// yet being assigned, is shown in a message box instead of propagating to the event
        /// publisher.
        /// </summary>
        private void ToolbarViewDelete()
        {
            try
            {
                var viewName = "ToolbarView";
                var t = Header.GetView(viewName);
                Header.Remove(t);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Builds a fresh toolbar view over the shared model, adds it under the fixed name and
        /// activates it. If a toolbar is already in Header, the Add call fails on the duplicate
        /// name and the error is only shown in a message box.
        /// </summary>
        private void ToolbarViewConfig()
        {
            try
            {
                toolbarView = new ToolbarView();
                toolbarView.Init(toolbarModel);
                var viewName = "ToolbarView";
                Header.Add(toolbarView, viewName);
                var t = Header.GetView(viewName);
                Header.Activate(t);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Initializes the grid first and only then adds it to Body, so a failed Init leaves the
        /// sample counter untouched and the region unchanged.
        /// </summary>
        private async Task SampleView()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 0;
            await v.Init<Sample, SISampleFilter2>(container, "Ekspertyzy", false, true);

            // Prefix increment gives 1 for the first sample grid, so the names run "Sample1",
            // "Sample2", and so on.
            var viewName = nameof(Sample) + (++sampleViews);
            this.Body.Add(v, viewName);
            var t = this.Body.GetView(viewName);
            this.Body.Activate(t);

            // The direct cast throws if the grid's DataContext is not the server-paging view model
            // for this entity and filter pair; the exception reaches SampleViewAsync and is shown
            // there.
            var r = (DataGridSingleViewModelServerPaging<Sample, SISampleFilter2>)v.DataContext;
            var refresh = r as IRefreshUI;
            // The key is built from the view name, e.g. "Sample3ViewRefr", so each sample grid has
            // its own container registration.
            container.RegisterInstance<IRefreshUI>(viewName + "ViewRefr", refresh);

            // Commands2 lists are static, so these commands refresh every sample grid opened so
            // far; nothing here removes entries, so each new grid adds one more.
            Sample.Commands2[0].RefreshObj.Add(refresh);
            Sample.Commands2[1].RefreshObj.Add(refresh);
            Sample.Commands2[2].RefreshObj.Add(refresh);
            Sample.Commands2[3].RefreshObj.Add(refresh);
            SISampleFilter2.Commands2[0].RefreshObj.Add(refresh);

            r.MasterFilter.PrintId("refresh");
        }

        /// <summary>
        /// Opens one report view for a single id; names run "Report1", "Report2" across all calls,
        /// not per list.
        /// </summary>
        private void ReportViewConfig(Int32 item)
        {
            var v = new ReportView(item);
            var viewName = "Report" + (++reportViews);
            this.Body.Add(v, viewName);
            var t = Body.GetView(viewName);
            Body.Activate(t);
        }
        private async Task PersonView()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 1;

            var viewName = "Person" + (++personViews);
            await v.Init<Person, PersonFilter>(container, "Osoba", false, true);

            this.Body.Add(v, viewName);
            var t = this.Body.GetView(viewName);
            this.Body.Activate(t);

            var r = (VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion.DataGridSingleViewModelServerPaging<Person, PersonFilter>)v.DataContext;
            var refresh = r as IRefreshUI;
            container.RegisterInstance<IRefreshUI>("CMPersonViewRefr", refresh);

            Sample.Commands2[0].RefreshObj.Add(refresh);
            Person.Commands2[1].RefreshObj.Add(refresh);
            Person.Commands2[2].RefreshObj.Add(refresh);
            Person.Commands2[3].RefreshObj.Add(refresh);
        }
        private async Task PersonView2()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 1;

            // The person counter is incremented before Init is awaited, so a failed Init still
            // uses up a number and the next grid skips it.
            var viewName = "Person" + (++personViews);
            await v.Init<Person, PersonFilter2>(container, "Osoba", false, true);

            this.Body.Add(v, viewName);
            var t = this.Body.GetView(viewName);
            this.Body.Activate(t);

            var r = (VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion.DataGridSingleViewModelServerPaging<Person, PersonFilter2>)v.DataContext;
            var refresh = r as IRefreshUI;
            // The key is fixed, so Unity keeps only the latest person grid under this name;
            // earlier grids stay open but are no longer resolvable by it.
            container.RegisterInstance<IRefreshUI>("CMPersonViewRefr", refresh);

            // Every grid opened by this class also joins the first sample command's refresh list,
            // so that command refreshes grids of all kinds.
            Sample.Commands2[0].RefreshObj.Add(refresh);
            Person.Commands2[1].RefreshObj.Add(refresh);
            Person.Commands2[2].RefreshObj.Add(refresh);
            Person.Commands2[3].RefreshObj.Add(refresh);

        }
        private async Task AddressView()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 2;
            await v.Init<Address, AddressFilter>(container, "Adresy", false, true);

            var viewName = "Address" + (++addressViews);
            this.Body.Add(v, viewName);
            var p1 = this.Body.GetView(viewName);
            this.Body.Activate(p1);

            var r = (VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion.DataGridSingleViewModelServerPaging<Address, AddressFilter>)v.DataContext;
            var refresh = r as IRefreshUI;
            // Unlike the person, institution, note and report field grids, the address key
            // includes the view name, so "Address1ViewRefr" and "Address2ViewRefr" coexist.
            container.RegisterInstance<IRefreshUI>(viewName + "ViewRefr", refresh);

            Sample.Commands2[0].RefreshObj.Add(refresh);
            Address.Commands2[1].RefreshObj.Add(refresh);
            Address.Commands2[2].RefreshObj.Add(refresh);
            Address.Commands2[3].RefreshObj.Add(refresh);
        }
        private async Task InstitutionView()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 3;
            await v.Init<Institution, InstitutionFilter>(container, "Instytucje", false, true);

            var viewName = "Institutions" + (++institutionViews);
            this.Body.Add(v, viewName);
            var p1 = this.Body.GetView(viewName);
            this.Body.Activate(p1);

            var r = (VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion.DataGridSingleViewModelServerPaging<Institution, InstitutionFilter>)v.DataContext;
            var refresh = r as IRefreshUI;
            container.RegisterInstance<IRefreshUI>("CMInstitutionsViewRefr", refresh);

            Sample.Commands2[0].RefreshObj.Add(refresh);
            Institution.Commands2[1].RefreshObj.Add(refresh);
            Institution.Commands2[2].RefreshObj.Add(refresh);
            Institution.Commands2[3].RefreshObj.Add(refresh);
        }
        /// <summary>
        /// Same steps as the sample grid with the InstitutionFilter2 filter; the refresh key is
        /// fixed, so the latest institution grid replaces earlier registrations.
        /// </summary>
        private async Task InstitutionView2()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 3;
            await v.Init<Institution, InstitutionFilter2>(container, "Instytucje", false, true);

            var viewName = "Institutions" + (++institutionViews);
            this.Body.Add(v, viewName);
            var p1 = this.Body.GetView(viewName);
            this.Body.Activate(p1);

            var r = (VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion.DataGridSingleViewModelServerPaging<Institution, InstitutionFilter2>)v.DataContext;
            var refresh = r as IRefreshUI;
            container.RegisterInstance<IRefreshUI>("CMInstitutionsViewRefr", refresh);

            Sample.Commands2[0].RefreshObj.Add(refresh);
            Institution.Commands2[1].RefreshObj.Add(refresh);
            Institution.Commands2[2].RefreshObj.Add(refresh);
            Institution.Commands2[3].RefreshObj.Add(refresh);
        }
        /// <summary>
        /// Opens a notes grid; the view-opening steps match the other grids, with names "Notes1",
        /// "Notes2" and a fixed refresh key.
        /// </summary>
        private async Task NoteView()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 4;
            await v.Init<Note, NoteFilter>(container, "Uwagi", false, true);

            var viewName = "Notes" + (++noteViews);
            this.Body.Add(v, viewName);
            var p1 = this.Body.GetView(viewName);
            this.Body.Activate(p1);

            var r = (VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion.DataGridSingleViewModelServerPaging<Note, NoteFilter>)v.DataContext;
            var refresh = r as IRefreshUI;
            container.RegisterInstance<IRefreshUI>("CMNotesViewRefr", refresh);

            Sample.Commands2[0].RefreshObj.Add(refresh);
            Note.Commands2[1].RefreshObj.Add(refresh);
            Note.Commands2[2].RefreshObj.Add(refresh);
            Note.Commands2[3].RefreshObj.Add(refresh);
        }
        /// <summary>
        /// Opens a report field grid; names are "ReportFields1", "ReportFields2", and the refresh
        /// key is fixed.
        /// </summary>
        private async Task ReportFieldView()
        {
            var v = new DataGridSingle();
            v.GraphicStyle = GraphicStyle.FirstIteration;
            v.SortIndex = 6;
            await v.Init<ReportField, ReportFieldFilter>(container, "Pola Raportu", false, true);

            var viewName = "ReportFields" + (++reportFieldsViews);
            this.Body.Add(v, viewName);
            var p1 = this.Body.GetView(viewName);
            this.Body.Activate(p1);

            var r = (VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridSingle.NotMandatoryInterfaces.AwaitVersion.DataGridSingleViewModelServerPaging<ReportField, ReportFieldFilter>)v.DataContext;
            var refresh = r as IRefreshUI;
            container.RegisterInstance<IRefreshUI>("CMReportFieldsViewRefr", refresh);

            Sample.Commands2[0].RefreshObj.Add(refresh);
            ReportField.Commands2[1].RefreshObj.Add(refresh);
            ReportField.Commands2[2].RefreshObj.Add(refresh);
            ReportField.Commands2[3].RefreshObj.Add(refresh);
        }


        /// <summary>
        /// Builds the toolbar without removing an existing one, so it suits only the first build;
        /// later rebuilds go through the NewToolbarViewModel event, which removes the old view
        /// first.
        /// </summary>
        public void ToolbarView()
        {
            ToolbarViewConfig();
        }

        public AwaitableDelegateCommand SampleViewCmd { get; set; }
        /// <summary>
        /// Catches every exception from opening the grid and shows its full text, so the awaited
        /// command never ends in a faulted task.
        /// </summary>
        public async Task SampleViewAsync()
        {
            try
            {
                await SampleView();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Always true, so the sample command is never disabled; the other Can methods below do the
        /// same.
        /// </summary>
        bool CanSampleViewAsync()
        {
            return true;
        }

        public DelegateCommand<List<int>> ReportViewCmd { get; set; }
        /// <summary>
        /// Opens one report per id in list order. An exception stops the loop, leaving earlier
        /// reports open; a null list throws on the foreach and is shown in the message box.
        /// </summary>
        public void ReportView(List<int> list)
        {
            try
            {
                foreach (int item in list)
                {
                    ReportViewConfig(item);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        bool CanReportView(List<int> list)
        {
            return true;
        }

        public AwaitableDelegateCommand PersonViewCmd { get; set; }
        /// <summary>
        /// Opens the person grid with PersonFilter2, not PersonFilter.
        /// </summary>
        public async Task PersonViewAsync()
        {
            try
            {
                await PersonView2();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        bool CanPersonViewAsync()
        {
            return true;
        }

        public AwaitableDelegateCommand AddressViewCmd { get; set; }
        public async Task AddressViewAsync()
        {
            try
            {
                await AddressView();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        bool CanAddressViewAsync()
        {
            return true;
        }

        public AwaitableDelegateCommand InstitutionViewCmd { get; set; }
        public async Task InstitutionViewAsync()
        {
            try
            {
                // Opens the institution grid with InstitutionFilter2, not InstitutionFilter.
                await InstitutionView2();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        bool CanInstitutionViewAsync()
        {
            return true;
        }

        public AwaitableDelegateCommand NoteViewCmd { get; set; }
        public async Task NoteViewAsync()
        {
            try
            {
                await NoteView();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        bool CanNoteViewAsync()
        {
            return true;
        }

        public AwaitableDelegateCommand ReportFieldViewCmd { get; set; }
        public async Task ReportFieldViewAsync()
        {
            try
            {
                await ReportFieldView();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        bool CanReportFieldViewAsync()
        {
            return true;
        }


        /// <summary>
        /// Copies the event payload's callback and confirmation onto the first popup's view model,
        /// gives it the container and executes its show command. Any failure, such as the first
        /// view not being a confirmation popup or the payload lacking a member, is swallowed and
        /// nothing is shown.
        /// </summary>
        void HandleShowConfirmationPopup(object c)
        {
            try
            {

                var test2 = regionManager.Regions[RegionNames.MessageRegion].Views.FirstOrDefault() as   VELRATOR.GraphicsModuleProject.Wpf.ConfirmationPopup;
                var test3 = test2.DataContext as   VELRATOR.GraphicsModuleProject.Wpf.ConfirmationPopupViewModel;

                // The payload is read through dynamic binding, so any object with PopupCallback
                // and Confirmation members works; a missing member throws a runtime binder
                // exception, which the empty catch ignores.
                dynamic d = c;
                test3.PopupCallback = d.PopupCallback;
                test3.Confirmation = d.Confirmation;
                test3.Container = container;
                test3.RaiseConfirmationPopupViewCommand.Execute(null);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Takes the second view in the message region, sets its confirmation from the payload and
        /// runs RaiseCustomPopupViewCommand; a payload that is not a Confirmation fails the cast
        /// and is silently ignored.
        /// </summary>
        void HandleShowCustomPopupGreen(object c)
        {
            try
            {
                var test2 = regionManager.Regions[RegionNames.MessageRegion].Views.ElementAt(1) as   VELRATOR.GraphicsModuleProject.Wpf.CustomPopup;
                var test3 = test2.DataContext as   VELRATOR.GraphicsModuleProject.Wpf.CustomPopupViewModel;

                test3.Confirmation = (Confirmation)c;
                test3.RaiseCustomPopupViewCommand.Execute(null);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same steps as the green handler, but it runs RaiseCustomPopupViewCommand2 on the same
        /// custom popup.
        /// </summary>
        void HandleShowCustomPopupRed(object c)
        {
            try
            {
                var test2 = regionManager.Regions[RegionNames.MessageRegion].Views.ElementAt(1) as   VELRATOR.GraphicsModuleProject.Wpf.CustomPopup;
                var test3 = test2.DataContext as   VELRATOR.GraphicsModuleProject.Wpf.CustomPopupViewModel;
                test3.Confirmation = (Confirmation)c;
                test3.RaiseCustomPopupViewCommand2.Execute(null);
            }
            catch (Exception)
            {
            }
        }
    }
}
