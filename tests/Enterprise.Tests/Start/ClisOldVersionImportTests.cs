/*
 * Tests for the old Clis import. Two tests feed Import1RelationsService.SetRelations the same
 * animal, sample and test lists across calls and check which objects end up in them and how they
 * link. One test checks that a decimal comma parses under an English culture. The last builds a
 * Unity container by hand, drives WizardMainViewModel back and forth over the mapping pages with a
 * temporary CSV file, and checks the pages, the mapping state and the stored column mapping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject.Serialization;
using Xunit;

namespace Enterprise.Tests.Start
{
    /// <summary>
    /// The old Clis version's import: the rows Import 1 keeps and the wizard's column mapping pages.
    /// </summary>
    public class ClisOldVersionImportTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test method, so this runs before every test.
        /// </summary>
        public ClisOldVersionImportTests() => WpfOnMono.Install();

        /// <summary>
        /// One shared instance, so every animal in these tests refers to the same Sex object.
        /// </summary>
        private static readonly Sex Male = new Sex { Id = 2, Name = "M" };

        [Fact]
        public void Import1_KeepsEachRowWithItsSampleAndTest()
        {
            // These lists are passed to every SetRelations call and collect its results across
            // calls.
            var animals = new List<Animal>();
            var samples = new List<Sample>();
            var tests = new List<Test>();
            var relations = new Import1RelationsService();
            // As Import 1 reads them: the samples carry the breeder's number, no lab number yet.
            var adam = new Animal { IdStr = "PL00004", Name = "Adam", Sex = Male };
            var first = new Sample { Nr = "B-1" };
            var second = new Sample { Nr = "B-2" };
            var firstTest = new Test();
            var secondTest = new Test();

            relations.SetRelations(adam, null, null, null, first, firstTest, animals, samples, tests);
            // A second Animal object with the same IdStr and Name: the assertions below expect the
            // first object to be kept and this one left out of the list.
            relations.SetRelations(new Animal { IdStr = "PL00004", Name = "Adam", Sex = Male }, null, null, null, second, secondTest, animals, samples, tests);

            Assert.Same(adam, Assert.Single(animals));
            Assert.Equal(new[] { first, second }, samples);
            // Both samples must point at the first Adam object, including the one passed in with
            // the duplicate animal.
            Assert.All(samples, s => Assert.Same(adam, s.Animal));
            Assert.Equal(new[] { firstTest, secondTest }, tests);
            // Each call links its test to the sample passed in the same call.
            Assert.Same(second, secondTest.Sample);
        }

        /// <summary>The welcome page without the stored mapping names (they come from the database).</summary>
        private class Welcome : WelcomePageViewModel
        {
            public Welcome(IUnityContainer container, IWizardService wizardService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService)
                : base(container, wizardService, loggerService, errorHandlerService)
            {
            }

            /// <summary>
            /// Skips loading the stored mapping names so the wizard can start with no database; an
            /// empty list stands for no saved mappings.
            /// </summary>
            protected override void Initilize() => CsvDbMappingNames = new List<string>();
        }

        [Fact]
        public void Import1_RowWithoutMomButWithMomsDad_IsStillImported()
        {
            var animals = new List<Animal>();
            var adam = new Animal { IdStr = "PL00004", Name = "Adam", Sex = Male };
            var momsDad = new Animal { IdStr = "PL00001", Name = "Bolek", Sex = Male };

            // momsDad goes in the fourth position with the two before it null; the row must still
            // be kept and leave Mom unset.
            new Import1RelationsService().SetRelations(adam, null, null, momsDad, new Sample { Nr = "B-1" }, new Test(), animals, new List<Sample>(), new List<Test>());

            Assert.Same(adam, Assert.Single(animals));
            Assert.Null(adam.Mom);
        }

        [Fact]
        public void ImportParser_ReadsADecimalCommaUnderAnEnglishCulture()
        {
            var before = CultureInfo.CurrentCulture;
            // CurrentCulture is thread state, so the old value is restored in finally and later
            // tests on the thread don't run under en-US.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // Under en-US the comma is a group separator, so a plain culture-bound parse would
                // not give 1.5.
                Assert.Equal(1.5, new TestParserService(null).ParseDouble("1,5"));
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }

        [Fact]
        public void ImportWizard_BackThenNextMapsThePageAgain()
        {
            string file = Path.GetTempFileName();
            // A header row with six columns and one data row; the headers become the file columns
            // offered on the mapping pages.
            File.WriteAllText(file, "Id,Name,Nr,Type,Date,Chip\r\nPL00004,Adam,B-1,KREW,2020-03-01,50K\r\n");
            try
            {
                var container = new UnityContainer();
                var logger = new Log4NetService();
                var errors = new ErrorHandlerService(logger);
                var events = new EventAggregator();
                container.RegisterInstance<ILoggerFacade>(logger);
                container.RegisterInstance<IErrorHandlerService>(errors);
                container.RegisterInstance<IEventAggregator>(events);
                // Factories returning null let the wizard resolve these interfaces without real
                // services.
                container.RegisterFactory<IRegionManager>(c => null);
                container.RegisterFactory<IDuplicateService>(c => null);
                container.RegisterType<IStopwatchService, StopwatchService>();
                container.RegisterType(typeof(ICompileDataService<>), typeof(CompileDataService<>));
                // The wizard then resolves the welcome page as Welcome, whose empty mapping list
                // avoids the database.
                container.RegisterType<WelcomePageViewModel, Welcome>();
                var wizard = new WizardService(container, null, null, null, null, errors);
                container.RegisterInstance<IWizardService>(wizard);
                var mapping = new CsvMappingService(new LabTypesFileDataStep1Service(null, null, null, null, null, null), new Step1HeadersService(),
                    new SerializationService(logger), null, errors, new SharedScaffoldingService(new StopwatchService(), logger, errors, null), null)
                { ReadCsvHeaderService = new ReadCsvHeaderService() };
                // The mapping service is registered by name, and the test later reads this same
                // instance's Mapping.
                container.RegisterInstance<ICsvMappingService>("Import1", mapping);
                var states = new MappingStateService();
                var vm = new WizardMainViewModel(container, wizard, null, events, null, logger, states, null, null, null);

                vm.Initialise(1);
                // What browsing for the file sets.
                wizard.FilePath = file;
                mapping.FilePath = file;
                vm.MoveNextCommand.Execute(null);
                var animalPage = Assert.IsType<MapAnimalPageViewModel>(vm.CurrentPage);
                animalPage.AssignedFileColumns.Add("Id");
                animalPage.AssignedFileColumns.Add("Name");
                vm.MoveNextCommand.Execute(null);
                Assert.IsType<MapSamplePageViewModel>(vm.CurrentPage);

                vm.MovePreviousCommand.Execute(null);
                Assert.Same(animalPage, vm.CurrentPage);
                // Back on the animal page the two assigned columns remain and the next slot holds
                // EmptyField, so nothing is mapped past them.
                Assert.Equal(new[] { "Id", "Name", mapping.EmptyField }, animalPage.AssignedFileColumns.Take(3));
                animalPage.AssignedFileColumns[1] = "Nr";
                vm.MoveNextCommand.Execute(null);

                Assert.IsType<MapSamplePageViewModel>(vm.CurrentPage);
                Assert.Same(states.MappingSample, states.MappingState);
                // The changed column is in the mapping, which shows that Next maps the page again
                // instead of keeping the first result.
                Assert.Equal("Nr", mapping.Mapping[Animal.Headers.Name]);

                // Back on the welcome page the mapping starts anew.
                vm.MovePreviousCommand.Execute(null);
                // The second step back reaches the welcome page.
                vm.MovePreviousCommand.Execute(null);
                Assert.IsType<Welcome>(vm.CurrentPage);
                vm.MoveNextCommand.Execute(null);
                Assert.IsType<MapAnimalPageViewModel>(vm.CurrentPage);
                // Next from the welcome page resets the state to animal mapping.
                Assert.Same(states.MappingAnimal, states.MappingState);
            }
            finally
            {
                // Runs even when an assertion fails, so the temp file is always removed.
                File.Delete(file);
            }
        }
    }
}
