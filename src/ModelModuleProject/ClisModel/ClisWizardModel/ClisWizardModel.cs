/*
 * Runs a multi-page CSV import wizard. It picks a separator and can merge two columns into a new
 * file. It reads the file header and maps database columns to file columns for each import step
 * and entity. It also checks distinct file values against the database lookup lists, adds missing
 * lookup entries and exports a report. ImportStep selects which default mapping, header sets and
 * lookup checks apply, so Initialize sets it before anything else runs. Mappings are stored per
 * step and name as serialized lists of integer indexes into FileColumns; the Initialize*Mapping
 * methods read them into AssignedFileColumns and the Save*Mapping methods write them back through
 * the shared mappingData field.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using VELRATOR.ToolModuleProject;
using Prism.Logging;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;

using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;

using VELRATOR.IOModuleProject;
using VELRATOR.IOModuleProject.Csv;
using VELRATOR.IOModuleProject.Csv.Import;

using Prism.Mvvm;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;

using VELRATOR.ServicesModuleProject.Serialization;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Data.Entity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using System.Windows.Input;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    /// <summary>
    /// Business object shared by the wizard pages. Properties with a full setter raise change
    /// notifications through BindableBase.SetProperty. The short forwarding properties such as
    /// Animals, Counters or MergeCommand raise none, so a view sees a replaced instance only if it
    /// reads the property again.
    /// </summary>
    public class ClisWizardModel : BindableBase, IWizardBusinessObject
    {
        #region fields
        /// <summary>
        /// Placeholder text for an unassigned column. After LoadCsvHeader it sits at index 0 of
        /// FileColumns, so a stored index of 0 selects it. ParseAssingment also pads short
        /// assignment lists with it.
        /// </summary>
        private readonly string EmptyField = "Ignoruj Pole";
        /// <summary>
        /// One header reader is shared by LoadCsvHeaderToMerger and LoadCsvHeader; each call
        /// overwrites its Path and Delimiter before Import.
        /// </summary>
        ImportCsv readCsvHeader;

        /// <summary>
        /// Mapping record last loaded by an Initialize*Mapping method. The Save*Mapping methods
        /// change and persist this same object, so one of the Initialize calls must run first, or
        /// the field is still null.
        /// </summary>
        MappingCsv mappingData;
        #endregion fields

        #region IWizardBusinessObject
        public ClisWizardModel()
        {
        }
        /// <summary>
        /// Sets up every page's state in order: context, counters, separator, default mapping,
        /// commands and the empty result lists. The whole body sits in one try, so a failure part
        /// way through leaves the later fields and commands unset and only shows the message.
        /// </summary>
        public void Initialize(int step)
        {
            try
            {
                //Context
                this.ImportStep = step;
                this.PageNr = 1;
                this.VisitedPages = new List<int>();

                this.RefreshObj = new List<GraphicsModuleProject.IRefreshUI>();
                // Holds one validation, record and family counter each for animals, samples and
                // tests, stored under nine string keys.
                this.Counters = new Counters();
                this.Counters.Add("AnimalValidation", new ValidationCounter());
                this.Counters.Add("AnimalRecord", new RecordCounter());
                this.Counters.Add("AnimalFamily", new FamilyCounter());
                this.Counters.Add("SampleValidation", new ValidationCounter());
                this.Counters.Add("SampleRecord", new RecordCounter());
                this.Counters.Add("SampleFamily", new FamilyCounter());
                this.Counters.Add("TestValidation", new ValidationCounter());
                this.Counters.Add("TestRecord", new RecordCounter());
                this.Counters.Add("TestFamily", new FamilyCounter());

                //CsvImport page
                this.separators = new SeparatorModel();
                // The separator model must exist before this line. Every later delimiter use reads
                // only the first character of SelectedSeparator.
                this.SelectedSeparator = this.SeparatorModel[0];
                // Needs ImportStep already set, because the default mapping is looked up and
                // stored under the current step.
                this.AddDefaultMapping();
                MappingCsv map = new MappingCsv();
                // The names of stored mappings for this step load in the background. When the
                // Result property changes, Mappings_PropertyChanged selects the default name from
                // them.
                this.Mappings = new NotifyTaskCompletion<List<string>>(
                    map.QueryStepNames(this.ImportStep));
                this.Mappings.PropertyChanged += Mappings_PropertyChanged;


                //Merge Colums
                this.MergeCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // The merger reads FilePath with one configured processor and writes a
                            // copy in which the two chosen columns are merged.
                            var importer = new CsvColumnMerger();
                            // Both column texts go through GetInt32 with -1 as the argument. The
                            // merge runs when at least one result is not negative; otherwise
                            // nothing happens and MergedFilePath keeps its old value.
                            int cuint01 = this.Column1.GetInt32(-1);
                            int cuint02 = this.Column2.GetInt32(-1);
                            if (cuint01 >= 0 || cuint02 >= 0)
                            {
                                ((ColumnMerge)importer.import.Procesor).ColumnId1 = cuint01;
                                ((ColumnMerge)importer.import.Procesor).ColumnId2 = cuint02;

                                // Input and output use the same single-character delimiter taken
                                // from SelectedSeparator.
                                importer.import.Path = this.FilePath;
                                importer.import.Delimiter = this.SelectedSeparator.ToCharArray()[0];
                                // The output name is FilePath after RemoveFromString(".csv"), with
                                // Merged.csv appended. Once this is set, ImporterConfig reads this
                                // file instead of FilePath.
                                this.MergedFilePath = this.FilePath.RemoveFromString(".csv") + "Merged.csv";

                                importer.export.Path = this.MergedFilePath;
                                importer.export.Delimiter = this.SelectedSeparator.ToCharArray()[0];
                                importer.Run();
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors from parsing, the processor cast or the run are shown in a
                            // message box, not rethrown, so the command never faults.
                            MessageBox.Show(e.ToString());
                        }
                    }
                    , () => { return true; }
                );


                //Mapping Page
                this.readCsvHeader = new HeaderImporter();
                // FileColumns is filled by the header loaders. AssignedFileColumns holds one file
                // column name per DbColumns entry, in DbColumns order. AssignedFileColumnsNumbers
                // holds their indexes for saving.
                this.fileColumns = new ObservableCollection<string>();
                this.assignedFileColumns = new ObservableCollection<string>();
                this.AssignedFileColumnsNumbers = new ObservableCollection<int>();

                this.Reset = new DelegateCommand(
                    () =>
                    {
                        // Only the assignments are cleared. FileColumns and the stored mapping
                        // stay as they are until a Save*Mapping call.
                        this.AssignedFileColumns.Clear();
                    },
                    () => { return true; }
                    );


                //DictPage
                this.AddMissingDictCmd = new AsyncDelegateCommand(
                    this.AddMissingDictAsync,
                    this.CanUpdateAddMissingDict
                    );


                //Validate
                this.Animals = new List<Animal>();
                this.Samples = new List<Sample>();
                this.Tests = new List<Test>();
                this.ReadFileErrors = new ObservableCollection<string>();
                this.ValidationErrors = new ObservableCollection<string>();


                //UpdateAnimals
                this.AnimalsToUpdate = new List<Animal>();
                this.AnimalsToUpdateOnDemand = new ObservableCollection<UpdateDecision<Animal>>();


                //UpdateSamples
                this.SamplesToUpdate = new List<Sample>();
                this.SamplesToUpdateOnDemand = new ObservableCollection<UpdateDecision<Sample>>();


                //UpdateTests
                this.TestsToUpdate = new List<Test>();
                this.TestsToUpdateOnDemand = new ObservableCollection<UpdateDecision<Test>>();


                //Save
                this.SaveErrors = new ObservableCollection<string>();
            }
            catch (Exception e)
            {
                // An exception here stops the remaining setup, so commands or lists created after
                // the failing line stay null.
                MessageBox.Show(e.ToString());
            }
        }
        public Counters Counters { get => counters; set => counters = value; }
        #endregion IWizardBusinessObject

        #region methods
        #region DictPage
        /// <summary>
        /// Adds the missing lookup values to the database and then reruns the matching conflict
        /// check, so DictErrors, DictSummary and the bound dict collections show the state after
        /// the insert. Step 3 and any other step do nothing here.
        /// </summary>
        private async Task AddMissingDictAsync(object arg)
        {
            // Only steps 0–2 add entries here. Step 1 and step 0's animal dictionaries page
            // (PageNr 6) use the animal lookups; step 2 and step 0's sample page (7) the sample ones.
            if ((this.ImportStep == 0 && this.PageNr == 6) || this.ImportStep == 1)
            {
                // Each AddMissingDict call opens and saves its own context, so each lookup type is
                // committed before the next one is processed.
                this.AddMissingDict<Sex>(this.SexDict);
                this.AddMissingDict<Race>(this.RaceDict);
                this.AddMissingDict<Breeder>(this.BreederDict);
                await this.AnimalDictionariesConflicts();
            }
            else if (this.ImportStep == 0 || this.ImportStep == 2)
            {
                this.AddMissingDict<SampleType>(this.SampleTypeDict);
                this.AddMissingDict<Quantity>(this.QuantityDict);
                this.AddMissingDict<SampleStatus>(this.SampleStatusDict);
                await this.SampleDictionariesConflicts();
            }
        }
        /// <summary>
        /// Enabled for steps 0 to 3 only while the last conflict check found at least one missing
        /// value. Any other step returns false.
        /// </summary>
        private bool CanUpdateAddMissingDict(object obj)
        {
            bool can = false;

            if (this.ImportStep == 0 || this.ImportStep == 1 || this.ImportStep == 2 || ImportStep == 3)
            {
                can = this.DictErrors > 0;
            }
            return can;
        }

        /// <summary>
        /// Inserts one row of lookup type T for each value the last conflict check marked as
        /// missing in the given collection. All inserts are committed by a single SaveChanges after
        /// the loop.
        /// </summary>
        private void AddMissingDict<T>(ObservableCollection<DictionarieValue> coll)
            where T : class, IDictionarie, new ()
        {
            using (var ctx = new ClisCtx())
            {
                foreach (var val in coll)
                {
                    // Only rows that carry the conflict check's sentinel text are added, so this
                    // comparison depends on that exact string.
                    if (val.FromDb == "ERROR - NO DICTIONARY IN BASE")
                    {
                        // Tool.ParseStr is applied before both the existence check and the new
                        // entry, so the stored name is the parsed form of the file value.
                        string text = Tool.ParseStr(val.FromFile);
                        // Count runs as a database query, so it sees rows that are already saved,
                        // not entries added earlier in this loop.
                        if (ctx.Set<T>().Count(d => d.Name == text) == 0)
                        {
                            T dict = new T();
                            dict.Name = text;
                            ctx.Set<T>().Add(dict);
                        }
                    }
                }
                ctx.SaveChanges();
            }
        }
        #endregion DictPage
        #region Validate
        /// <summary>
        /// Compares every distinct value of the file's sex, race and breeder columns with the
        /// animal lookup lists. It fills SexDict, RaceDict and BreederDict with one row per value
        /// and counts the values that have no match.
        /// </summary>
        public async Task AnimalDictionariesConflicts()
        {
            try
            {
                Animal anyInst = new Animal();
                // GetAllAsync is awaited on a new Animal before the static lists SexDb, RaceDb and
                // BreederDb are read below.
                await anyInst.GetAllAsync();

                // New collections are created on each run and assigned through SetProperty, so
                // bound views drop the rows from the previous check.
                this.SexDict = new ObservableCollection<DictionarieValue>();
                this.RaceDict = new ObservableCollection<DictionarieValue>();
                this.BreederDict = new ObservableCollection<DictionarieValue>();

                // Reads distinct values per column from the current source file. Result indexes 0
                // to 2 are the animal lookup sections used here.
                var importer = this.ImporterConfig();
                importer.Run();

                string noDictMsg = "ERROR - NO DICTIONARY IN BASE";
                // Reset here and summed over all three sections. Example: if the sex section holds
                // three values after the first entry is dropped and SexDb names two of them,
                // DictErrors rises by 1 and SexDict gets three rows, one of them showing the
                // sentinel.
                this.DictErrors = 0;

                //sex
                var sections = importer.Result(0);
                if (sections != null)
                {
                    // The first entry of each section is removed before matching, so it never
                    // reaches the dict lists or the count.
                    sections.RemoveAt(0);
                    foreach (var item in sections)
                    {
                        // Matching is exact string equality on Name. A miss puts the sentinel in
                        // FromDb, and AddMissingDict later looks for that sentinel.
                        var s = Animal.SexDb.FirstOrDefault(x => x.Name == item);
                        if (s == null)
                        {
                            this.DictErrors++;
                        }
                        this.SexDict.Add(new DictionarieValue { FromFile = item, FromDb = (s != null ? s.Name : noDictMsg) });
                    }
                }

                //res
                sections = importer.Result(1);
                // A null section is skipped, which leaves its collection empty and adds nothing to
                // DictErrors.
                if (sections != null)
                {
                    sections.RemoveAt(0);
                    foreach (var item in sections)
                    {
                        var s = Animal.RaceDb.FirstOrDefault(x => x.Name == item);
                        if (s == null)
                        {
                            this.DictErrors++;
                        }
                        this.RaceDict.Add(new DictionarieValue { FromFile = item, FromDb = (s != null ? s.Name : noDictMsg) });
                    }
                }

                //bre
                sections = importer.Result(2);
                if (sections != null)
                {
                    sections.RemoveAt(0);
                    foreach (var item in sections)
                    {
                        var s = Animal.BreederDb.FirstOrDefault(x => x.Name == item);
                        if (s == null)
                        {
                            this.DictErrors++;
                        }
                        this.BreederDict.Add(new DictionarieValue { FromFile = item, FromDb = (s != null ? s.Name : noDictMsg) });
                    }
                }
                // The summary reports the total over all three sections.
                this.DictSummary = $"{this.DictErrors} dictionaries missing in database!";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Follows the same procedure as AnimalDictionariesConflicts for the sample lookups, using
        /// Result indexes 3 to 5 for type, status and quantity. Unlike the animal check it has no
        /// catch, so a failure reaches the caller, such as AddMissingDictAsync.
        /// </summary>
        public async Task SampleDictionariesConflicts()
        {
            Sample anyInst = new Sample();
            // Awaited before the static lists Sample.TypesDb, StatusDb and QuantityDb are read.
            await anyInst.GetAllAsync();

            this.SampleTypeDict = new ObservableCollection<DictionarieValue>();
            this.SampleStatusDict = new ObservableCollection<DictionarieValue>();
            this.QuantityDict = new ObservableCollection<DictionarieValue>();

            var importer = this.ImporterConfig();
            importer.Run();

            string noDictMsg = "ERROR - NO DICTIONARY IN BASE";
            // Both checks share DictErrors and DictSummary, so resetting here replaces any count
            // from the animal check.
            this.DictErrors = 0;

            //type
            var sections = importer.Result(3);
            if (sections != null)
            {
                // Drops the first entry, as in the animal check.
                sections.RemoveAt(0);
                foreach (var item in sections)
                {
                    var s = Sample.TypesDb.FirstOrDefault(x => x.Name == item);
                    if (s == null)
                    {
                        this.DictErrors++;
                    }
                    this.SampleTypeDict.Add(new DictionarieValue { FromFile = item, FromDb = (s != null ? s.Name : noDictMsg) });
                }
            }

            //status
            sections = importer.Result(4);
            if (sections != null)
            {
                sections.RemoveAt(0);
                foreach (var item in sections)
                {
                    var s = Sample.StatusDb.FirstOrDefault(x => x.Name == item);
                    if (s == null)
                    {
                        this.DictErrors++;
                    }
                    this.SampleStatusDict.Add(new DictionarieValue { FromFile = item, FromDb = (s != null ? s.Name : noDictMsg) });
                }
            }

            //quantity
            sections = importer.Result(5);
            if (sections != null)
            {
                sections.RemoveAt(0);
                foreach (var item in sections)
                {
                    var s = Sample.QuantityDb.FirstOrDefault(x => x.Name == item);
                    if (s == null)
                    {
                        this.DictErrors++;
                    }
                    this.QuantityDict.Add(new DictionarieValue { FromFile = item, FromDb = (s != null ? s.Name : noDictMsg) });
                }
            }

            this.DictSummary = $"{this.DictErrors} dictionaries missing in database!";
        }

        /// <summary>
        /// Builds a distinct-values reader for the current separator and step. ConfigureProcesor
        /// runs after Delimiter and Step are set, so it sees both values. The merged file is used
        /// whenever MergedFilePath is set, so an earlier merge changes the source of every later
        /// check.
        /// </summary>
        private CsvDistinctInColumn ImporterConfig()
        {
            CsvDistinctInColumn importer = new CsvDistinctInColumn();
            var proc = (DistinctInColumnImporter)importer.import;
            proc.Delimiter = this.SelectedSeparator.ToCharArray()[0];
            proc.Step = this.ImportStep;
            proc.ConfigureProcesor();
            string path = this.MergedFilePath == null ? this.FilePath : this.MergedFilePath;
            importer.import.Path = path;

            return importer;
        }
        #endregion Validate

        /// <summary>
        /// Reacts only to the Result property of the background mapping-name load.
        /// </summary>
        private void Mappings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Result")
            {
                // Selects the default mapping name if the loaded list contains it; otherwise
                // SelectedName becomes null.
                this.SelectedName = this.Mappings.Result.FirstOrDefault(n => n == StringResources.Default);
            }
        }
        #endregion methods
  
        #region interface implementation
        #region Context
        public int PageNr { get { return pageNr; } set { pageNr = value; } }
        public List<int> VisitedPages { get { return visitedPages; } set { visitedPages = value; } }
        public List<GraphicsModuleProject.IRefreshUI> RefreshObj { get { return refreshObj; } set { refreshObj = value; } }
        #endregion Context

        /// <summary>
        /// Fills FileColumns with the header names only, so index i is header column i. Used for
        /// the merge page; LoadCsvHeader instead puts EmptyField first.
        /// </summary>
        public void LoadCsvHeaderToMerger(string path)
        {
            try
            {
                this.readCsvHeader.Path = path;
                // Only the first character of SelectedSeparator is used. An empty separator throws
                // here, and the error is shown.
                this.readCsvHeader.Delimiter = this.SelectedSeparator.ToCharArray()[0];
                this.readCsvHeader.Import();

                this.fileColumns.Clear();
                foreach (string s in this.readCsvHeader.Header)
                {
                    this.fileColumns.Add(s);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Fills FileColumns for the mapping page with EmptyField first, so stored mapping indexes
        /// are one higher than header positions. Example: a header with Id and Name gives
        /// [EmptyField, Id, Name], and Name saves as 2.
        /// </summary>
        public void LoadCsvHeader(string path)
        {
            try
            {
                this.readCsvHeader.Path = path;
                this.readCsvHeader.Delimiter = this.SelectedSeparator.ToCharArray()[0];
                this.readCsvHeader.Import();

                this.fileColumns.Clear();
                this.FileColumns.Insert(0, this.EmptyField);
                foreach (string s in this.readCsvHeader.Header)
                {
                    this.fileColumns.Add(s);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        #region store and retrive mappings
        #region DBStorage
        /// <summary>
        /// Creates the stored mapping named StringResources.Default for the current step only when
        /// none exists, so this method leaves an existing default as it is.
        /// </summary>
        public void AddDefaultMapping()
        {
            try
            {
                using (ClisCtx ctx = new ClisCtx())
                {
                    var maps = ctx.Mappings.Where(m => m.Step == this.ImportStep);
                    var map = maps.FirstOrDefault(m => m.Name == StringResources.Default);

                    if (map == null)
                    {
                        map = new MappingCsv();
                        map.Name = StringResources.Default;

                        ISerializationService mappingData = new SerializationService(null);
                        ObservableCollection<int> animalsMap = null;
                        ObservableCollection<int> samplesMap = null;
                        ObservableCollection<int> testsMap = null;

                        // Steps outside 0 to 3 leave all three lists null, and those nulls are
                        // still serialized below.
                        if (this.ImportStep == 0)
                        {
                            map.Step = 0;
                            DefaultImport0Map(out animalsMap, out samplesMap, out testsMap);
                        }
                        else if (this.ImportStep == 1)
                        {
                            map.Step = 1;
                            DefaultImport1Map(out animalsMap, out samplesMap, out testsMap);
                        }
                        else if (this.ImportStep == 2)
                        {
                            map.Step = 2;
                            DefaultImport2Map(out animalsMap, out samplesMap, out testsMap);
                        }
                        else if (this.ImportStep == 3)
                        {
                            map.Step = 3;
                            DefaultImport3Map(out animalsMap, out samplesMap, out testsMap);
                        }

                        // Each entity list is stored as a serialized byte array, the format
                        // InitializeMappingFormDb reads back and casts to
                        // ObservableCollection<int>.
                        map.AnimalFile = mappingData.StreamToByteArray(
                            mappingData.SerializeToStream(animalsMap));
                        map.SampleFile = mappingData.StreamToByteArray(
                            mappingData.SerializeToStream(samplesMap));
                        map.TestFile = mappingData.StreamToByteArray(
                            mappingData.SerializeToStream(testsMap));

                        // PersistMapping opens its own context for the write, separate from the
                        // one used for the lookup above.
                        this.PersistMapping(map, StringResources.Default);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Step 0 defaults, one list per entity, with 13, 12 and 10 entries. Each number selects a
        /// FileColumns entry in the order of that entity's DbColumns, so a list's count must equal
        /// the header count or InitializeMappingFormDb rejects it.
        /// </summary>
        private static void DefaultImport0Map(out ObservableCollection<int> mapA, out ObservableCollection<int> mapS, out ObservableCollection<int> mapT)
        {
            mapA = new ObservableCollection<int>();
            mapA.AddRange(new List<int>
            {3, 4, 35, 34, 39, 38, 17, 19, 18, 29, 12, 26, 31});

            mapS = new ObservableCollection<int>();
            mapS.AddRange(new List<int>
            { 3, 1, 2, 25, 5, 27, 28, 0, 8, 10, 11, 7});

            mapT = new ObservableCollection<int>();
            mapT.AddRange(new List<int>
            { 3, 1, 2, 16, 14, 20, 21, 23, 24, 32 });
        }

        /// <summary>
        /// Step 1 defaults: 13 animal indexes, 4 sample indexes and 1 test index.
        /// </summary>
        private static void DefaultImport1Map(out ObservableCollection<int> mapA, out ObservableCollection<int> mapS, out ObservableCollection<int> mapT)
        {
            mapA = new ObservableCollection<int>();
            mapA.AddRange(new List<int>
            {5, 6, 11, 12, 13, 14, 15, 16, 8, 7, 9, 17, 10 });

            mapS = new ObservableCollection<int>();
            mapS.AddRange(new List<int>
            { 5, 1, 3, 4 });

            mapT = new ObservableCollection<int>();
            mapT.AddRange(new List<int>
            { 2 });
        }

        /// <summary>
        /// Step 2 defaults hold five sample indexes; the animal and test lists are empty.
        /// </summary>
        private static void DefaultImport2Map(out ObservableCollection<int> mapA, out ObservableCollection<int> mapS, out ObservableCollection<int> mapT)
        {
            mapA = new ObservableCollection<int>();
            mapA.AddRange(new List<int>
            { });

            mapS = new ObservableCollection<int>();
            mapS.AddRange(new List<int>
            { 2, 4, 5, 9, 11 });

            mapT = new ObservableCollection<int>();
            mapT.AddRange(new List<int>
            {});
        }

        /// <summary>
        /// Step 3 defaults hold six test indexes only.
        /// </summary>
        private static void DefaultImport3Map(out ObservableCollection<int> mapA, out ObservableCollection<int> mapS, out ObservableCollection<int> mapT)
        {
            mapA = new ObservableCollection<int>();
            mapA.AddRange(new List<int>
            {});

            mapS = new ObservableCollection<int>();
            mapS.AddRange(new List<int>
            {});

            mapT = new ObservableCollection<int>();
            mapT.AddRange(new List<int>
            { 23,4,21,22,24,25 });
        }

        /// <summary>
        /// Sets DbColumns to the animal headers for the step, reloads mappingData by SelectedName
        /// and appends the stored indexes to AssignedFileColumns. Step 2 has no branch here, so
        /// DbColumns keeps its previous value.
        /// </summary>
        public void InitializeAnimalMapping()
        {
            try
            {
                if (this.ImportStep == 0)
                {
                    this.DbColumns = Animal.import0Headers.Headers;
                }
                else if (this.ImportStep == 1)
                {
                    this.DbColumns = Animal.import1Headers.Headers;
                }
                else if (this.ImportStep == 3)
                {
                    this.DbColumns = Animal.import3Headers.Headers;
                }

                using (ClisCtx ctx = new ClisCtx())
                {
                    var maps = ctx.Mappings.Where(m => m.Step == this.ImportStep);
                    // When no mapping has the selected name, a new MappingCsv is used.
                    // InitializeMappingFormDb returns without change if its byte array is null.
                    this.mappingData = maps.FirstOrDefault(m => m.Name == this.SelectedName) ?? new MappingCsv();
                }

                this.InitializeMappingFormDb(this.mappingData.AnimalFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Works like InitializeAnimalMapping for samples, with a header set for each of steps 0 to
        /// 3, and reads SampleFile.
        /// </summary>
        public void InitializeSampleMapping()
        {
            try
            {
                if (this.ImportStep == 0)
                {
                    this.DbColumns = Sample.import0Headers.Headers;
                }
                else if (this.ImportStep == 1)
                {
                    this.DbColumns = Sample.import1Headers.Headers;
                }
                else if (this.ImportStep == 2)
                {
                    this.DbColumns = Sample.import2Headers.Headers;
                }
                else if (this.ImportStep == 3)
                {
                    this.DbColumns = Sample.import3Headers.Headers;
                }


                using (ClisCtx ctx = new ClisCtx())
                {
                    var maps = ctx.Mappings.Where(m => m.Step == this.ImportStep);
                    this.mappingData = maps.FirstOrDefault(m => m.Name == this.SelectedName) ?? new MappingCsv();
                }

                this.InitializeMappingFormDb(this.mappingData.SampleFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Works like InitializeAnimalMapping for tests and reads TestFile. Step 2 has no branch
        /// here, so DbColumns keeps its previous value.
        /// </summary>
        public void InitializeTestMapping()
        {
            try
            {
                if (this.ImportStep == 0)
                {
                    this.DbColumns = Test.import0Headers.Headers;
                }
                else if (this.ImportStep == 1)
                {
                    this.DbColumns = Test.import1Headers.Headers;
                }
                else if (this.ImportStep == 3)
                {
                    this.DbColumns = Test.import3Headers.Headers;
                }

                using (ClisCtx ctx = new ClisCtx())
                {
                    var maps = ctx.Mappings.Where(m => m.Step == this.ImportStep);
                    this.mappingData = maps.FirstOrDefault(m => m.Name == this.SelectedName) ?? new MappingCsv();
                }

                this.InitializeMappingFormDb(this.mappingData.TestFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Pads or trims AssignedFileColumns to the DbColumns length, turns the names into
        /// FileColumns indexes and replaces the stored record. InitializeAnimalMapping must have
        /// run so that mappingData and DbColumns belong to this entity.
        /// </summary>
        public void SaveAnimalMapping()
        {
            this.ParseAssingment(this.AssignedFileColumns);
            this.mappingData.AnimalFile = this.AssignNumbers();
            this.PersistMapping(this.mappingData, this.SelectedName);
        }
        /// <summary>
        /// Same sequence as SaveAnimalMapping, writing SampleFile; it relies on
        /// InitializeSampleMapping having set DbColumns.
        /// </summary>
        public void SaveSampleMapping()
        {
            this.ParseAssingment(this.AssignedFileColumns);
            this.mappingData.SampleFile = this.AssignNumbers();
            this.PersistMapping(this.mappingData, this.SelectedName);
        }
        /// <summary>
        /// Same sequence as SaveAnimalMapping, writing TestFile; it relies on InitializeTestMapping
        /// having set DbColumns.
        /// </summary>
        public void SaveTestMapping()
        {
            this.ParseAssingment(this.AssignedFileColumns);
            this.mappingData.TestFile = this.AssignNumbers();
            this.PersistMapping(this.mappingData, this.SelectedName);
        }

        /// <summary>
        /// Deserializes an index list and adds FileColumns[i] to AssignedFileColumns for each
        /// index, after any items already there; Reset clears them. A count that differs from
        /// DbColumns throws before anything is added. An index outside FileColumns throws part way,
        /// leaving the earlier items added.
        /// </summary>
        private void InitializeMappingFormDb(byte[] array)
        {
            try
            {
                // A null array leaves the assignments unchanged, with no message.
                if (array == null) return;
                MemoryStream s = new MemoryStream(array);
                ISerializationService mappingData = new SerializationService(null);
                // The stream must hold an ObservableCollection<int>, as written by
                // AddDefaultMapping or AssignNumbers; any other type fails the cast.
                var data = (ObservableCollection<int>)mappingData.DeserializeFromStream(s);
                // if headers number doesnt match each other - error
                if (this.DbColumns.Count() != data.Count)
                {
                    throw new Exception("Number of columns assign doesnt match database. Please correct.");
                }
                foreach (var i in data)
                {
                    this.AssignedFileColumns.Add(this.FileColumns[i]);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Makes the list's length equal DbColumns.Length. Example: 13 database columns and 10
        /// items give dif 3 and add three fillers; 15 items give dif -2 and remove the last two.
        /// </summary>
        private void ParseAssingment<T>(ObservableCollection<T> c)
        {
            try
            {
                int dif = this.DbColumns.Length - c.Count;
                int i;
                if (dif > 0)
                {
                    for (i = 0; i < dif; i++)
                    {
                        // Only string and int lists are padded: string gets EmptyField and int
                        // gets 0. Any other T gets nothing added.
                        if (typeof(T) == typeof(string)) c.Add((T)(object)this.EmptyField);
                        if (typeof(T) == typeof(int)) c.Add((T)(object)0);
                    }
                }
                else if (dif < 0)
                {
                    // Trims from the end, so the assignments kept are the ones that line up with
                    // the first DbColumns entries.
                    dif *= -1;
                    for (i = 0; i < dif; i++)
                    {
                        c.RemoveAt(c.Count - 1);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Turns each assigned name into its FileColumns index, collects the indexes in
        /// AssignedFileColumnsNumbers and returns them serialized. It expects at least
        /// DbColumns.Length assigned items, which ParseAssingment provides.
        /// </summary>
        private byte[] AssignNumbers()
        {
            this.AssignedFileColumnsNumbers.Clear();
            for (int i = 0; i < this.DbColumns.Length; i++)
            {
                // IndexOf returns the first matching position, or -1 for a name not in
                // FileColumns. Example: FileColumns [EmptyField, Id, Name] with assignments [Name,
                // EmptyField] saves [2, 0].
                var ind = this.FileColumns.IndexOf(this.AssignedFileColumns[i]);
                this.AssignedFileColumnsNumbers.Add(ind);
            }

            ISerializationService mappingData = new SerializationService(null);
            return mappingData.StreamToByteArray(
                mappingData.SerializeToStream(this.AssignedFileColumnsNumbers));
        }

        /// <summary>
        /// Writes the record under the current step and the given name, replacing any record stored
        /// under the same pair.
        /// </summary>
        private void PersistMapping(MappingCsv mappingData, string selectedName)
        {   // persistence
            // Step and Name on the passed object are overwritten, so the caller's object is
            // changed before it is stored.
            mappingData.Step = this.ImportStep;
            mappingData.Name = selectedName;
            using (ClisCtx ctx = new ClisCtx())
            {
                var maps = ctx.Mappings.Where(m => m.Step == mappingData.Step);
                var map = maps.FirstOrDefault(m => m.Name == mappingData.Name);
                // The old record is deleted and committed before the insert, so this method
                // replaces a stored pair rather than adding a second one.
                if (map != null)
                {
                    ctx.Mappings.Remove(map);
                    ctx.SaveChanges();
                }

                ctx.Mappings.Add(mappingData);
                ctx.SaveChanges();
            }
        }

        #endregion DBStorage
        #endregion store and retrive mappings

        #region NOTIFYPROP
        int pageNr;
        List<int> visitedPages;
        List<GraphicsModuleProject.IRefreshUI> refreshObj;
        private ObservableCollection<int> assignedFileColumnsNumbers;
        ObservableCollection<DictionarieValue> sexDict;
        ObservableCollection<DictionarieValue> raceDict;
        ObservableCollection<DictionarieValue> breederDict;
        ObservableCollection<DictionarieValue> sampleTypeDict;
        ObservableCollection<DictionarieValue> sampleStatusDict;
        ObservableCollection<DictionarieValue> quantityDict;
        string dictSummary;
        /// <summary>
        /// Count of unmatched file values from the last conflict check. AddMissingDictCmd is
        /// enabled only while it is above zero.
        /// </summary>
        int dictErrors;
        string readFileSummary;
        string filePath;
        /// <summary>
        /// Set by MergeCommand. While it is not null, ImporterConfig reads this file instead of
        /// FilePath.
        /// </summary>
        string mergedFilePath;
        string conflictsSummary;
        string saveSummary;
        bool isBusy;

        int step;
        SeparatorModel separators;
        string selectedSeparator;
        string selectedName;
        string column1;
        string column2;
        /// <summary>
        /// Database column names for the current entity and step. Its length drives the padding in
        /// ParseAssingment and the loop in AssignNumbers.
        /// </summary>
        string[] dbColumns;
        ObservableCollection<string> fileColumns;
        ObservableCollection<string> assignedFileColumns;
        private Counters counters;
        private NotifyTaskCompletion<List<string>> mappings;
        private ICommand mergeCommand;
        private ICommand reset;
        private ICommand addMissingDictCmd;
        private List<Animal> animals;
        private List<Sample> samples;
        private List<Test> tests;
        private ObservableCollection<string> readFileErrors;
        private ObservableCollection<string> validationErrors;
        private ObservableCollection<UpdateDecision<Animal>> animalsToUpdateOnDemand;
        private List<Animal> animalsToUpdate;
        private ObservableCollection<UpdateDecision<Sample>> samplesToUpdateOnDemand;
        private List<Sample> samplesToUpdate;
        private ObservableCollection<UpdateDecision<Test>> testsToUpdateOnDemand;
        private List<Test> testsToUpdate;
        private ObservableCollection<string> saveErrors;


        public string FilePath
        {
            get { return this.filePath; }
            set
            {
                this.SetProperty(ref this.filePath, value);
            }
        }
        public string MergedFilePath
        {
            get { return this.mergedFilePath; }
            set
            {
                this.SetProperty(ref this.mergedFilePath, value);
            }
        }


        /// <summary>
        /// Selects which default mappings, header sets and lookup checks apply. Most methods read
        /// it at call time, so changing it later affects the next call.
        /// </summary>
        public int ImportStep
        {
            get { return this.step; }
            set
            {
                this.SetProperty(ref this.step, value);
            }
        }
        public SeparatorModel SeparatorModel
        {
            get { return this.separators; }
        }
        /// <summary>
        /// Skips SetProperty when the value is unchanged.
        /// </summary>
        public string SelectedSeparator
        {
            get { return this.selectedSeparator; }
            set
            {
                if (value != this.selectedSeparator)
                {
                    this.SetProperty(ref this.selectedSeparator, value);
                }
            }
        }
        /// <summary>
        /// The private setter is assigned only in Initialize. Its completion feeds
        /// Mappings_PropertyChanged.
        /// </summary>
        public NotifyTaskCompletion<List<string>> Mappings { get => mappings; private set => mappings = value; }
        public string SelectedName
        {
            get { return this.selectedName; }
            set
            {
                this.SetProperty(ref this.selectedName, value);
            }
        }
        /// <summary>
        /// Text of the first merge column; MergeCommand parses it with GetInt32.
        /// </summary>
        public string Column1
        {
            get { return this.column1; }
            set
            {
                this.SetProperty(ref this.column1, value);
            }
        }
        public string Column2
        {
            get { return this.column2; }
            set
            {
                this.SetProperty(ref this.column2, value);
            }
        }
        public ICommand MergeCommand { get => mergeCommand; set => mergeCommand = value; }


        public string[] DbColumns
        {
            get { return this.dbColumns; }
            set
            {
                this.SetProperty(ref this.dbColumns, value);
            }
        }
        public ObservableCollection<string> FileColumns
        {
            get { return this.fileColumns; }
        }
        /// <summary>
        /// Bound list of the chosen file column names, one slot per DbColumns entry once padded.
        /// Save*Mapping calls pad or trim it in place.
        /// </summary>
        public ObservableCollection<string> AssignedFileColumns
        {
            get { return this.assignedFileColumns; }
            set { this.assignedFileColumns = value; }
        }
        public ObservableCollection<int> AssignedFileColumnsNumbers
        {
            get { return this.assignedFileColumnsNumbers; }
            set { this.assignedFileColumnsNumbers = value; }
        }
        public ICommand Reset { get => reset; set => reset = value; }


        public ObservableCollection<DictionarieValue> SexDict
        {
            get { return this.sexDict; }
            set
            {
                this.SetProperty(ref this.sexDict, value);
            }
        }
        public ObservableCollection<DictionarieValue> RaceDict
        {
            get { return this.raceDict; }
            set
            {
                this.SetProperty(ref this.raceDict, value);
            }
        }
        public ObservableCollection<DictionarieValue> BreederDict
        {
            get { return this.breederDict; }
            set
            {
                this.SetProperty(ref this.breederDict, value);
            }
        }
        public ObservableCollection<DictionarieValue> SampleTypeDict
        {
            get { return this.sampleTypeDict; }
            set
            {
                this.SetProperty(ref this.sampleTypeDict, value);
            }
        }
        public ObservableCollection<DictionarieValue> SampleStatusDict
        {
            get { return this.sampleStatusDict; }
            set
            {
                this.SetProperty(ref this.sampleStatusDict, value);
            }
        }
        public ObservableCollection<DictionarieValue> QuantityDict
        {
            get { return this.quantityDict; }
            set
            {
                this.SetProperty(ref this.quantityDict, value);
            }
        }
        public string DictSummary
        {
            get { return this.dictSummary; }
            set
            {
                this.SetProperty(ref this.dictSummary, value);
            }
        }
        public int DictErrors
        {
            get { return this.dictErrors; }
            set
            {
                this.SetProperty(ref this.dictErrors, value);
            }
        }
        public ICommand AddMissingDictCmd { get => addMissingDictCmd; set => addMissingDictCmd = value; }


        public List<Animal> Animals { get => animals; set => animals = value; }
        public List<Sample> Samples { get => samples; set => samples = value; }
        public List<Test> Tests { get => tests; set => tests = value; }
        public ObservableCollection<string> ReadFileErrors { get => readFileErrors; set => readFileErrors = value; }
        public string ReadFileSummary
        {
            get { return this.readFileSummary; }
            set
            {
                this.SetProperty(ref this.readFileSummary, value);
            }
        }
        public ObservableCollection<string> ValidationErrors { get => validationErrors; set => validationErrors = value; }


        public ObservableCollection<UpdateDecision<Animal>> AnimalsToUpdateOnDemand { get => animalsToUpdateOnDemand; set => animalsToUpdateOnDemand = value; }
        public List<Animal> AnimalsToUpdate { get => animalsToUpdate; set => animalsToUpdate = value; }

        public ObservableCollection<UpdateDecision<Sample>> SamplesToUpdateOnDemand { get => samplesToUpdateOnDemand; set => samplesToUpdateOnDemand = value; }

        public List<Sample> SamplesToUpdate { get => samplesToUpdate; set => samplesToUpdate = value; }

        public ObservableCollection<UpdateDecision<Test>> TestsToUpdateOnDemand { get => testsToUpdateOnDemand; set => testsToUpdateOnDemand = value; }
        public List<Test> TestsToUpdate { get => testsToUpdate; set => testsToUpdate = value; }
        public string ConflictsSummary
        {
            get { return this.conflictsSummary; }
            set
            {
                this.SetProperty(ref this.conflictsSummary, value);
            }
        }



        public string SaveSummary
        {
            get { return this.saveSummary; }
            set
            {
                this.SetProperty(ref this.saveSummary, value);
            }
        }
        public ObservableCollection<string> SaveErrors { get => saveErrors; set => saveErrors = value; }


        public void Cancel()
        {

        }

        public void Dispose()
        {

        }

        public bool IsBusy
        {
            get { return this.isBusy; }
            set
            {
                this.SetProperty(ref this.isBusy, value);
            }
        }
        #endregion NOTIFYPROP

        #region export
        /// <summary>
        /// Writes a CSV report of the imported samples, then logs the output path to the database
        /// and to Animal.Logger. Failures are shown, not rethrown.
        /// </summary>
        public async Task ExportOnImport1()
        {
            try
            {
                IExportDefinitionService exportDef = new ExportImport1Report();
                IExportType<Sample> export = new ExportTypeStringBuilder<Sample>(exportDef);
                DateTime stamp = DateTime.Now;
                // The format uses a month without a leading zero and a 12-hour clock hour, and the
                // file is written to a fixed folder.
                string format = "M_dd_yyyy___hh_mm_ss";
                string date = stamp.ToString(format);
                string filePath = $@"c:\clis\report\{date}.csv";
                export.Initialize(filePath, false);
                export.WriteHeader();
                Sample inst = new Sample();

                List<Sample> data = new List<Sample>();

                using (var ctx = new ClisCtx())
                {
                    // Each sample is queried again by LabNr, one awaited query at a time. Samples
                    // not found in the database are left out of the report.
                    foreach (var item in this.Samples)
                    {
                        var obj = await inst.QueryAll(ctx).FirstOrDefaultAsync(o => o.LabNr == item.LabNr);
                        if (obj != null)
                        {
                            data.Add(obj);
                        }
                    }

                    foreach (var item in data)
                    {
                        export.WriteObjAsRow(item);
                    }
                    // The export is disposed before either log entry is written.
                    await export.DisposeAsync();
                    string info = $"Import report was generated to {filePath}";

                    IDbService dbService = new DbService();
                    // The database log entry uses the same context that loaded the samples.
                    await Loging.LogDbAsync<RecordLog>(dbService, ctx, "Export", info);
                    Animal.Logger.Log(info, Category.Info, Priority.None);
                }
            }

            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        #endregion
        #endregion interface implementation




    }

}
