/*
 * Exercises the old Clis screens AnimalViewModel, SampleViewModel and TestViewModel without WPF.
 * Screen<T> runs each constructor on an object made beforehand, so a constructor that fails on
 * Mono still leaves a usable screen. The tests then drive activation and the status-bar events,
 * the three refresh events, the cattle selection service's narrowing of its sample and test grids,
 * and EditSampleConfirmation's cloning of the selected sample. A fake IRefreshService counts
 * reloads, and OnThisThread runs dispatcher work inline so its effects show at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using ModelDataAccess;
using Prism.Events;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Xunit;

namespace Enterprise.Tests.Start
{
    /// <summary>
    /// The old Clis version's three screens (cattle, samples, tests) as ClisMainModule builds them:
    /// their activation, the header's Refresh and the grids' selection.
    /// </summary>
    public class ClisOldVersionScreensTests
    {
        public ClisOldVersionScreensTests() => WpfOnMono.Install();

        /// <summary>
        /// Counts the reloads asked of it, in place of the grids' real refresh.
        /// </summary>
        private class Refresh : IRefreshService
        {
            public int Runs;

            public Action RefreshItemSources { get; set; }

            public Task RefreshView(ICollectionView animalView, ICollectionView sampleView, ICollectionView testView)
            {
                Runs++;
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Runs the screen's constructor. Mono has no CollectionViewSource, so there the constructor
        /// stops where it makes the grids' views (CreateFilter2), after its commands and subscriptions.
        /// </summary>
        private static T Screen<T>(IEventAggregator events, IRefreshService refresh) where T : MainViewModelBase
        {
            var scaffolding = new SharedScaffoldingService(new StopwatchService(), new Log4NetService(), null, null);
            // The object is made uninitialized and its constructor is then run on it by
            // reflection. If the constructor throws, the object still holds everything it set
            // before the failure.
            var screen = (T)FormatterServices.GetUninitializedObject(typeof(T));
            try
            {
                // GetConstructors()[0] is taken as the screen's constructor. The arguments are
                // positional, with null where the tests need nothing, and the refresh fake is the
                // eighteenth.
                typeof(T).GetConstructors()[0].Invoke(screen, new object[]
                {
                    new UnityContainer(), events, new Log4NetService(), null, null, null,
                    new AnimalModel(), new SampleModel(), new TestModel(null, null, new Log4NetService(), null, null, null),
                    new AnimalFilterService(null, null, scaffolding), new SampleFilterService(), new TestFilterService(),
                    null, scaffolding, null, null, null, refresh, null, null, null,
                });
            }
            catch (TargetInvocationException e) when (e.InnerException is MissingMethodException)
            {
            }
            return screen;
        }

        [Fact]
        public void CattleScreen_ActivationShowsAndHidesItsStatusBar()
        {
            var events = new EventAggregator();
            var shown = new List<object>();
            // The show event's value is recorded as it is, and the hide event is recorded as
            // "hidden".
            events.GetEvent<ShowStatusBar>().Subscribe(i => shown.Add(i));
            events.GetEvent<HideStatusBar>().Subscribe(o => shown.Add("hidden"));
            var screen = Screen<AnimalViewModel>(events, new Refresh());
            int changes = 0;

            screen.IsActive = true;
            // Subscribed after the activation, so only the deactivation is counted.
            screen.IsActiveChanged += (s, e) => changes++;
            screen.IsActive = false;

            // Activating published ShowStatusBar with 1, then deactivating published
            // HideStatusBar, in that order.
            Assert.Equal(new object[] { 1, "hidden" }, shown);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void RefreshEvents_EachReloadItsOwnScreen()
        {
            // The cattle screen reads its dictionaries on its first load only; this is a later refresh.
            var loaded = typeof(AnimalViewModel).GetField("dictionariesLoaded", BindingFlags.NonPublic | BindingFlags.Static);
            // The static flag is shared by every AnimalViewModel, so its old value is saved here
            // and put back in finally.
            object before = loaded.GetValue(null);
            loaded.SetValue(null, true);
            try
            {
                var events = new EventAggregator();
                Refresh animals = new Refresh(), samples = new Refresh(), tests = new Refresh();
                var screens = new object[]
                {
                    Screen<AnimalViewModel>(events, animals), Screen<SampleViewModel>(events, samples), Screen<TestViewModel>(events, tests),
                };

                events.GetEvent<RefreshSampleDataGridEvent>().Publish(null);
                // Only the sample screen reloaded on its own event, so the runs read 0, 1, 0.
                Assert.Equal(new[] { 0, 1, 0 }, new[] { animals.Runs, samples.Runs, tests.Runs });
                events.GetEvent<RefreshAnimalDataGridEvent>().Publish(null);
                events.GetEvent<RefreshTestDataGridEvent>().Publish(null);
                Assert.Equal(new[] { 1, 1, 1 }, new[] { animals.Runs, samples.Runs, tests.Runs });
                // Prism holds subscriptions weakly by default, so the screens are kept reachable
                // until every event has been published.
                GC.KeepAlive(screens);
            }
            finally
            {
                loaded.SetValue(null, before);
            }
        }
    
        /// <summary>
        /// Runs on the calling thread what the program hands to the WPF dispatcher.
        /// </summary>
        internal class OnThisThread : SharedScaffoldingService, ISharedScaffoldingService
        {
            public OnThisThread()
                : base(new StopwatchService(), new Log4NetService(), new ErrorHandlerService(new Log4NetService()), new SharedReportingService(new Log4NetService()))
            {
            }

            /// <summary>
            /// Only the interface member is replaced, so calls made through
            /// ISharedScaffoldingService run the action at once on the caller's thread.
            /// </summary>
            void ISharedScaffoldingService.UIThread2(Action action) => action();
        }

        [Fact]
        public void CattleGridSelection_NarrowsTheSampleAndTestGrids()
        {
            // Numeric ids: the entities compare by ToString, which is empty for every id with letters.
            var t1 = new Test { Id = 1, TestId = "T1|1" };
            var t2 = new Test { Id = 2, TestId = "T2|1" };
            var s1 = new Sample { Id = 1, LabNr = "17", Tests = new List<Test> { t1 } };
            var s2 = new Sample { Id = 2, LabNr = "18", Tests = new List<Test> { t2 } };
            var adam = new Animal { Id = 1, IdStr = "005000001", Samples = new List<Sample> { s1, s2 } };
            var ewa = new Animal { Id = 2, IdStr = "005000002", Samples = new List<Sample>() };
            var model = new AnimalModel();
            model.Collection.Add(adam);
            model.Collection.Add(ewa);
            // The cattle screen's SelectionService2; its grids' SelectedItem bind SelectedAnimal and
            // SelectedSample, and its sample and test grids show the model's Child and GrandChild.
            var selection = new AnimalGenericSelectionService(model, new OnThisThread());

            // Selecting adam fills Child with both his samples, and GrandChild with the tests of
            // s1, the first of them.
            selection.SelectedAnimal = adam;
            Assert.Equal(new[] { s1, s2 }, model.Child);
            Assert.Equal(new[] { t1 }, model.GrandChild);

            // Selecting a sample replaces GrandChild with that sample's tests.
            selection.SelectedSample = s2;
            Assert.Equal(new[] { t2 }, model.GrandChild);

            // An animal with no samples empties both lists.
            selection.SelectedAnimal = ewa;
            Assert.Empty(model.Child);
            Assert.Empty(model.GrandChild);
        }
    
        [Fact]
        public void EditSample_EditsACloneOfTheSelectedSample()
        {
            var adam = new Animal { Id = 1, IdStr = "005000001" };
            var sample = new Sample { Id = 1, LabNr = "17", Nr = "B-3", Animal = adam, Tests = new List<Test>() };
            var selection = new AnimalGenericSelectionService(new AnimalModel(), new OnThisThread()) { SelectedSample = sample };
            // Only the selection, the scaffolding and a validation service are given; the other
            // arguments stay null.
            var edit = new EditSampleConfirmation(null, selection, null, new OnThisThread(), null, new LabDialogValidationService(new EventAggregator()));

            // Initialization reads the selected sample: SampleOriginal keeps that instance, while
            // Sample becomes a separate copy.
            edit.Initialization();

            Assert.Same(sample, edit.SampleOriginal);
            Assert.NotSame(sample, edit.Sample);
            // SampleId comes from LabNr, AnimalId from the IdStr of the sample's animal, and Nr is
            // carried over into the copy.
            Assert.Equal(new[] { "17", "B-3", "005000001" }, new[] { edit.SampleId, edit.Sample.Nr, edit.AnimalId });
        }
    }
}
