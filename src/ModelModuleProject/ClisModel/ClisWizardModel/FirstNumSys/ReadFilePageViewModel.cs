/*
 * Reads one delimited import file into the wizard model's Animals, Samples and Tests lists,
 * counting accepted and rejected records and reporting each rejection in ReadFileErrors.
 * PrepareForNext awaits PrepareModel, which picks the readers by BusinessObject.ImportStep and
 * runs them on pool threads, either all at once or as a chain of continuations, with a relation
 * step last. Each reader opens its own importer on MergedFilePath when it is not blank, otherwise
 * FilePath, and reads the header before the records. Summaries and errors are added through the
 * application dispatcher, while the counters and the done flag are shared across the tasks and
 * read by IsValid.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Prism.Interactivity;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel.FirstNumSys;
using System.Windows.Threading;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel.FirstNumSys
{
    /// <summary>
    /// Wizard step that fills its ClisWizardModel from the file and lets the wizard move on only
    /// when every record was accepted.
    /// </summary>
    public class ReadFilePageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        /// <summary>
        /// Set to true in the constructor and not changed anywhere else here, so PrepareModel takes
        /// the ParallelSequentialMix branch.
        /// </summary>
        private bool parallelWork;
        /// <summary>
        /// Stays -1 until the last step of a run completes, then becomes 1; IsValid requires 1.
        /// </summary>
        private int done;
        /// <summary>
        /// The six counters are set only in the constructor, so they accumulate if PrepareForNext
        /// runs more than once.
        /// </summary>
        private int animalsOkCount;
        private int animalsNotOkCount;
        private int samplesOkCount;
        private int samplesNotOkCount;
        private int testsOkCount;
        private int testsNotOkCount;

        public ReadFilePageViewModel(ClisWizardModel model) : base(model)
        {
            animalsOkCount = 0;
            animalsNotOkCount = 0;
            samplesOkCount = 0;
            samplesNotOkCount = 0;
            testsOkCount = 0;
            testsNotOkCount = 0;
            // Starting at -1 keeps IsValid false before any read has finished.
            done = -1;
            parallelWork = true;
        }

        /// <summary>
        /// ImportStep values other than 0 to 3 match no branch, so nothing is read and done stays
        /// -1.
        /// </summary>
        private async Task PrepareModel()
        {
            try
            {
                DisplayName = "Read File";

                // Steps 0 and 1 run the same readers; they differ only in the read conditions,
                // where step 1 passes a running counter to ReadType for samples and tests.
                if (BusinessObject.ImportStep == 0 || BusinessObject.ImportStep == 1)
                {
                    // SequentialTasks is not awaited: it starts its chain and returns, so this
                    // method finishes before the reads do.
                    if (parallelWork == true)
                        await ParallelSequentialMix(() => ReadAnimals(),
                                                    () => ReadSamples(),
                                                    () => ReadTests(),
                                                    () => SetRelations());
                    else
                        SequentialTasks(() => ReadAnimals(),
                                        () => ReadSamples(),
                                        () => ReadTests(),
                                        () => SetRelations());
                }
                else if (BusinessObject.ImportStep == 2)
                {
                    // Step 2 reads only samples and sets no relations. The task is started and
                    // awaited, so a read failure reaches the catch below.
                    Action bio = () => 
                    {
                        // Runs on a pool thread, like the other readers.
                        BusinessObject.IsBusy = true;
                        ReadSamples();
                        // Reached only if ReadSamples returns without throwing.
                        done = 1;
                        InvalidateCommandsOnUI();
                        BusinessObject.IsBusy = false;
                    };
                    var t1 = new Task(bio);
                    t1.Start();
                    await t1;
                }
                else if (BusinessObject.ImportStep == 3)
                {
                    if (parallelWork == true)
                        await ParallelSequentialMix(() => ReadAnimals(),
                                                    () => ReadSamples(),
                                                    () => ReadTests(),
                                                    () => SetRelationsStep3());
                    else
                        SequentialTasks(() => ReadAnimals(),
                                        () => ReadSamples(),
                                        () => ReadTests(),
                                        () => SetRelationsStep3());
                }
            }
            catch (Exception E)
            {
                BusinessObject.IsBusy = false;
                // Shows the full exception text, stack trace included.
                MessageBox.Show(E.ToString());
            }
        }

        /// <summary>
        /// Each ContinueWith without options runs when the previous task ends, whether it faulted
        /// or not, so task4 and done = 1 run after a failed read too.
        /// </summary>
        private void SequentialTasks(Action task1,
                                     Action task2,
                                     Action task3,
                                     Action task4)
        {
            var mainTask = new Task(() =>
            {
                BusinessObject.IsBusy = true;
                task1();
            });

            // The chain passes no data; task2 reads the model's lists, which task1 has already
            // filled.
            var continuation1 = mainTask.ContinueWith(t => task2());
            var continuation2 = continuation1.ContinueWith(t => task3());
            var continuation3 = continuation2.ContinueWith(t =>
            {
                task4();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });

            //Start the first task.
            mainTask.Start();
        }

        /// <summary>
        /// The three readers run concurrently, and task4 starts only once all of them have
        /// finished. This is because the relation step needs the complete Samples and Tests lists.
        /// The continuation rethrows a reader's fault before task4 runs.
        /// </summary>
        private async Task ParallelSequentialMix(Action task1,
                                                 Action task2,
                                                 Action task3,
                                                 Action task4)
        {
            // StartNew schedules all three readers at once, and IsBusy is raised inside the first
            // one.
            var bulkTasks = new Task[]
            {
                //---readers: zmienna kolejnosc jezeli nie potrzeba magazynowac wartosci
                Task.Factory.StartNew(() =>
                {
                    BusinessObject.IsBusy = true;
                    task1();
                }),
                Task.Factory.StartNew(() => task2()),
                Task.Factory.StartNew(() => task3()),
            };

            await Task.WhenAll(bulkTasks).ContinueWith(t =>
            {
                // A reader fault surfaces here as an AggregateException, which skips the remaining
                // lines, so IsBusy is cleared only by the catch in PrepareModel.
                t.Wait();
                task4();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });

            return;
        }

        /// <summary>
        /// Pairs tests and samples by position: with three of each, Tests[0] gets Samples[0],
        /// Tests[1] gets Samples[1], and so on. Rejected rows are left out of both lists, so one
        /// rejected sample with all of its tests accepted leaves the counts unequal and throws.
        /// </summary>
        private void SetRelations()
        {
            if (BusinessObject.Samples.Count != BusinessObject.Tests.Count)
            {
                throw new Exception("Samples count must be equal to Tests count.");
            }

            int ctr = 0;
            foreach (var test in BusinessObject.Tests)
            {
                test.Sample = BusinessObject.Samples[ctr];
                ctr++;
            }
        }

        /// <summary>
        /// Also demands as many animals as samples. Animals holds each accepted parent and
        /// grandparent as well, so a file whose rows carry parents has more animals than rows.
        /// </summary>
        private void SetRelationsStep3()
        {
            if (BusinessObject.Samples.Count != BusinessObject.Tests.Count || BusinessObject.Samples.Count != BusinessObject.Animals.Count)
            {
                throw new Exception("Items must be in same numbers.");
            }

            int ctr = 0;
            foreach (var test in BusinessObject.Tests)
            {
                test.Sample = BusinessObject.Samples[ctr];
                ctr++;
            }

            // ValidateTest adds each valid test back to Tests, so it walks a copy of the list.
            var readTests = new System.Collections.Generic.List<Test>(BusinessObject.Tests);
            BusinessObject.Tests.Clear();
            foreach (var test in readTests)
            {
                // Tests are kept only if their Error is blank at this point. Each kept test counts
                // again in testsOkCount, on top of the count from ReadTests.
                ValidateTest(test);
            }
        }

        /// <summary>
        /// Runs the whole test read on the calling worker thread and disposes the importer once the
        /// loop ends.
        /// </summary>
        private void ReadTests()
        {
            IImportType<Test> importerT;
            int counter;

            ConfigForTestsRead(out importerT, out counter);

            TestReadLoop(importerT, ref counter);

            // Invoke blocks this worker until the UI thread appends the line. In the format, {1}
            // is the OK count, {2} the error count and {0} a trailing newline, giving for example
            // "5 tests OK. In 1 tests errors detected !" followed by a line break.
            Application.Current.Dispatcher.Invoke(() =>
            {
                BusinessObject.ReadFileSummary += String.Format("{1} tests OK. In {2} tests errors detected !{0}",
                                                                Environment.NewLine,
                                                                testsOkCount,
                                                                testsNotOkCount
                                                               );
            });
            importerT.Dispose();
        }

        /// <summary>
        /// The counter goes up once for every record returned, accepted or not, and only the step 1
        /// condition passes it to the importer.
        /// </summary>
        private void TestReadLoop(IImportType<Test> importer, ref int counter)
        {
            Test readObj;
            while (ReadTestsCondition(BusinessObject.ImportStep, importer, counter, out readObj))
            {
                ValidateTest(readObj);
                counter++;
            }
        }

        /// <summary>
        /// A record is accepted when its Error is null, empty or whitespace; otherwise it is
        /// reported by TestId and counted as rejected.
        /// </summary>
        private void ValidateTest(Test readObj)
        {
            //---ocena odczytu
            if (String.IsNullOrWhiteSpace(readObj.Error) == true)
            {
                BusinessObject.Tests.Add(readObj);
                testsOkCount++;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add(String.Format("Test {0} has error {1}", readObj.TestId, readObj.Error)));
                testsNotOkCount++;
            }
        }

        /// <summary>
        /// Only the first character of SelectedSeparator is used; an empty string throws
        /// IndexOutOfRangeException here. ReadHeader is called before any record is read, and the
        /// counter starts at Test.NextDbIdS().Value.
        /// </summary>
        private void ConfigForTestsRead(out IImportType<Test> importerT, out int counter)
        {
            importerT = new ImportTypeStream<Test>(new TestImportFromCsv());
            // MergedFilePath takes priority when it is not blank.
            var path = (String.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) == true) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importerT.Initialize(path, BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importerT.ReadHeader();
            counter = Test.NextDbIdS().Value;
        }

        /// <summary>
        /// Steps 0 and 3 read records without an argument and step 1 passes the counter. Any other
        /// step, step 2 included, yields no test, so the test loop ends at once. A null record
        /// means the input is exhausted.
        /// </summary>
        private static bool ReadTestsCondition(int step, IImportType<Test> importer, int counter, out Test readObj)
        {
            if (step == 0 || step == 3)
            {
                readObj = importer.ReadType();
                return (readObj != null);
            }
            else if (step == 1)
            {
                readObj = importer.ReadType(counter);
                return (readObj != null);
            }
            else
            {
                readObj = null;
                return false;
            }
        }

        /// <summary>
        /// Same shape as ReadTests: configure, loop, append the summary through the dispatcher,
        /// then dispose.
        /// </summary>
        private void ReadSamples()
        {
            IImportType<Sample> importer;
            int counter;

            ConfigForSampleRead(out importer, out counter);

            SampleReadLoop(importer, ref counter);

            Application.Current.Dispatcher.Invoke(() =>
            {
                BusinessObject.ReadFileSummary += String.Format("{1} samples OK. In {2} samples errors detected !{0}",
                                                                Environment.NewLine,
                                                                samplesOkCount,
                                                                samplesNotOkCount
                                                               );
            });
            importer.Dispose();
        }

        private void SampleReadLoop(IImportType<Sample> importer, ref int counter)
        {
            Sample readObjS;

            // Rejected samples are reported by LabNr, and the counter still goes up for them.
            while (ReadSamplesCondition(BusinessObject.ImportStep, importer, counter, out readObjS))
            {
                //---ocena odczytu
                if (String.IsNullOrWhiteSpace(readObjS.Error) == true)
                {
                    BusinessObject.Samples.Add(readObjS);
                    samplesOkCount++;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add(String.Format("Sample {0} has error {1}", readObjS.LabNr, readObjS.Error)));
                    samplesNotOkCount++;
                }
                counter++;
            }
        }

        /// <summary>
        /// Same path and separator rule as the test reader, with the counter seeded from
        /// Sample.NextDbIdS().Value.
        /// </summary>
        private void ConfigForSampleRead(out IImportType<Sample> importer, out int counter)
        {
            importer = new ImportTypeStream<Sample>(new SampleImportFromCsv());
            var path = (String.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) == true) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importer.Initialize(path, BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importer.ReadHeader();
            counter = Sample.NextDbIdS().Value;
        }

        /// <summary>
        /// Unlike tests, samples are also read in step 2. Only step 1 passes the counter.
        /// </summary>
        private static bool ReadSamplesCondition(int step, IImportType<Sample> importer, int counter, out Sample readObj)
        {
            if (step == 0 ||
                step == 2 ||
                step == 3)
            {
                readObj = importer.ReadType();
                return (readObj != null);
            }
            else if (step == 1)
            {
                readObj = importer.ReadType(counter);
                return (readObj != null);
            }
            else
            {
                readObj = null;
                return false;
            }
        }

        /// <summary>
        /// Animals use no counter: ReadType is called without an argument for every import step.
        /// </summary>
        private void ReadAnimals()
        {
            Animal readObj;
            IImportType<Animal> importerA = ConfigAnimalRead();

            readObj = ReadLoop(importerA);

            Application.Current.Dispatcher.Invoke(() =>
            {
                BusinessObject.ReadFileSummary += String.Format("{1} animals OK. In {2} animals errors detected !{0}",
                                                                Environment.NewLine,
                                                                animalsOkCount,
                                                                animalsNotOkCount
                                                               );
            });
            importerA.Dispose();
        }

        /// <summary>
        /// Each record can add up to four animals, in this order: the dam's sire, the dam, the
        /// sire, then the record itself. A record with both parents and a grandsire on the dam's
        /// side adds four entries. Each one is checked on its own Error, so a rejected parent does
        /// not block its child. No check against animals already in the list is made here.
        /// </summary>
        private Animal ReadLoop(IImportType<Animal> importerA)
        {
            Animal readObj;

            while ((readObj = importerA.ReadType()) != null)
            {
                //---add parents
                if (readObj.Mom != null)
                {
                    //---grand parent
                    if (readObj.Mom.Dad != null)
                    {
                        // The dam's sire is looked at only when the dam is present, and its error
                        // message names the dam.
                        var animal = readObj.Mom.Dad;
                        if (String.IsNullOrWhiteSpace(animal.Error) == true)
                        {
                            BusinessObject.Animals.Add(animal);
                            animalsOkCount++;
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add(String.Format("Animal {0} has error {1} (Sire of Dam {2})", animal.IdStr, animal.Error, readObj.Mom.IdStr)));
                            animalsNotOkCount++;
                        }
                    }
                }

                //---parent
                if (readObj.Mom != null)
                {
                    // The dam's error message names the child that carries it.
                    var animal = readObj.Mom;
                    if (String.IsNullOrWhiteSpace(animal.Error) == true)
                    {
                        BusinessObject.Animals.Add(animal);
                        animalsOkCount++;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add(String.Format("Animal {0} has error {1} (Dam of {2})", animal.IdStr, animal.Error, readObj.IdStr)));
                        animalsNotOkCount++;
                    }
                }

                // The sire is handled like the dam, with the child named in its error message.
                if (readObj.Dad != null)
                {
                    var animal = readObj.Dad;
                    if (String.IsNullOrWhiteSpace(animal.Error) == true)
                    {
                        BusinessObject.Animals.Add(animal);
                        animalsOkCount++;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add(String.Format("Animal {0} has error {1} (Sire of {2})", animal.IdStr, animal.Error, readObj.IdStr)));
                        animalsNotOkCount++;
                    }
                }

                //---basic record
                if (String.IsNullOrWhiteSpace(readObj.Error) == true)
                {
                    BusinessObject.Animals.Add(readObj);
                    animalsOkCount++;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => BusinessObject.ReadFileErrors.Add(String.Format("Animal {0} has error {1}", readObj.IdStr, readObj.Error)));
                    animalsNotOkCount++;
                }
            }

            return readObj;
        }

        /// <summary>
        /// Uses the same path and separator rule as the other readers and reads the header before
        /// returning the importer.
        /// </summary>
        private IImportType<Animal> ConfigAnimalRead()
        {
            IImportType<Animal> importerA = new ImportTypeStream<Animal>(new AnimalImportFromCsv());
            var path = (String.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) == true) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importerA.Initialize(path, BusinessObject.SelectedSeparator.ToCharArray()[0], BusinessObject.ImportStep);
            importerA.ReadHeader();
            return importerA;
        }

        /// <summary>
        /// Even a single rejected record, such as one sample with an Error, keeps this false after
        /// a finished run.
        /// </summary>
        public override bool IsValid()
        {
            bool result = (animalsNotOkCount == 0 &&
                           samplesNotOkCount == 0 &&
                           testsNotOkCount == 0 &&
                           done == 1);
            return result;
        }

        /// <summary>
        /// async void: the wizard's call returns at the first await, so the caller does not wait
        /// for the reads, and PrepareModel catches the failures that reach it.
        /// </summary>
        public override async void PrepareForNext()
        {
            await PrepareModel();
        }

        /// <summary>
        /// Going back leaves the read lists, counters and done flag as they are.
        /// </summary>
        public override void PrepareForPrevious()
        {
        }
    }
}
