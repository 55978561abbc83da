/*
 * Reads an import file into the wizard model's lists of animals, samples and tests, with the set
 * of readers chosen by BusinessObject.ImportStep. PrepareForNext starts PrepareModel, which runs
 * the readers and then any relation step, either as concurrent pool tasks or as a chain of
 * continuations. Each reader opens an importer on the merged or plain file path, pulls objects
 * until ReadType returns null, counts valid and failed rows, drops duplicates and appends a
 * summary through the UI dispatcher. The relation steps link tests to samples, number test IDs
 * after those already stored, and remove tests that carry an error. IsValid can only succeed once
 * a run has set done to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.IOModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class ReadFileStep1PageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        /// <summary>
        /// Selects the concurrent variant of each step in PrepareModel; the sequential variants are
        /// used only when this is false.
        /// </summary>
        bool parallelWork = true;
        /// <summary>
        /// Starts at -1 and is set to 1 only at the end of a finished run, so IsValid stays false
        /// until then.
        /// </summary>
        int done;

        public ReadFileStep1PageViewModel(ClisWizardModel model) : base(model) { done = -1; }

        async Task PrepareModel()
        {
            try
            {
                DisplayName = "Read File";

                // Step 0 reads all three kinds and links them, step 1 reads animals and samples,
                // step 2 reads only samples, and step 3 reads tests and then links them. Any other
                // step value does nothing.
                if (this.BusinessObject.ImportStep == 0)
                {
                    if (parallelWork)
                    {
                        await ParallelSequentialMix(() => ReadAnimals(), () => ReadSamples(), () => ReadTests(), () => SetRelations0());
                    }
                    else
                    {
                        // The sequential variants are not awaited. PrepareModel returns as soon as
                        // the chain starts, and done is set later from the last continuation.
                        SequentialTasks(() => ReadAnimals(), () => ReadSamples(), () => ReadTests(), () => SetRelations0());
                    }
                }
                else
                {
                    if (this.BusinessObject.ImportStep == 1)
                    {
                        if (parallelWork)
                        {
                            await ParallelSequentialMixStep1(() => ReadAnimals(), () => ReadSamples());
                        }
                        else
                        {
                            SequentialTasksStep1(() => ReadAnimals(), () => ReadSamples());
                        }

                    }
                    else
                    {
                        if (this.BusinessObject.ImportStep == 2)
                        {
                            // Step 2 only reads samples. The task is awaited, so an exception
                            // inside it is shown by the catch below.
                            var t = new Task(() => { BusinessObject.IsBusy = true; try { ReadSamples(); done = 1; InvalidateCommandsOnUI(); } finally { BusinessObject.IsBusy = false; } });
                            t.Start();
                            await t;
                        }
                        else if (this.BusinessObject.ImportStep == 3)
                        {
                            if (parallelWork)
                            {
                                await ParallelSequentialMixStep3(() => ReadTests(), () => SetRelations3());
                            }
                            else
                            {
                                SequentialTasksStep3(() => ReadTests(), () => SetRelations3());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { System.Windows.MessageBox.Show(ex.ToString()); }
        }

        /// <summary>
        /// Runs the four actions one after another on the thread pool by chaining continuations. A
        /// plain ContinueWith runs whether or not the previous task faulted, so later steps still
        /// run after an earlier one throws.
        /// </summary>
        void SequentialTasks(Action task1, Action task2, Action task3, Action task4)
        {
            var t = new Task(() => { BusinessObject.IsBusy = true; task1(); });
            var nt = t.ContinueWith((p) => task2());
            var nn = nt.ContinueWith((m) => task3());
            var tf = nn.ContinueWith(r => { task4(); done = 1; InvalidateCommandsOnUI(); BusinessObject.IsBusy = false; });
            // The chain is built first and only then started. Each continuation fires when its
            // predecessor completes.
            t.Start();
        }

        /// <summary>
        /// This is the step 1 form of SequentialTasks. It reads animals and then samples, and no
        /// relation step follows.
        /// </summary>
        void SequentialTasksStep1(Action task1, Action task2)
        {
            var t = new Task(() => { BusinessObject.IsBusy = true; task1(); });
            var nt = t.ContinueWith((p) => task2());
            var tf = nt.ContinueWith(r => { done = 1; InvalidateCommandsOnUI(); BusinessObject.IsBusy = false; });
            t.Start();
        }

        /// <summary>
        /// This is the step 3 form. It reads tests, then the continuation links them and marks the
        /// run done.
        /// </summary>
        void SequentialTasksStep3(Action task1, Action task2)
        {
            var t = new Task(() => { BusinessObject.IsBusy = true; task1(); });
            var nt = t.ContinueWith((p) => { task2(); done = 1; InvalidateCommandsOnUI(); BusinessObject.IsBusy = false; });
            t.Start();
        }

        /// <summary>
        /// Runs task1 to task3 at once and task4 after all of them. This works because each reader
        /// fills its own list: Animals, Samples or Tests.
        /// </summary>
        async Task ParallelSequentialMix(Action task1, Action task2, Action task3, Action task4)
        {
            var tasks = new Task[3];
            // IsBusy is set inside the first task, so it becomes true on a pool thread shortly
            // after the call rather than immediately.
            tasks[0] = Task.Factory.StartNew(() => { BusinessObject.IsBusy = true; task1(); });
            tasks[1] = Task.Factory.StartNew(task2);
            tasks[2] = Task.Factory.StartNew(task3);
            // Animals, samples and tests are read at the same time. Relations run only after all
            // three finish, because SetRelations0 needs the complete Samples and Tests lists. The
            // continuation rethrows a read fault, so done is then not set.
            await Task.WhenAll(tasks).ContinueWith((m) => { try { m.Wait(); task4(); done = 1; InvalidateCommandsOnUI(); } finally { BusinessObject.IsBusy = false; } });
        }
        /// <summary>
        /// This is the step 1 form. Animals and samples are read concurrently, and m.Wait()
        /// rethrows a read fault so that done stays unset while IsBusy is still cleared.
        /// </summary>
        async Task ParallelSequentialMixStep1(Action task1, Action task2)
        {
            var tasks = new Task[2];
            tasks[0] = Task.Factory.StartNew(() => { BusinessObject.IsBusy = true; task1(); });
            tasks[1] = Task.Factory.StartNew(task2);
            await Task.WhenAll(tasks).ContinueWith((m) => { try { m.Wait(); done = 1; InvalidateCommandsOnUI(); } finally { BusinessObject.IsBusy = false; } });
        }

        /// <summary>
        /// This is the step 3 form. There is a single read task, and task2 runs in its continuation
        /// once the tests have been read.
        /// </summary>
        async Task ParallelSequentialMixStep3(Action task1, Action task2)
        {
            var tasks = new Task[1];
            tasks[0] = Task.Factory.StartNew(() => { BusinessObject.IsBusy = true; task1(); });
            await Task.WhenAll(tasks).ContinueWith((m) => { task2(); done = 1; InvalidateCommandsOnUI(); BusinessObject.IsBusy = false; });
        }

        /// <summary>
        /// Links the tests read in step 0 to the sample objects read in the same run, numbers their
        /// IDs and removes tests that have errors.
        /// </summary>
        void SetRelations0()
        {
            foreach (var test in BusinessObject.Tests)
            {
                // Matching is by LabNr. When a match is found, the test points at the shared
                // sample from Samples; otherwise it keeps the sample it was read with.
                var s = BusinessObject.Samples.FirstOrDefault(o => o.LabNr == test.Sample.LabNr);
                if (s != null)
                {
                    test.Sample = s;
                }
            }

            foreach (var sample in BusinessObject.Samples)
            {
                int dbCounter = 0;

                // Opens a new context for each sample, so the database is queried once per sample.
                using (var ctx = new ClisCtx())
                {
                    // Tests already stored for this LabNr offset the new numbers, as in
                    // SetRelations3, so the new IDs continue after them.
                    dbCounter = new Test().QueryAll(ctx).Where(o => o.Sample.LabNr == sample.LabNr).Count();
                }

                var stList = BusinessObject.Tests.Where(o => o.Sample.LabNr == sample.LabNr).ToList();
                int counter = 0;
                foreach (var ct in stList)
                {
                    // LabNr must be at least 3 characters, or Substring throws. For example, LabNr
                    // "ABC123" with 2 stored tests and 2 new tests gives "T123|3" and "T123|4".
                    ct.TestId = $"T{sample.LabNr.Substring(3)}|{counter + 1 + dbCounter}";
                    counter++;
                }
            }

            var toRemove = new List<int>();
            int errCounter = 0;
            // errCounter follows each test's position in Tests, so toRemove receives ascending
            // indexes of the tests that failed.
            foreach (var test in BusinessObject.Tests)
            {
                this.ValidateTest(test, toRemove, errCounter);
                errCounter++;
            }
            RemoveFromDbSave(toRemove);

            // Both totals are taken after the failed tests have been removed.
            tvc.all = BusinessObject.Tests.Count;
            trc.all = BusinessObject.Tests.Count;
            // Runs through the dispatcher because this method runs on a pool thread, and
            // ReadFileSummary is a model property updated on the UI thread.
            Application.Current.Dispatcher.Invoke(() => { BusinessObject.ReadFileSummary += "Test Summary:" + Environment.NewLine; BusinessObject.ReadFileSummary += tvc.ToString(); });
        }

        /// <summary>
        /// This is the step 3 counterpart of SetRelations0. Samples come from the tests themselves,
        /// not from a sample read, and errors are shown here rather than passed up to the caller.
        /// </summary>
        void SetRelations3()
        {
            try
            {
                foreach (var test in BusinessObject.Tests)
                {
                    // Contains relies on Sample equality, so a sample already in the list under
                    // that equality is not added again.
                    if (test.Sample != null && !BusinessObject.Samples.Contains(test.Sample))
                    {
                        BusinessObject.Samples.Add(test.Sample);
                    }
                }

                foreach (var sample in BusinessObject.Samples)
                {
                    int dbCounter = 0;
                    // This instance is used only to reach QueryAll; the loop below reuses the
                    // variable for each listed test.
                    var test = new Test();
                    using (var ctx = new ClisCtx())
                    {
                        dbCounter =
                            test.QueryAll(ctx).Where(o => o.Sample.LabNr == sample.LabNr).Count();
                    }

                    var stList = BusinessObject.Tests.Where(o => o.Sample.LabNr == sample.LabNr).ToList();
                    int counter = 0;
                    foreach (var st in stList)
                    {
                        test = st;
                        test.TestId = $"T{sample.LabNr.Substring(3)}|{counter + 1 + dbCounter}";
                        counter++;
                    }
                }

                var toRemove = new List<int>();
                int errCounter = 0;
                foreach (var test in BusinessObject.Tests)
                {
                    this.ValidateTest(test, toRemove, errCounter);
                    errCounter++;
                }
                RemoveFromDbSave(toRemove);

                int all = BusinessObject.Tests.Count;
                tvc.all = all;
                trc.all = all;
                Application.Current.Dispatcher.Invoke(() => { BusinessObject.ReadFileSummary += "Test Summary:" + Environment.NewLine; BusinessObject.ReadFileSummary += tvc.ToString(); });
            }
            catch (Exception ex)
            { System.Windows.MessageBox.Show(ex.ToString()); }

        }

        /// <summary>
        /// Removes tests by index from the end so that earlier indexes stay valid. For example,
        /// [1,3] becomes [3,1]; removing in the original order would take out index 1 and then the
        /// test that was originally at index 4.
        /// </summary>
        void RemoveFromDbSave(List<int> toRemove)
        {
            toRemove.Reverse();
            for (int i = 0; i < toRemove.Count; i++)
            {
                // Indexes outside the list are skipped rather than throwing.
                if (toRemove[i] >= 0 && toRemove[i] < BusinessObject.Tests.Count)
                {
                    BusinessObject.Tests.RemoveAt(toRemove[i]);
                }
            }
        }

        /// <summary>
        /// Tests that carry an error are still added to Tests here. ValidateTest filters them out
        /// later in the relation step.
        /// </summary>
        void ReadTests()
        {
            IImportType<Test> importerT;
            this.ConfigForTestsRead(out importerT);
            this.TestReadLoop(importerT);

            importerT.Dispose(); importerT = null;
        }

        /// <summary>
        /// Adds each test that ReadTestsCondition yields until it returns false.
        /// </summary>
        void TestReadLoop(IImportType<Test> importer)
        {
            int cnt = 0;
            Test readObj;
            while (ReadTestsCondition(BusinessObject.ImportStep, importer, out readObj))
            {
                BusinessObject.Tests.Add(readObj);
                cnt++;
            }
        }

        /// <summary>
        /// i is the test's position in Tests. It is recorded only for failed tests, and the error
        /// text is added to ReadFileErrors on the UI thread.
        /// </summary>
        void ValidateTest(Test readObj, List<int> toRem, int i)
        {
            if (string.IsNullOrWhiteSpace(readObj.Error))
            {
                tvc.valid++;
            }
            else
            {
                toRem.Add(i);
                Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add($"Test {readObj.TestId} has error {readObj.Error}"));
                tvc.error++;
            }
        }

        public override bool IsValid()
        {
            // All four counter checks must pass, and the run must be complete (done == 1).
            bool res = avc.IsValid && svc.IsValid && tvc.IsValid && afc.IsValid && done == 1;
            return res;
        }

        void ConfigForTestsRead(out IImportType<Test> importerT)
        {
            importerT = new ImportTypeStream<Test>(new TestImportFromCsv());
            // A non-blank MergedFilePath takes precedence over FilePath. The same choice is made
            // for samples and animals.
            var path = (string.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath);
            // Only the first character of SelectedSeparator is used, and the string must not be
            // empty.
            importerT.Initialize(path, BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importerT.ReadHeader();
        }

        /// <summary>
        /// Reads tests only in steps 0 and 3. In any other step it returns false at once, so the
        /// read loop adds nothing.
        /// </summary>
        static bool ReadTestsCondition(int step, IImportType<Test> importer, out Test readObj)
        {
            if (step == 0 || step == 3)
            {
                readObj = importer.ReadType();
                return (readObj != null);
            }
            else
            {
                readObj = null;
                return false;
            }
        }

        /// <summary>
        /// The counter starts at the next database sample ID and is used only by the step 1 read.
        /// </summary>
        void ReadSamples()
        {
            IImportType<Sample> importer;
            int counter;
            ConfigForSampleRead(out importer, out counter);

            this.SampleReadLoop(importer, ref counter);

            importer.Dispose(); importer = null;

            // The totals are taken before duplicates are removed, so the difference gives the
            // number of duplicates.
            int all = BusinessObject.Samples.Count;
            svc.all = all;
            src.all = all;
            DeleteSampleDuplicates();

            Application.Current.Dispatcher.Invoke(() => { BusinessObject.ReadFileSummary += "Sample Summary:" + Environment.NewLine; BusinessObject.ReadFileSummary += svc.ToString(); });
        }

        /// <summary>
        /// Distinct depends on Sample equality. For example, 10 samples that collapse to 8 give
        /// dupInF = 2.
        /// </summary>
        private void DeleteSampleDuplicates()
        {
            BusinessObject.Samples = BusinessObject.Samples.Distinct().ToList();
            src.dupInF = src.all - BusinessObject.Samples.Count;
        }

        private void SampleReadLoop(IImportType<Sample> importer, ref int counter)
        {
            Sample readObj;
            // Failed rows are not added to Samples but go to ReadFileErrors. The counter advances
            // on every row, whether valid or failed.
            while (ReadSamplesCondition(BusinessObject.ImportStep, importer, counter, out readObj))
            {
                if (string.IsNullOrWhiteSpace(readObj.Error))
                {
                    if (!this.BusinessObject.Samples.Contains(readObj))
                    {
                        this.BusinessObject.Samples.Add(readObj);
                    }
                    svc.valid++;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add($"Sample {readObj.LabNr} has error {readObj.Error}"));
                    svc.error++;
                }

                counter++;
            }
        }

        void ConfigForSampleRead(out IImportType<Sample> importer, out int counter)
        {
            importer = new ImportTypeStream<Sample>(new SampleImportFromCsv());
            var path = (string.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath);
            importer.Initialize(path, BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importer.ReadHeader();

            // For example, if NextDbIdS returns 100, the step 1 reads pass 100, 101, 102 and so on
            // to ReadType(counter).
            counter = Sample.NextDbIdS().Value;
        }

        /// <summary>
        /// Step 1 reads with ReadType(counter); steps 0, 2 and 3 use the plain ReadType. Any other
        /// step returns false without reading.
        /// </summary>
        static bool ReadSamplesCondition(int step, IImportType<Sample> importer, int counter, out Sample readObj)
        {
            switch (step)
            {
                case 0:
                case 2:
                case 3:
                    {
                        readObj = importer.ReadType();
                    }
                    break;
                case 1:
                    {
                        readObj = importer.ReadType(counter);
                    }
                    break;
                default:
                    {
                        readObj = null;
                    }
                    break;
            }

            return (readObj != null);
        }

        /// <summary>
        /// Reads every row, adds the valid animals and their relatives, then counts, removes
        /// duplicates and reports a summary.
        /// </summary>
        void ReadAnimals()
        {
            var importerA = ConfigAnimalRead();
            Animal dummyAn = ReadLoop(importerA);

            importerA.Dispose(); importerA = null;
            int all = BusinessObject.Animals.Count;
            avc.all = all;
            // These totals are set before DeleteAnimalDuplicates runs, so arc.dupInF is the number
            // of entries that Distinct removes.
            afc.all = all;
            arc.all = all;

            DeleteAnimalDuplicates();

            Application.Current.Dispatcher.Invoke(() => { BusinessObject.ReadFileSummary += "Animal Summary:" + Environment.NewLine; BusinessObject.ReadFileSummary += avc.ToString(); BusinessObject.ReadFileSummary += afc.ToString(); });
        }

        private void DeleteAnimalDuplicates()
        {
            BusinessObject.Animals = BusinessObject.Animals.Distinct().ToList();
            arc.dupInF = arc.all - BusinessObject.Animals.Count;
        }

        /// <summary>
        /// Each row can add up to four animals in this order: the dam's sire, the dam, the sire,
        /// then the row animal. The returned value is the last ReadType result, which ends the
        /// loop.
        /// </summary>
        private Animal ReadLoop(IImportType<Animal> importerA)
        {
            Animal readObj;
            while ((readObj = importerA.ReadType()) != null)
            {
                if (readObj.Mom != null)
                {
                    if (readObj.Mom.Dad != null)
                    {
                        // damSire is counted whether or not that animal has an error.
                        afc.damSire++;
                        var animal = readObj.Mom.Dad;
                        if (string.IsNullOrWhiteSpace(animal.Error))
                        {
                            BusinessObject.Animals.Add(animal);
                            this.avc.valid += 1;
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add($"Animal {animal.IdStr} has error {animal.Error} (Sire of Dam {readObj.Mom.IdStr})"));
                            this.avc.error += 1;
                        }
                    }
                }

                if (readObj.Mom != null)
                {
                    afc.dam++;
                    var animal = readObj.Mom;
                    if (string.IsNullOrWhiteSpace(animal.Error))
                    {
                        BusinessObject.Animals.Add(animal);
                        this.avc.valid += 1;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add($"Animal {animal.IdStr} has error {animal.Error} (Dam of {readObj.IdStr})"));
                        this.avc.error += 1;
                    }
                }
                if (readObj.Dad != null)
                {
                    afc.sire++;
                    var animal = readObj.Dad;
                    if (string.IsNullOrWhiteSpace(animal.Error))
                    {
                        BusinessObject.Animals.Add(animal);
                        this.avc.valid += 1;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add($"Animal {animal.IdStr} has error {animal.Error} (Sire of {readObj.IdStr})"));
                        this.avc.error += 1;
                    }
                }

                // child counts every row whether it is valid or not. Only valid rows are added to
                // Animals.
                if (string.IsNullOrWhiteSpace(readObj.Error))
                {
                    BusinessObject.Animals.Add(readObj);
                    this.afc.child++;
                    this.avc.valid += 1;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add($"Animal {readObj.IdStr} has error {readObj.Error}"));
                    this.afc.child++;
                    this.avc.error += 1;
                }
            }

            return readObj;
        }

        /// <summary>
        /// Returns the importer already configured with the chosen path, separator and step, with
        /// ReadHeader called before any ReadType.
        /// </summary>
        IImportType<Animal> ConfigAnimalRead() // Init for animal import
        {
            IImportType<Animal> importerA = new ImportTypeStream<Animal>(new AnimalImportFromCsv());
            var path = (string.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath);
            importerA.Initialize(path, BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importerA.ReadHeader();

            return importerA;
        }

        DateTime? masterdate;
        public DateTime? MasterDate
        {
            get { return masterdate; }
            // Sets the admission date on every sample currently in Samples. Samples added later do
            // not receive it.
            set
            {
                masterdate = value;
                foreach (var sample in BusinessObject.Samples)
                {
                    sample.AdmissionDate = masterdate;
                }
                this.OnPropertyChanged("MasterDate");
            }
        }

        /// <summary>
        /// async void means the caller cannot await the read. Errors in PrepareModel are shown in a
        /// message box rather than passed back.
        /// </summary>
        public async override void PrepareForNext()
        {
            await this.PrepareModel();
        }

        public override void PrepareForPrevious()
        {
        }
    }
}
