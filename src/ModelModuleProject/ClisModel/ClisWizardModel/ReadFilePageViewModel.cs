/*
 * Drives the wizard page that reads an import file into animals, samples and tests and then links
 * them. PrepareModel picks a path from the model's ImportStep and runs the matching readers on
 * background tasks, either side by side or one after another. Every reader opens its own importer
 * on the same file, adds its rows to the model's lists, sends error lines to ReadFileErrors, and
 * appends a summary to ReadFileSummary through the UI dispatcher. When a path finishes, it sets
 * done to 1 and refreshes the commands, so IsValid can turn on the next button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.IOModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    /// <summary>
    /// Wizard step bound to ClisWizardModel. BusinessObject is that model, and it holds the lists,
    /// paths, separator and busy flag that every method here reads and writes.
    /// </summary>
    public class ReadFilePageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        /// <summary>
        /// Chooses between the Task.WhenAll paths and the ContinueWith chains in PrepareModel.
        /// </summary>
        private bool parallelWork;
        /// <summary>
        /// Completion flag checked by IsValid. It is -1 until a read path reaches its final step
        /// and sets it to 1.
        /// </summary>
        private int done;

        public ReadFilePageViewModel(ClisWizardModel model) : base(model)
        {
            // Starting at -1 keeps the next button off until a read has finished.
            done = -1;
            parallelWork = true;
        }

        private async Task PrepareModel()
        {
            try
            {
                DisplayName = "Read File";
                // Step 0 reads animals, samples and tests, then links tests to samples and numbers
                // them.
                if (BusinessObject.ImportStep == 0)
                { // Sa -> An -> Te -> Re
                    if (parallelWork)
                    {
                        await ParallelSequentialMix(ReadAnimals, ReadSamples, ReadTests, SetRelations0);
                    }
                    else
                    {
                        SequentialTasks(ReadAnimals, ReadSamples, ReadTests, SetRelations0);
                    }
                }
                // Step 1 reads only animals and samples, with no tests and no relation step.
                if (BusinessObject.ImportStep == 1)
                { // (Sa, An) -> Re
                    if (parallelWork)
                    {
                        await ParallelSequentialMixStep1(ReadAnimals, ReadSamples);
                    }
                    else
                    {
                        SequentialTasksStep1(ReadAnimals, ReadSamples);
                    }
                }
                else if (BusinessObject.ImportStep == 2)
                { // Sa -> An
                    // This task is started and awaited, so a read failure reaches the catch below.
                    Task t = new Task(() =>
                    {
                        BusinessObject.IsBusy = true;
                        ReadSamples();
                        done = 1;
                        InvalidateCommandsOnUI();
                        BusinessObject.IsBusy = false;
                    });
                    // A Task built with its constructor does not run until Start is called.
                    t.Start();
                    await t;
                }
                else if (BusinessObject.ImportStep == 3)
                { // Te -> Re
                    if (parallelWork)
                    {
                        await ParallelSequentialMixStep3(ReadTests, SetRelations3);
                    }
                    else
                    {
                        SequentialTasksStep3(ReadTests, SetRelations3);
                    }
                }
            }
            catch (Exception e)
            {
                // Clears the busy flag that a failed reader left set, so the page does not stay
                // locked.
                BusinessObject.IsBusy = false;
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Chains the four actions on one background thread at a time in the order given. Nothing
        /// here is awaited, so PrepareModel returns before the chain ends, and failures are
        /// reported by the fault continuation instead of PrepareModel's catch.
        /// </summary>
        private void SequentialTasks(Action task1, Action task2, Action task3, Action task4)
        {
            Task nt = new Task(() => {
                BusinessObject.IsBusy = true;
                task1();
            });
            // ContinueWith with default options runs even if the previous task faulted, so each
            // step waits on the previous one first, which rethrows an earlier failure.
            Task nt2 = nt.ContinueWith(t => {
                t.Wait();
                task2();
            });
            Task nt3 = nt2.ContinueWith(t => {
                t.Wait();
                task3();
            });
            Task nt4 = nt3.ContinueWith(t => {
                t.Wait();
                task4();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
            // Runs only when the last step faults. Because each step waits on the one before it, a
            // failure in any earlier action also ends up here.
            nt4.ContinueWith(f => {
                BusinessObject.IsBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() => MessageBox.Show(f.Exception.ToString())));
            }, TaskContinuationOptions.OnlyOnFaulted);
            // The first task is started only after the whole chain is attached, so no continuation
            // is registered too late.
            nt.Start();
        }

        /// <summary>
        /// Runs the two readers one after the other and then marks the page done. These
        /// continuations do not wait on their predecessor, so the next step runs whether or not the
        /// previous one succeeded.
        /// </summary>
        private void SequentialTasksStep1(Action task1, Action task2)
        {
            Task nt = new Task(() => {
                BusinessObject.IsBusy = true;
                task1();
            });
            Task nt2 = nt.ContinueWith(t => {
                task2();
            });
            Task nt3 = nt2.ContinueWith(t => {
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
            nt.Start();
        }

        /// <summary>
        /// Reads tests and then runs the relation step in a continuation that also sets done and
        /// clears the busy flag.
        /// </summary>
        private void SequentialTasksStep3(Action task1, Action task2)
        {
            Task nt = new Task(() => {
                BusinessObject.IsBusy = true;
                task1();
            });
            Task nt2 = nt.ContinueWith(t=> {
                task2();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
            nt.Start();
        }

        /// <summary>
        /// Runs the first three actions at the same time, and runs the fourth only after all of
        /// them have ended. All of them add to the shared model lists, and the summary sections
        /// appear in the order the readers finish.
        /// </summary>
        private async Task ParallelSequentialMix(Action task1, Action task2, Action task3, Action task4)
        {
            Task[] tasks = {
                Task.Factory.StartNew(() =>  {
                    BusinessObject.IsBusy = true;
                    task1();
                }),
                Task.Factory.StartNew(() => {
                    task2();
                })
                 ,Task.Factory.StartNew(() => {
                    task3();
                })
            };
            // The continuation rethrows any read fault before setting relations. That exception,
            // like its own, surfaces through the await and is caught in PrepareModel.
            await Task.WhenAll(tasks).ContinueWith((t) => {
                t.Wait();
                task4();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }

        /// <summary>
        /// Reads animals and samples at the same time, then marks the page done once both have
        /// ended.
        /// </summary>
        private async Task ParallelSequentialMixStep1(Action task1, Action task2)
        {
            Task[] tasks = {
                Task.Factory.StartNew(() =>  {
                    BusinessObject.IsBusy = true;
                    task1();
                }),
                Task.Factory.StartNew(() => {
                    task2();
                })
            };
            await Task.WhenAll(tasks).ContinueWith((nt) => { 
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }

        /// <summary>
        /// Wraps the single test read in an array so it follows the same WhenAll pattern. The
        /// relation step then runs in the continuation.
        /// </summary>
        private async Task ParallelSequentialMixStep3(Action task1, Action task2)
        {
            Task[] tasks = {
                Task.Factory.StartNew(() =>  {
                    BusinessObject.IsBusy = true;
                    task1();
                })
            };
            await Task.WhenAll(tasks).ContinueWith(nt => {
                task2();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }

        /// <summary>
        /// Links tests to samples after a step 0 read. It numbers each sample's tests after the
        /// ones already in the database, then removes invalid tests from the list and records the
        /// totals.
        /// </summary>
        private void SetRelations0()
        {
            Sample s;

            foreach (var item in BusinessObject.Tests)
            {
                // Swaps a test's own Sample for the object read from the sample rows with the same
                // LabNr. Tests with no match keep the Sample they came with.
                if ((s = BusinessObject.Samples.FirstOrDefault(o => o.LabNr == item.Sample.LabNr)) != null)
                { // sets relation with the samples form the sample read
                    item.Sample = s;
                }
            }

            foreach (var item in BusinessObject.Samples)
            {
                // number nne tests from prev paging
                int preNumTest = 0;
                // A new context is opened for each sample to count that sample's tests already
                // stored, so numbering continues after them.
                using (ClisCtx ctx = new ClisCtx())
                {
                    preNumTest = new Test().QueryAll(ctx)
                        .Where(o => o.Sample.LabNr == item.LabNr).Count();
                }

                // set test on sample, and calculate test id
                List<Test> ls = BusinessObject.Tests.Where(o => o.Sample.LabNr == item.LabNr).ToList();
                int i = 0;
                foreach (var o in ls)
                {
                    // Drops the first three characters of LabNr. For example, LabNr "ABC123" with
                    // 2 stored tests gives "T123|3" for its first test and "T123|4" for the
                    // second. A LabNr shorter than three characters makes Substring throw.
                    o.TestId = "T" + o.Sample.LabNr.Substring(3, o.Sample.LabNr.Length - 3) + "|"
                            + (i + 1 + preNumTest);
                    i++;
                }
            }
            List<int> toRemove = new List<int>();

            int j = 0;
            // validate tests and add errors to read errors
            foreach (var item in BusinessObject.Tests)
            {
                // j is the test's position in the list before any removal, and RemoveFromDbSave
                // depends on that.
                ValidateTest(item, toRemove, j);
                j++;
            }
            // Invalid tests are removed only after numbering, so the ids of the remaining tests
            // are not shifted.
            RemoveFromDbSave(toRemove);

            int temp = BusinessObject.Tests.Count;
            tvc.all = temp;
            trc.all = temp;

            // Invoke runs on the UI thread, so summary updates from parallel readers are applied
            // one at a time.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                BusinessObject.ReadFileSummary += "Test Summary:" + Environment.NewLine;
                BusinessObject.ReadFileSummary += tvc.ToString();
            }));
        }

        /// <summary>
        /// Relation step for step 3, where only tests are read. Each test's Sample is added to the
        /// sample list if it is not already there, and then tests are numbered and validated as in
        /// SetRelations0. Exceptions are caught here and shown in a message box.
        /// </summary>
        private void SetRelations3()
        {
            Test t;

            try
            {

                foreach (var item in BusinessObject.Tests)
                {
                    t = item as Test;
                    // Tests without a Sample are skipped. Contains compares by Sample's equality,
                    // so an equal sample is added only once.
                    if (t.Sample != null && !BusinessObject.Samples.Contains(t.Sample))
                    {
                        BusinessObject.Samples.Add(t.Sample);
                    }
                }

                foreach (var item in BusinessObject.Samples)
                {
                    // number nne tests from prev paging
                    int preNumTest = 0;
                    using (ClisCtx ctx = new ClisCtx())
                    {
                        preNumTest = new Test().QueryAll(ctx)
                            .Where(o => o.Sample.LabNr == item.LabNr).Count();
                    }

                    // set test on sample, and calculate test id
                    List<Test> ls = BusinessObject.Tests.Where(o => o.Sample.LabNr == item.LabNr).ToList();
                    int i = 0;
                    foreach (var o in ls)
                    {
                        o.TestId = "T" + o.Sample.LabNr.Substring(3, o.Sample.LabNr.Length - 3) + "|"
                                + (i + 1 + preNumTest);
                        i++;
                    }
                }

                List<int> toRemove = new List<int>();

                // validate tests and add errors to read errors
                int j = 0;
                foreach (var item in BusinessObject.Tests)
                {
                    t = item as Test;
                    ValidateTest(t, toRemove, j);
                    j++;
                }
                RemoveFromDbSave(toRemove);

                int temp = BusinessObject.Tests.Count;
                tvc.all = temp;
                trc.all = temp;

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    BusinessObject.ReadFileSummary += "Test Summary:" + Environment.NewLine;
                    BusinessObject.ReadFileSummary += tvc.ToString();
                }));
            }
            catch (Exception e)
            {

                MessageBox.Show(e.ToString());
            }
            
        }

        /// <summary>
        /// Removes tests by the ascending indexes gathered during validation.
        /// </summary>
        private void RemoveFromDbSave(List<int> toRemove)
        {
            // Removing from the highest index down keeps the lower indexes pointing at the same
            // items. For example, [1, 3] becomes [3, 1], so removing item 3 first leaves item 1
            // where it was.
            toRemove.Reverse();
            for (int i = 0; i < toRemove.Count; i++)
            {
                // Out-of-range indexes are skipped rather than allowed to throw.
                if (toRemove[i] >= 0 && toRemove[i] < BusinessObject.Tests.Count)
                {
                    BusinessObject.Tests.RemoveAt(toRemove[i]);
                }
            }
        }

        /// <summary>
        /// The importer is disposed only when the loop returns normally. If a read throws, the
        /// exception leaves before Dispose.
        /// </summary>
        private void ReadTests()
        {
            IImportType<Test> importer;

            ConfigForTestsRead(out importer);

            TestReadLoop(importer);

            importer.Dispose();
        }

        private void TestReadLoop(IImportType<Test> importer)
        {
            int line = 0;
            Test readObj;
            // For steps other than 0 and 3 the condition is false at once, so no test is added.
            while (ReadTestsCondition(BusinessObject.ImportStep, importer, out readObj))
            {

                BusinessObject.Tests.Add(readObj);

                line++; // for next iteration
            }
        }

        /// <summary>
        /// A test with a non-blank Error is marked for removal and logged. Every other test counts
        /// as valid.
        /// </summary>
        private void ValidateTest(Test readObj, List<int> toRem, int i)
        {
            if (!String.IsNullOrWhiteSpace(readObj.Error))
            {
                toRem.Add(i);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    BusinessObject.ReadFileErrors.Add(
                    String.Format("Line {2}, Test {0} has error {1}", readObj.TestId, readObj.Error, i + 2));
                }));
                tvc.error++;
            }
            else
            {
                tvc.valid++;
            }
        }

        /// <summary>
        /// Opens the test importer on the merged file when MergedFilePath is not blank, otherwise
        /// on FilePath, and reads the header before any row.
        /// </summary>
        private void ConfigForTestsRead(out IImportType<Test> importerT)
        {
            importerT = new ImportTypeStream<Test>(new TestImportFromCsv());
            string filePath = String.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            // Only the first character of the separator is used. An empty separator string makes
            // the index throw.
            importerT.Initialize(filePath,
                BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importerT.ReadHeader();
        }

        /// <summary>
        /// Reads the next test only for steps 0 and 3. A null from ReadType ends the loop.
        /// </summary>
        private static bool ReadTestsCondition(int step, IImportType<Test> importer, out Test readObj)
        {
            if (step == 0 || step == 3)
            {
                return (readObj = importer.ReadType()) != null;
            }
            else
            {
                readObj = null;
                return false;
            }
        }

        /// <summary>
        /// Reads sample rows, records the count before duplicates are removed, and then adds the
        /// sample summary.
        /// </summary>
        private void ReadSamples()
        {
            IImportType<Sample> importer;
            int counter;

            ConfigForSampleRead(out importer, out counter);

            SampleReadLoop(importer, ref counter);

            importer.Dispose();

            // The total is taken before DeleteSampleDuplicates, which works out the duplicate
            // count from the difference.
            int temp = BusinessObject.Samples.Count;
            svc.all = temp;
            src.all = temp;

            DeleteSampleDuplicates();

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                BusinessObject.ReadFileSummary += "Sample Summary:" + Environment.NewLine;
                BusinessObject.ReadFileSummary += svc.ToString();
            }));
        }

        private void DeleteSampleDuplicates()
        {
            BusinessObject.Samples = BusinessObject.Samples.Distinct().ToList();
            // For example, 10 samples before Distinct and 8 after gives dupInF = 2. Distinct uses
            // Sample's equality and hash code.
            src.dupInF = src.all - BusinessObject.Samples.Count;
        }

        private void SampleReadLoop(IImportType<Sample> importer, ref int counter)
        {
            Sample readObjS;
            int line = 1;
            // counter is passed to the reader only in step 1.
            while (ReadSamplesCondition(BusinessObject.ImportStep, importer, counter, out readObjS))
            {
                line++;
                if (String.IsNullOrWhiteSpace(readObjS.Error))
                {
                    // Equal samples already in the list are not added again, but they still count
                    // as valid.
                    if (!BusinessObject.Samples.Contains(readObjS))
                    {
                        BusinessObject.Samples.Add(readObjS);
                    }
                    svc.valid++;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        BusinessObject.ReadFileErrors.Add(
                        String.Format("Line {2}, Sample {0} has error {1}", readObjS.LabNr, readObjS.Error, line));
                    }));
                    svc.error++;
                }
                // Raised for every row read, with or without an error.
                counter++;
            }
        }

        private void ConfigForSampleRead(out IImportType<Sample> importer, out int counter)
        {
            importer = new ImportTypeStream<Sample>(new SampleImportFromCsv());
            string filePath = String.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importer.Initialize(filePath,
                BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importer.ReadHeader();

            // The counter starts from the next database id that Sample reports.
            counter = (int)Sample.NextDbIdS();
        }

        /// <summary>
        /// Steps 0, 2 and 3 read with plain ReadType, and step 1 passes the running counter. Any
        /// other step reads nothing.
        /// </summary>
        private static bool ReadSamplesCondition(int step, IImportType<Sample> importer, int counter, out Sample readObj)
        {
            if (step == 0 || step == 2 || step == 3)
            {
                return (readObj = importer.ReadType()) != null;
            }
            else if (step == 1)
            {
                // Assigns readObj and tests the same value, so the out parameter is always set
                // before the method returns.
                return (readObj = importer.ReadType(counter)) != null;
            }
            else
            {
                readObj = null;
                return false;
            }
        }

        /// <summary>
        /// Reads animals and their parents, records the total before duplicates are removed, and
        /// then adds the validity and family summaries.
        /// </summary>
        private void ReadAnimals()
        {
            Animal readObj;

            IImportType<Animal> importerA = ConfigAnimalRead();

            readObj = AnimalReadLoop(importerA);

            importerA.Dispose();

            int temp = BusinessObject.Animals.Count;
            avc.all = temp;
            afc.all = temp;
            arc.all = temp;

            DeleteAnimalDuplicates();

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                BusinessObject.ReadFileSummary += "Animal Summary:" + Environment.NewLine;
                BusinessObject.ReadFileSummary += avc.ToString();
                BusinessObject.ReadFileSummary += afc.ToString();
            }));
        }
        
        private void DeleteAnimalDuplicates()
        {
            BusinessObject.Animals = BusinessObject.Animals.Distinct().ToList();
            arc.dupInF = arc.all - BusinessObject.Animals.Count;
           }

        /// <summary>
        /// Each row can yield up to four animals, added in this order: the dam's sire, the dam, the
        /// sire, and the row's animal. Each one with a blank Error is added and counted valid, and
        /// each one with an error is logged and counted as an error.
        /// </summary>
        private Animal AnimalReadLoop(IImportType<Animal> importerA)
        {
            Animal readObj;
            int line = 1;

            while ((readObj = importerA.ReadType()) != null)
            {
                line++;

                if (readObj.Mom != null)
                {
                    if (readObj.Mom.Dad != null)
                    {
                        afc.damSire++;
                        Animal acx = readObj.Mom.Dad;
                        if (String.IsNullOrWhiteSpace(acx.Error))
                        {
                            BusinessObject.Animals.Add(acx);
                            avc.valid += 1;
                        }
                        else
                        {
                            
                            // Invoke waits until the UI thread has run the lambda, so the captured
                            // readObj and line still hold this row's values.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                BusinessObject.ReadFileErrors.Add(
                                    String.Format("Line {3}, Animal {0} has error {1} (Sire of Dam {2})",
                                        acx.IdStr, acx.Error, readObj.Mom.IdStr, line));

                            }));
                            avc.error += 1;
                        }
                    }
                }

                // if mom exists add to list
                if (readObj.Mom != null)
                {
                    // The dam, sire and child counters go up whether the animal is valid or not.
                    afc.dam++;
                    Animal abc = readObj.Mom;
                    if (String.IsNullOrWhiteSpace(abc.Error))
                    {
                        BusinessObject.Animals.Add(abc);
                        avc.valid += 1;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BusinessObject.ReadFileErrors.Add(
                                String.Format("Line {3}, Animal {0} has error {1} (Dam of {2})",
                                    abc.IdStr, abc.Error, readObj.IdStr, line));
                        }));
                        avc.error += 1;
                    }
                }
                
                // if dad exists add to list
                if (readObj.Dad != null)
                {
                    afc.sire++;
                    Animal acb = readObj.Dad;
                    if (String.IsNullOrWhiteSpace(acb.Error))
                    {
                        BusinessObject.Animals.Add(acb);
                        avc.valid += 1;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            BusinessObject.ReadFileErrors.Add(
                                String.Format("Line {3}, Animal {0} has error {1} (Sire of {2})", 
                                    acb.IdStr, acb.Error, readObj.IdStr, line));
                        }));
                        avc.error += 1;
                    }
                }

                //add to read file errors
                if (String.IsNullOrWhiteSpace(readObj.Error))
                {
                    BusinessObject.Animals.Add(readObj);
                    afc.child++;
                    avc.valid += 1;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        BusinessObject.ReadFileErrors.Add(
                            String.Format("Line {2}, Animal {0} has error {1}", readObj.IdStr, readObj.Error, line));
                    }));
                    // The child counter goes up on both branches, so it equals the number of rows
                    // read.
                    afc.child++;
                    avc.error += 1;
                }
            }

            return readObj;
        }

        /// <summary>
        /// Opens the animal importer with the same file choice and separator rule as the other
        /// readers.
        /// </summary>
        private IImportType<Animal> ConfigAnimalRead()
        {
            IImportType<Animal> importerA = new ImportTypeStream<Animal>(new AnimalImportFromCsv());
            string filePath = String.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importerA.Initialize(filePath,
                BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importerA.ReadHeader();
            return importerA;
        }

        /// <summary>
        /// The next button needs every shown counter set to report IsValid and a finished read
        /// path.
        /// </summary>
        public override bool IsValid()
        {
            var nextBtnIsOn = avc.IsValid && svc.IsValid && tvc.IsValid && afc.IsValid && done == 1;
            return nextBtnIsOn;
        }

        /// <summary>
        /// async void gives the caller nothing to await. PrepareModel catches exceptions from the
        /// awaited paths itself.
        /// </summary>
        public async override void PrepareForNext()
        {
            await PrepareModel();
        }

        public override void PrepareForPrevious()
        {

        }

    }
}
