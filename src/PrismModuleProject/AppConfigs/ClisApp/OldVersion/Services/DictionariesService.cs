/*
 * Loads seven lookup lists (races, sexes, breeders, sample types, quantities, sample statuses and
 * chip types) from an Entity Framework context and exposes them as bindable properties.
 * LoadDictionaries passes a new ClisCtx and lambda1 to the shared scaffolding service's
 * ContextAsync. lambda1 first runs add and get calls on fresh Animal, Sample and Test objects. It
 * then seeds each lookup table that is empty and reads every table into its property. Any
 * exception in that sequence is shown in a message box and not rethrown, so properties assigned
 * before the failure keep their new lists and later ones keep their old values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.ClisModel;
using Prism.Commands;
using Prism.Mvvm;
using System.Data.Entity;
using Prism.Logging;
using System.Windows.Threading;
using System.Windows;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// SetProperty comes from BindableBase; it stores the new list and raises PropertyChanged only
    /// when the new value differs from the stored one, which for lists means a different reference.
    /// </summary>
    public class DictionariesService:  BindableBase, IDictionariesService
    {
        /// <summary>
        /// Used only by LoadDictionaries, to run lambda1 against a context.
        /// </summary>
        private ISharedScaffoldingService sharedScaffoldingService;
        /// <summary>
        /// These backing lists stay null until lambda1 reaches the matching assignment.
        /// </summary>
        List<Race> _race;
        List<Sex> _sex;
        List<Breeder> _breeders;
        List<SampleType> _sampleTypes;
        List<Quantity> _quantity;
        List<SampleStatus> _sampleStatus;
        List<ChipType> chipTypes;

        public DictionariesService(ISharedScaffoldingService sharedScaffoldingService) 
        {
            this.sharedScaffoldingService = sharedScaffoldingService;
        }

        public List<Race> Races
        {
            get { return _race; }
            set { SetProperty(ref _race, value); }
        }

        public List<Sex> Sexes
        {
            get { return _sex; }
            set { SetProperty(ref _sex, value); }
        }

        public List<Breeder> Breeders
        {
            get { return _breeders; }
            set { SetProperty(ref _breeders, value); }
        }

        public List<SampleType> SampleTypes
        {
            get { return _sampleTypes; }
            set { SetProperty(ref _sampleTypes, value); }
        }

        public List<Quantity> Quantities
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public List<SampleStatus> SampleStatus
        {
            get { return _sampleStatus; }
            set { SetProperty(ref _sampleStatus, value); }
        }

        public List<ChipType> ChipTypes { get => chipTypes; set => SetProperty(ref chipTypes, value); }

        /// <summary>
        /// The order matters: seeding must finish before the reads, so that an empty database
        /// returns the seeded rows rather than empty lists.
        /// </summary>
        private async Task lambda1(DbContext arg)
        {
            try
            {
                var animal = new Animal();
                var sample = new Sample();
                var test = new Test();

                // Each call is awaited in turn; an exception in any of them skips all seeding and
                // all dictionary reads.
                await animal.AddAllAsync();
                await animal.GetAllAsync();
                await sample.AddAllAsync();
                await sample.GetAllAsync();
                await test.AddAllAsync();
                await test.GetAllAsync();

                // This runs after the entity calls and before any table is read.
                await AddAllDictionaries(arg);

                // Select(b => b) is an identity projection, so ToListAsync loads every row of the
                // table into a new list.
                Races = await arg.Set<Race>().Select(b => b).ToListAsync();
                
                Sexes = await arg.Set<Sex>().Select(b => b).ToListAsync();
                Breeders = await arg.Set<Breeder>().Select(b => b).ToListAsync();
                SampleTypes = await arg.Set<SampleType>().Select(b => b).ToListAsync();
                Quantities = await arg.Set<Quantity>().Select(b => b).ToListAsync();
                SampleStatus = await arg.Set<SampleStatus>().Select(b => b).ToListAsync();
                ChipTypes = await arg.Set<ChipType>().Select(b => b).ToListAsync();
            }
            catch (Exception ex)
            {
                // The exception is swallowed here, so callers awaiting LoadDictionaries see normal
                // completion even when loading failed.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Each table is checked and saved on its own. For example, if Race already has rows but
        /// Sex is empty, only the two Sex rows are added. An exception in one table stops the
        /// tables after it but keeps earlier saves.
        /// </summary>
        private static async Task AddAllDictionaries(DbContext arg)
        {
            // The lambdas ignore their parameter a and use the captured arg; both refer to the
            // same context.
            await AddDictionary<Race>(arg, (a) =>
            {
                arg.Set<Race>().Add(new Race { Id = 1, Name = "AR" });
                arg.Set<Race>().Add(new Race { Id = 2, Name = "BD" });
                arg.Set<Race>().Add(new Race { Id = 3, Name = "CH" });
                arg.Set<Race>().Add(new Race { Id = 4, Name = "HH" });
                arg.Set<Race>().Add(new Race { Id = 5, Name = "HO" });
                arg.Set<Race>().Add(new Race { Id = 6, Name = "LM" });
                arg.Set<Race>().Add(new Race { Id = 7, Name = "PI" });
                arg.Set<Race>().Add(new Race { Id = 8, Name = "RP" });
                arg.Set<Race>().Add(new Race { Id = 9, Name = "RW" });
                arg.Set<Race>().Add(new Race { Id = 10, Name = "SL" });
                arg.Set<Race>().Add(new Race { Id = 11, Name = "SM" });
            });
            await AddDictionary <Sex>(arg, (a) =>
            {
                arg.Set<Sex>().Add(new Sex { Id = 1, Name = "F" });
                arg.Set<Sex>().Add(new Sex { Id = 2, Name = "M" });
            });
            await AddDictionary<Breeder>(arg, (a) =>
            {
                arg.Set<Breeder>().Add(new Breeder { Id = 1, Name = "Breeder Union North" });
                arg.Set<Breeder>().Add(new Breeder { Id = 2, Name = "Cattle Center East" });
                arg.Set<Breeder>().Add(new Breeder { Id = 3, Name = "Breeding Center Central" });
                arg.Set<Breeder>().Add(new Breeder { Id = 4, Name = "Breeding Center West" });
                arg.Set<Breeder>().Add(new Breeder { Id = 5, Name = "FARM ALPHA" });
                arg.Set<Breeder>().Add(new Breeder { Id = 6, Name = "Breeders Federation Capital" });
                arg.Set<Breeder>().Add(new Breeder { Id = 7, Name = "SWAP_IRL" });
                arg.Set<Breeder>().Add(new Breeder { Id = 8, Name = "SWAP_CHE" });
                arg.Set<Breeder>().Add(new Breeder { Id = 9, Name = "SWAP_CZE" });
                arg.Set<Breeder>().Add(new Breeder { Id = 10, Name = "Test Farm Alder" });
                arg.Set<Breeder>().Add(new Breeder { Id = 11, Name = "Test Farm Birch" });
                arg.Set<Breeder>().Add(new Breeder { Id = 12, Name = "Test Farm Cedar" });
                arg.Set<Breeder>().Add(new Breeder { Id = 13, Name = "Test Farm Elm" });
                arg.Set<Breeder>().Add(new Breeder { Id = 14, Name = "Test Farm Maple" });
                arg.Set<Breeder>().Add(new Breeder { Id = 15, Name = "Research Farm Maple" });
                arg.Set<Breeder>().Add(new Breeder { Id = 16, Name = "Farm Company Elm" });
            });
            // Unlike the other tables, these rows set no Id, so their keys come from whatever the
            // model assigns.
            await AddDictionary<SampleType>(arg, (a) =>
            {
                arg.Set<SampleType>().Add(new SampleType { Name = "DNA" });
                arg.Set<SampleType>().Add(new SampleType { Name = "KREW" });
                arg.Set<SampleType>().Add(new SampleType { Name = "NASIENIE" });
                arg.Set<SampleType>().Add(new SampleType { Name = "UCHO" });
                arg.Set<SampleType>().Add(new SampleType { Name = "WŁOS" });
                arg.Set<SampleType>().Add(new SampleType { Name = "WYMAZ" });
            });
            await AddDictionary<Quantity>(arg, (a) =>
            {
                arg.Set<Quantity>().Add(new Quantity { Id = 1, Name = "BRAK" });
                arg.Set<Quantity>().Add(new Quantity { Id = 2, Name = "MAŁO" });
            });
            await AddDictionary<SampleStatus>(arg, (a) =>
            {
                // Status names come from the Sample.Headers.Status values rather than literals, so
                // they match the names used elsewhere for sample status.
                arg.Set<SampleStatus>().Add(new SampleStatus() { Id = 1, Name = Sample.Headers.Status.NewSample });
                arg.Set<SampleStatus>().Add(new SampleStatus() { Id = 2, Name = Sample.Headers.Status.IsolatedSample });
                arg.Set<SampleStatus>().Add(new SampleStatus() { Id = 3, Name = Sample.Headers.Status.TestedSample });
                arg.Set<SampleStatus>().Add(new SampleStatus() { Id = 4, Name = Sample.Headers.Status.Error });
            });
            await AddDictionary<ChipType>(arg, (a) =>
            {
                arg.Set<ChipType>().Add(new ChipType() { Id = 1, Name = "Bovine SNP 54K" });
                arg.Set<ChipType>().Add(new ChipType() { Id = 2, Name = "BovineSNP50_v2_C" });
                arg.Set<ChipType>().Add(new ChipType() { Id = 3, Name = "EuroG10K-POL_v3_15050062_C" });
                arg.Set<ChipType>().Add(new ChipType() { Id = 4, Name = "EuroG10K-POL_v4_15058090_A" });
                arg.Set<ChipType>().Add(new ChipType() { Id = 5, Name = "BovineLD_C" });
                arg.Set<ChipType>().Add(new ChipType() { Id = 6, Name = "BovineHD_B" });
            });
        }

        /// <summary>
        /// Seeds a table only when it has no rows at all. A table holding even one row is left as
        /// is, so missing entries are never filled in.
        /// </summary>
        private static async Task AddDictionary<T>(DbContext arg, Action<DbContext> action) where T : class
        {
            int a = await arg.Set<T>().Select(b => b).CountAsync();

            if (a == 0)
            {
                action(arg);

                // SaveChangesAsync persists every pending change tracked by the context, not only
                // the rows of type T.
                await arg.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Awaiting this method fills all seven properties when loading succeeds; any exception
        /// inside lambda1 is caught there and never reaches the caller.
        /// </summary>
        public async Task LoadDictionaries()
        {
            await sharedScaffoldingService.ContextAsync(new ClisCtx(), lambda1);
        }
    }
}
