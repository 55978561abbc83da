/*
 * Compares animals, samples and tests from the imported CSV file with the records held by the
 * model services, sorts the matches into bindable duplicate collections, and then writes the
 * chosen resolutions to the database. SelectDuplicates must run first: it loads each service,
 * matches the import rows against that service's Collection, and rebuilds the four collections
 * with their flags false. ResolveDuplicates then reads those flags, adding new samples and tests
 * through a fresh ClisCtx per step and passing the modified animals to the conflict resolver
 * between the animal and sample steps.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using ModelModuleProject.ClisModel;

    using Prism.Mvvm;

    using PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

    public class DuplicateService : BindableBase, IDuplicateService
    {
        private IGenericParentModelService<Animal> animalModelService;

        private IGenericParentModelService<Sample> sampleModelService;

        private IGenericParentModelService<Test> testModelService;

        private IWizardService wizardService;

        private IAnimalConflictResolver animalConflictResolver;

        /// <summary>
        /// Setters go through SetProperty so replacing a collection raises change notification; the
        /// constructor creates empty ones so the getters and list projections start from empty
        /// collections, not null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<AnimalDuplicate> animalDuplicates;

        private System.Collections.ObjectModel.ObservableCollection<SampleDuplicate> sampleDuplicates;

        private System.Collections.ObjectModel.ObservableCollection<TestDuplicate> testDuplicates;

        private System.Collections.ObjectModel.ObservableCollection<ModifiedAnimalDuplicate>
            modifiedAnimalDuplicates;

        public DuplicateService(
            IGenericParentModelService<Animal> animalModelService,
            IGenericParentModelService<Sample> sampleModelService,
            IGenericParentModelService<Test> testModelService,
            IWizardService wizardService,
            IAnimalConflictResolver animalConflictResolver)
        {
            this.animalModelService = animalModelService;
            this.sampleModelService = sampleModelService;
            this.testModelService = testModelService;
            this.wizardService = wizardService;
            this.animalConflictResolver = animalConflictResolver;

            AnimalDuplicates = new System.Collections.ObjectModel.ObservableCollection<AnimalDuplicate>();
            SampleDuplicates = new System.Collections.ObjectModel.ObservableCollection<SampleDuplicate>();
            TestDuplicates = new System.Collections.ObjectModel.ObservableCollection<TestDuplicate>();
            ModifiedAnimalDuplicates = new System.Collections.ObjectModel.ObservableCollection<ModifiedAnimalDuplicate>();
        }

        public System.Collections.ObjectModel.ObservableCollection<AnimalDuplicate> AnimalDuplicates
        {
            get => this.animalDuplicates;

            set => this.SetProperty(ref this.animalDuplicates, value);
        }

        /// <summary>
        /// A new list is built on every read, so it reflects the current collection, and changes to
        /// the returned list do not touch the collection.
        /// </summary>
        public List<Animal> AnimalDuplicatesList
        {
            get
            {
                return this.AnimalDuplicates.Select(d => d.Animal).ToList();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SampleDuplicate> SampleDuplicates
        {
            get => this.sampleDuplicates;

            set => this.SetProperty(ref this.sampleDuplicates, value);
        }

        public List<Sample> SampleDuplicatesList
        {
            get
            {
                return this.SampleDuplicates.Select(d => d.Sample).ToList();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<TestDuplicate> TestDuplicates
        {
            get => this.testDuplicates;

            set => this.SetProperty(ref this.testDuplicates, value);
        }

        public List<Test> TestDuplicatesList
        {
            get
            {
                return this.TestDuplicates.Select(d => d.Test).ToList();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ModifiedAnimalDuplicate> ModifiedAnimalDuplicates
        {
            get => this.modifiedAnimalDuplicates;

            set => this.SetProperty(ref this.modifiedAnimalDuplicates, value);
        }

        /// <summary>
        /// Entries with ToSave yield their stored animal (AnimalInDb), not the imported one;
        /// ModifiedAnimalDuplicatesList uses the negated test, so each entry lands in exactly one
        /// of the two lists.
        /// </summary>
        public List<Animal> ModifiedAnimalDuplicatesToSaveList
        {
            get
            {
                return this.ModifiedAnimalDuplicates.Where(md => md.ToSave).Select(md => md.AnimalInDb).ToList();
            }
        }

        public List<Animal> ModifiedAnimalDuplicatesList
        {
            get
            {
                return this.ModifiedAnimalDuplicates.Where(md => !md.ToSave).Select(md => md.AnimalInDb).ToList();
            }
        }

        public async Task SelectDuplicates()
        {
            // The three loads are awaited one after another and all finish before any Collection
            // is read for matching below.
            await this.animalModelService.GetAllRecords3(this.animalModelService.QueryAllAsync);
            await this.sampleModelService.GetAllRecords3(this.sampleModelService.QueryAllAsync);
            await this.testModelService.GetAllRecords3(this.testModelService.QueryAllAsync);

            // Animals are matched twice against the same snapshot; the second result is a set of
            // pairs whose Item1 (import) becomes Animal and Item2 (stored) becomes AnimalInDb.
            var animalDuplicates = this.animalModelService.SetWithSameIdAndData(this.wizardService.CsvMappingService.ImportFile.Animals, this.animalModelService.Collection.ToList());

            var modifiedAnimalDuplicates = this.animalModelService.SetWithSameIdAndDifrentData(this.wizardService.CsvMappingService.ImportFile.Animals, this.animalModelService.Collection.ToList());
            var sampleDuplicates = this.sampleModelService.SetWithSameData(this.wizardService.CsvMappingService.ImportFile.Samples, this.sampleModelService.Collection.ToList());
            var testDuplicates = this.testModelService.SetWithSameData(this.wizardService.CsvMappingService.ImportFile.Tests, this.testModelService.Collection.ToList());

            // Collections are cleared and refilled in place, so the same instances stay
            // referenced; flags set on entries from an earlier call are discarded.
            this.AnimalDuplicates.Clear();
            foreach (var duplicate in animalDuplicates)
            {
                this.AnimalDuplicates.Add(new AnimalDuplicate()
                {
                    Id = duplicate.IdStr,
                    Animal = duplicate,
                    AddNewSample = false,
                });
            }

            this.ModifiedAnimalDuplicates.Clear();
            foreach (var duplicate in modifiedAnimalDuplicates)
            {
                // Conflict is computed on the stored animal against the imported one, and Edit
                // starts as twelve false values.
                this.ModifiedAnimalDuplicates.Add(new ModifiedAnimalDuplicate()
                {
                    Animal = duplicate.Item1,
                    AnimalInDb = duplicate.Item2,
                    Conflict = duplicate.Item2.CalculateConflicts(duplicate.Item1),
                    Edit = new bool[12],
                });
            }

            this.SampleDuplicates.Clear();
            foreach (var duplicate in sampleDuplicates)
            {
                // Samples are keyed by LabNr and tests by TestId; Edit starts false, so nothing is
                // written for an entry unless it is set later.
                this.SampleDuplicates.Add(new SampleDuplicate()
                {
                    Id = duplicate.LabNr,
                    Sample = duplicate,
                    Edit = false,

                });
            }

            this.TestDuplicates.Clear();
            foreach (var duplicate in testDuplicates)
            {
                this.TestDuplicates.Add(new TestDuplicate()
                {
                    Id = duplicate.TestId,
                    Test = duplicate,
                    Edit = false,
                });
            }
        }

        /// <summary>
        /// Order matters: new samples for animal duplicates are saved first, and ResolveSample
        /// commits its samples before ResolveTest looks samples up by LabNr in the database, so a
        /// test can link to a sample added in the same call.
        /// </summary>
        public void ResolveDuplicates()
        {
            this.ResolveAnimal();
            this.animalConflictResolver.ResolveConflict(this.ModifiedAnimalDuplicates);
            this.ResolveSample();
            this.ResolveTest();
        }

        private void ResolveTest()
        {
            // All adds in this step are committed by the single SaveChanges after the loop, so if
            // the loop throws, none of this step's tests are stored.
            using (var ctx = new ClisCtx())
            {
                foreach (var duplicate in this.TestDuplicates)
                {
                    if (!duplicate.Edit)
                    {
                        continue;
                    }

                    var test = duplicate.Test;
                    test.IdString();
                    // The test's attached Sample is swapped for the first stored sample with the
                    // same LabNr, and SampleId is taken from it, so the added test links to the
                    // existing database row.
                    var sample = ctx.Samples.FirstOrDefault(s => s.LabNr == duplicate.Test.Sample.LabNr);
                    test.Sample = sample;
                    test.SampleId = sample.Id;
                    ctx.Tests.Add(test);
                }

                ctx.SaveChanges();
            }
        }

        private void ResolveSample()
        {
            using (var ctx = new ClisCtx())
            {
                // Same pattern as ResolveTest: only entries with Edit set are added, and all are
                // saved together at the end.
                foreach (var duplicate in this.SampleDuplicates)
                {
                    if (!duplicate.Edit)
                    {
                        continue;
                    }
                    var sample = duplicate.Sample;
                    sample.IdString();

                    // The sample's Animal is replaced by the first stored animal with the same
                    // IdStr, and AnimalId is copied from it.
                    var animal = ctx.Animals.FirstOrDefault(a => a.IdStr == sample.Animal.IdStr);
                    sample.AnimalId = animal.Id;
                    sample.Animal = animal;

                    ctx.Samples.Add(sample);
                }

                ctx.SaveChanges();
            }
        }

        private void ResolveAnimal()
        {
            using (var ctx = new ClisCtx())
            {
                foreach (var duplicate in this.AnimalDuplicates)
                {
                    // Only entries flagged AddNewSample cause a write; the duplicate animal itself
                    // is never added here.
                    if (duplicate.AddNewSample)
                    {
                        this.AddNewSample(ctx, duplicate);
                    }
                }

                ctx.SaveChanges();
            }
        }

        private void AddNewSample(ClisCtx ctx, AnimalDuplicate duplicate)
        {
            var sample = new Sample();
            sample.IdString();
            // duplicate.Id holds the imported animal's IdStr, set in SelectDuplicates, so the new
            // sample attaches to the first stored animal with that IdStr.
            var animal = ctx.Animals.FirstOrDefault(a => a.IdStr == duplicate.Id);
            sample.AnimalId = animal.Id;
            sample.Animal = animal;
            // AdmissionDate is local time at the moment of resolving, and the status is the first
            // SampleStatus whose Name equals Sample.Headers.Status.NewSample.
            sample.AdmissionDate = DateTime.Now;
            sample.SampleStatus = ctx.SampleStatuses.FirstOrDefault(s => s.Name == Sample.Headers.Status.NewSample);
            ctx.Samples.Add(sample);
        }
    }
}
