/*
 * Tests of how the Clis application starts and is wired, run with no database or window. The boot
 * tests create a Boot from a full type name or from the App.config setting. The module tests build
 * a fresh UnityContainer, initialize modules on it and check which registrations give shared or
 * new instances, inside KeepingTheLogRoot so appenders the modules add to log4net are removed
 * afterwards. The export test writes rows through named IExportType registrations using the Export
 * and ByHeader helpers. The rest cover import duplicates, CSV header reading and, through the
 * Screen subclass, MainViewModelBase's loading and export message.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using log4net.Repository.Hierarchy;
using ModelDataAccess;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Unity;
using VELRATOR.Interfaces.Service;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.Common;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Xunit;

namespace Enterprise.Tests.Start
{
    /// <summary>
    /// The Clis application as its boot joins it: the boot App.config names, the modules'
    /// registrations, the old version's exports and its screens' shared view-model logic.
    /// </summary>
    public class ClisAppTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so WpfOnMono.Install runs before each one.
        /// </summary>
        public ClisAppTests() => WpfOnMono.Install();

        /// <summary>
        /// For each of the four boots, Boot.Create must give an object whose full type name is
        /// exactly the one passed in.
        /// </summary>
        [Theory]
        [InlineData("VELRATOR.PrismModuleProject.AppConfigs.ClisApp.ClisBoot")]
        [InlineData("VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.ClisBootOldVersion")]
        [InlineData("VELRATOR.PrismModuleProject.AppConfigs.InventoryApp.InventoryBoot")]
        [InlineData("VELRATOR.PrismModuleProject.AppConfigs.SIApp.SIBoot")]
        public void BootSetting_CreatesTheNamedBoot(string name)
        {
            Assert.Equal(name, Boot.Create(name).GetType().FullName);
        }

        [Fact]
        public void AppConfig_StartsTheClisBoot()
        {
            // This reads the appSettings of the configuration file belonging to the assembly that
            // holds Boot, so the "Boot" key there must name ClisBoot.
            var settings = ConfigurationManager.OpenExeConfiguration(typeof(Boot).Assembly.Location).AppSettings.Settings;
            Assert.IsType<ClisBoot>(Boot.Create(settings["Boot"].Value));
        }

        [Fact]
        public void BootSetting_UnknownNameFails()
        {
            // An unknown name must throw TypeLoadException rather than give null or some default
            // boot.
            Assert.Throws<TypeLoadException>(() => Boot.Create("VELRATOR.PrismModuleProject.AppConfigs.NoSuchBoot"));
        }

        /// <summary>
        /// The modules' log watcher puts an appender on log4net's root; each test takes its own off.
        /// </summary>
        private static void KeepingTheLogRoot(Action action)
        {
            // log4net's default repository is cast to Hierarchy to reach the root logger and its
            // appender list.
            var root = ((Hierarchy)log4net.LogManager.GetRepository()).Root;
            // This snapshot of the root's appenders marks what was there before, so anything
            // beyond it afterwards was added by the action.
            var before = root.Appenders.ToArray();
            try
            {
                action();
            }
            finally
            {
                // In the finally, appenders added by the action are removed even when an assertion
                // failed; ToArray copies the list, so the removals do not change the sequence
                // being enumerated.
                foreach (var added in root.Appenders.ToArray().Except(before))
                    root.RemoveAppender(added);
            }
        }

        [Fact]
        public void ServicesModule_RegistersOneSelectionPerViewAndRole() => KeepingTheLogRoot(() =>
        {
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            new ServicesModule(container).Initialize();

            var cattle = container.Resolve<IMultiSelectionService<Animal>>("CattleMaster");
            // For one name, "CattleMaster", each resolve gives the same instance, while another
            // name gives a different one, so each view and role has its own selection.
            Assert.Same(cattle, container.Resolve<IMultiSelectionService<Animal>>("CattleMaster"));
            Assert.NotSame(cattle, container.Resolve<IMultiSelectionService<Animal>>("SampleDetail"));
            Assert.NotNull(container.Resolve<IMultiSelectionService<Test>>("TestMaster"));
            // SampleStats is resolved with no name, through the default registration.
            Assert.NotNull(container.Resolve<IMultiSelectionService<SampleStats>>());
            Assert.Same(container.Resolve<ILogModelService>(), container.Resolve<ILogModelService>());
        });

        [Fact]
        public void OldVersionSharedServices_AreOneEachWhereTheViewsShareThem() => KeepingTheLogRoot(() =>
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Prism.Logging.ILoggerFacade>(new Log4NetService());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            new SharedServicesModule(container).Initialize();

            Assert.Same(container.Resolve<ISharedScaffoldingService>(), container.Resolve<ISharedScaffoldingService>());
            // The scaffolding service is one shared instance, while each resolve of the stopwatch
            // service gives a new one.
            Assert.NotSame(container.Resolve<IStopwatchService>(), container.Resolve<IStopwatchService>());
            Assert.IsType<FtpService>(container.Resolve<IOutputService>());
        });

        [Fact]
        public void OldVersionTestScreen_EditsTheSampleAndTestSelectedThere() => KeepingTheLogRoot(() =>
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Prism.Logging.ILoggerFacade>(new Log4NetService());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            new SharedServicesModule(container).Initialize();
            new ModelServicesModule(container).Initialize();

            // The test screen's edit dialogs are taken by their registration name.
            var edit = container.Resolve<IEditDialogsService>("TestViewEditDialogs");
            // Selection reads two private fields by reflection: the named template field of
            // EditDialogsService, then the selection field of AbstractTemplete<T> on that
            // template. If either field is renamed, GetField gives null and the test fails.
            object Selection<T>(string template) where T : class => typeof(AbstractTemplete<T>)
                .GetField("selection", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(typeof(EditDialogsService).GetField(template, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(edit));
            var testSelection = container.Resolve<ITestGenericSelectionService>();
            // Both templates must hold the very instance the container gives for
            // ITestGenericSelectionService, so samples and tests picked on that screen share one
            // selection.
            Assert.Same(testSelection, Selection<Sample>("sampleDatabaseOperationService"));
            Assert.Same(testSelection, Selection<Test>("testDatabaseOperationService"));
        });

        /// <summary>
        /// QueryForMaster(0, 10) must fault rather than complete with an empty page.
        /// </summary>
        [Fact]
        public async Task DbStatistics_AFailedPageQueryFaultsInsteadOfGivingNoPage()
        {
            // No database is reachable here, so the page query fails.
            await Assert.ThrowsAnyAsync<Exception>(() => new SampleStats().QueryForMaster(0, 10));
        }

        private static async Task<string[]> Export<T>(IUnityContainer container, string name, params T[] rows)
            where T : VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.IStringTableConverter
        {
            // A GUID in the file name keeps each export in a file of its own.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // A null name resolves the default IExportType<T> registration, which is how animals
            // are exported below.
            var export = container.Resolve<IExportType<T>>(name);
            export.Initialize(file);
            export.WriteHeader();
            foreach (var row in rows) export.WriteObjAsRow(row);
            // DisposeAsync is awaited before the read, so the exporter has finished with the file
            // first.
            await export.DisposeAsync();
            var lines = File.ReadAllLines(file);
            File.Delete(file);
            return lines;
        }

        /// <summary>Each cell of the row under its caption; a row of another length fails.</summary>
        private static Dictionary<string, string> ByHeader(string header, string row)
        {
            // Every comma splits, so a cell holding a comma would shift the cells after it, which
            // the length check then reports; captions must also be unique, or ToDictionary throws.
            var captions = header.Split(',');
            var cells = row.Split(',');
            Assert.Equal(captions.Length, cells.Length);
            return captions.Zip(cells, (h, c) => new { h, c }).ToDictionary(x => x.h, x => x.c);
        }

        [Fact]
        public async Task OldVersionExports_WriteTheSelectedRowsUnderTheirHeader()
        {
            var container = new UnityContainer();
            new CsvServicesModule(container).Initialize();
            // Adam has a sire, a dam and the dam's sire so every pedigree column has a value; the
            // expected row reads "Sire" from Dad, "Dam" from Mom and "Sire dam" from Mom's Dad.
            var adam = new Animal
            {
                IdStr = "PL00004", Name = "Adam", BloodTypeTestNr = "BT9", Note = "masa", DateOfBirth = new DateTime(2020, 3, 1),
                IsTwin = true, IsOriginOnPaper = false, Race = new Race { Name = "HF" }, Sex = new Sex { Name = "M" },
                Breeder = new Breeder { Name = "Kowalski" }, Dad = new Animal { IdStr = "PL00003", Name = "Edward" },
                Mom = new Animal { IdStr = "PL00002", Name = "Zofia", Dad = new Animal { IdStr = "PL00001", Name = "Antoni" } },
            };
            var sample = new Sample
            {
                LabNr = "SPG17", Nr = "B-3", Animal = adam, SampleType = new SampleType { Name = "KREW" }, CollectionDate = new DateTime(2021, 1, 2),
                AdmissionDate = new DateTime(2021, 1, 3), DeadlineDate = new DateTime(2021, 2, 4), Quantity = new Quantity { Name = "BRAK" },
                DNAConcentration = 12.5, IzolatQuantity = new Quantity { Name = "MAŁO" }, Note = "pilne",
            };
            var test = new Test
            {
                TestId = "T17|1", Sample = sample, ChipType = new ChipType { Name = "50K" }, IsOk = true, CallRate = 0.98,
                WGPlate = "P1", PlatePosition = "A01", Sentrix = "2001", SentrixPosition = "R01C01", IsSend = false, Note = "rerun",
            };

            // Two animals give a header line and two rows. The second animal has no relations set,
            // so only its leading Id and Name cells are checked.
            var animals = await Export(container, null, adam, new Animal { IdStr = "PL00005", Name = "Ewa" });
            Assert.Equal(3, animals.Length);
            // Dates, bools and doubles are expected through ToString, so the comparison uses the
            // current culture. Embriotransfer is expected empty because it is never set.
            Assert.Equal(new Dictionary<string, string>
            {
                ["Animal Id"] = "PL00004", ["Animal Name"] = "Adam", ["Date of Birth"] = adam.DateOfBirth.ToString(), ["Race"] = "HF",
                ["Sex"] = "M", ["Embriotransfer"] = "", ["Breeder"] = "Kowalski", ["Twin"] = true.ToString(), ["Printed Pedigree"] = false.ToString(),
                ["Blood"] = "BT9", ["Note"] = "masa", ["Sire Id"] = "PL00003", ["Sire Name"] = "Edward", ["Dam Id"] = "PL00002",
                ["Dam Name"] = "Zofia", ["Sire dam Id"] = "PL00001", ["Sire dam Name"] = "Antoni",
            }, ByHeader(animals[0], animals[1]));
            Assert.StartsWith("PL00005,Ewa,", animals[2]);

            var samples = await Export(container, "ExportSampleMultiSelectionCsv", sample);
            Assert.Equal(new Dictionary<string, string>
            {
                ["Sample Id"] = "SPG17", ["Breeder Id"] = "B-3", ["Animal Id"] = "PL00004", ["Type"] = "KREW", ["Animal Name"] = "Adam",
                ["Collection Date"] = sample.CollectionDate.ToString(), ["Admission Date"] = sample.AdmissionDate.ToString(),
                ["Deadline Date"] = sample.DeadlineDate.ToString(), ["Quantity"] = "BRAK", ["DNA Concentration"] = 12.5.ToString(),
                ["Isolate Quantity"] = "MAŁO", ["Note"] = "pilne",
            }, ByHeader(samples[0], samples[1]));

            // Only some test columns are checked. Well is expected to carry PlatePosition, and the
            // "|" inside TestId comes through unchanged because cells are split only on commas.
            var tests = await Export(container, "ExportTestMultiSelectionCsv", test);
            var byHeader = ByHeader(tests[0], tests[1]);
            Assert.Equal("T17|1", byHeader["Test Id"]);
            Assert.Equal("50K", byHeader["Chip Type"]);
            Assert.Equal(0.98.ToString(), byHeader["Call Rate"]);
            Assert.Equal("A01", byHeader["Well"]);
            Assert.Equal("R01C01", byHeader["Sentrix Position"]);
            Assert.Equal("rerun", byHeader["Note"]);
        }

        [Fact]
        public void ImportDuplicates_SplitSameIdBySameOrDifferentData()
        {
            var model = new AnimalModel();
            var stored = new List<Animal> { new Animal { IdStr = "PL1", Name = "Adam" }, new Animal { IdStr = "PL2", Name = "Ewa" } };
            var same = new Animal { IdStr = "PL1", Name = "Adam" };
            var changed = new Animal { IdStr = "PL2", Name = "Eva" };
            var file = new List<Animal> { same, changed, new Animal { IdStr = "PL3", Name = "Jan" } };

            // PL1 matches by id and data, PL2 matches by id but has a changed name, and PL3 has no
            // stored counterpart, so it appears in neither result.
            Assert.Equal(new[] { same }, model.SetWithSameIdAndData(file, stored));
            // Each pair holds the file animal first and the stored one second, as the
            // same-instance checks show.
            var pair = Assert.Single(model.SetWithSameIdAndDifrentData(file, stored));
            Assert.Same(changed, pair.Item1);
            Assert.Same(stored[1], pair.Item2);
        }

        [Fact]
        public void CsvHeader_IsReadTrimmedPastBlankLines()
        {
            string file = Path.GetTempFileName();
            // A blank line and a line of bare separators come before the header, and the header's
            // cells carry spaces around them.
            File.WriteAllText(file, "\r\n;;\r\n Animal Id ; Name\r\nPL1;Adam\r\n");
            try
            {
                Assert.Equal(new[] { "Animal Id", "Name" }, new ReadCsvHeaderService().ReadCsvHeader(file, ";"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        private class Screen : MainViewModelBase
        {
            public int Loads;
            public bool Fail;

            /// <summary>
            /// Only the event aggregator, the log services, the scaffolding service and the path
            /// service are real; every other dependency is null, and these tests do not reach them.
            /// </summary>
            public Screen(IEventAggregator events, IPathService paths)
                : base(null, events, new Log4NetService(), null, null, null, null, null, null, null, null, null, null,
                       new SharedScaffoldingService(new StopwatchService(), new Log4NetService(), null, null), null, paths, null, null, null, null, null)
            {
            }

            /// <summary>
            /// This counts each load and throws on demand, so the tests can see whether
            /// LoadedCommand calls it again.
            /// </summary>
            protected override void OnWindowLoadedAction()
            {
                Loads++;
                if (Fail) throw new InvalidOperationException("load failed");
            }

            /// <summary>
            /// This exposes the protected RaportExport to the test.
            /// </summary>
            public void Report(string typeName) => RaportExport(typeName);
        }

        [Fact]
        public void Screen_LoadsOnceUnlessTheLoadFailed()
        {
            var screen = new Screen(new EventAggregator(), null) { Fail = true };
            // The first load throws out of Execute. With Fail cleared, the next Execute runs the
            // load again and the third does not, so it ran twice in all.
            Assert.Throws<InvalidOperationException>(() => screen.LoadedCommand.Execute());
            screen.Fail = false;
            screen.LoadedCommand.Execute();
            screen.LoadedCommand.Execute();
            Assert.Equal(2, screen.Loads);
        }

        [Fact]
        public void Screen_AnnouncesWhereTheExportWent()
        {
            var events = new EventAggregator();
            Confirmation shown = null;
            // The handler keeps the Confirmation the screen publishes, so its title and content
            // can be checked once Report returns.
            events.GetEvent<ShowCustomMessageBox22>().Subscribe(c => shown = c);

            new Screen(events, new PathService(new DateService())).Report("Tests");

            Assert.Equal("Export", shown.Title);
            // The content must name a CSV under c:\clis\exports, built from the type name and a
            // stamp of two, two and four digits followed by three pairs of digits.
            Assert.Matches(@"^Report was generated to c:\\clis\\exports\\Tests_\d\d-\d\d-\d{4}_\d\d-\d\d-\d\d\.csv$", (string)shown.Content);
        }
    }
}
