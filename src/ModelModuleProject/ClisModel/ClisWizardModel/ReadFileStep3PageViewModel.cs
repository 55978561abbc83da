/*
 * Runs the file-reading step of a wizard that imports animals, samples and tests from a delimited
 * file into the shared wizard model, then enables moving on. PrepareForNext calls PrepareModel,
 * which picks the readers for the model's ImportStep and runs them on thread-pool tasks, either
 * concurrently or as a continuation chain. Each reader opens its own importer, appends to one of
 * the model's lists, updates its counters and posts summary text and error lines through the UI
 * dispatcher. Test linking and numbering run only after the reads they depend on. IsValid reports
 * completion through the done flag, which is set last.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Threading.Tasks;
using VELRATOR.IOModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class ReadFileStep3PageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        #region parallel work
        /// <summary>
        /// Selects between the concurrent runners (ParallelSequentialMix*) and the
        /// continuation-chain runners (SequentialTasks*); nothing in this class changes it.
        /// </summary>
        bool parallelWork = true;

        /// <summary>
        /// Completion flag read by IsValid: it is -1 from construction and becomes 1 only at the
        /// end of whichever runner handled the current ImportStep.
        /// </summary>
        int done = -1;

        /// <summary>
        /// Maps ImportStep to work: 0 reads everything and links tests to samples, 1 reads animals
        /// and samples, 2 reads samples only, 3 reads tests and links them. Any other value runs
        /// nothing, so done stays -1. The sequential runners are not awaited, so in that mode this
        /// method returns before the reading ends.
        /// </summary>
        async Task PrepareModel()
        {
            Action task1, task2, task3, task4;
            try
            {
                DisplayName = "Read File";

                // Step 0 uses a separate if, and none of the following branches match 0, so
                // exactly one branch runs for steps 0 to 3.
                if (BusinessObject.ImportStep == 0)
                {
                    task1 = () => ReadAnimals();
                    task2 = () => ReadSamples();
                    task3 = () => ReadTests();
                    task4 = () => SetRelations0();

                    // The three reads fill different lists (Animals, Samples, Tests) and can run
                    // side by side; SetRelations0 needs Tests and Samples complete, so it runs
                    // after them.
                    if (parallelWork)
                        await ParallelSequentialMix(task1, task2, task3, task4);
                    else
                        SequentialTasks(task1, task2, task3, task4);
                }

                // Step 1 reads no tests, so it does not link anything and has no relations task.
                if (BusinessObject.ImportStep == 1)
                {
                    task1 = () => ReadAnimals();
                    task2 = () => ReadSamples();
                    
                    if (parallelWork)
                        await ParallelSequentialMixStep1(task1, task2);
                    else
                        SequentialTasksStep1(task1, task2);
                }
                else if (BusinessObject.ImportStep == 2)
                {
                    // Step 2 reads samples only. The task is awaited, so an exception inside the
                    // task reaches the catch below.
                    Task generalT = new Task(() =>
                    {
                        BusinessObject.IsBusy = true;
                        ReadSamples();
                        done = 1;
                        InvalidateCommandsOnUI();
                        BusinessObject.IsBusy = false;

                    });

                    generalT.Start();
                    await generalT;
                }
                else if (BusinessObject.ImportStep == 3)
                {
                    task1 = () => ReadTests();
                    task2 = () => SetRelations3();

                    if (parallelWork)
                        await ParallelSequentialMixStep3(task1, task2);
                    else
                        SequentialTasksStep3(task1, task2);
                }
            }
            catch (Exception ex)
            {
                // Clears the busy flag so the wizard is not left showing busy after a failure,
                // then shows the full exception text.
                BusinessObject.IsBusy = false;
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Chains the four actions with ContinueWith so each starts after the previous one ends.
        /// Only the last continuation sets done and clears IsBusy.
        /// </summary>
        void SequentialTasks(Action task1, Action task2, Action task3, Action task4)
        {
            Task generalT = Task.Factory.StartNew(() =>
            {
                BusinessObject.IsBusy = true;
                task1();
            }).ContinueWith((t) =>
            {
                task2();
            }).ContinueWith((t) =>
            {
                task3();
            }).ContinueWith((t) =>
            {
                task4();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }
        /// <summary>
        /// Same chain as SequentialTasks for step 1, with a final continuation that only marks
        /// completion.
        /// </summary>
        void SequentialTasksStep1(Action task1, Action task2)
        {
            Task generalT = Task.Factory.StartNew(() =>
            {
                BusinessObject.IsBusy = true;
                task1();
            }).ContinueWith((t) =>
            {
                task2();
            }).ContinueWith((t) =>
            {
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }
        /// <summary>
        /// Step 3 chain: SetRelations3 runs in the continuation, after ReadTests has filled Tests.
        /// </summary>
        void SequentialTasksStep3(Action task1, Action task2)
        {
            Task generalT = Task.Factory.StartNew(() =>
            {
                BusinessObject.IsBusy = true;
                task1();
            }).ContinueWith((t) =>
            {
                task2();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }

        /// <summary>
        /// Starts the three read actions at once and waits for all of them before linking. Because
        /// each read appends its own section to ReadFileSummary when it ends, the order of the
        /// Animal, Sample and Test sections follows which read finishes first.
        /// </summary>
        async Task ParallelSequentialMix(Action task1, Action task2, Action task3, Action task4)
        {
            Task[] first = new[]
            {
                Task.Factory.StartNew(() =>
                {
                    // IsBusy is raised by the first task only; it is cleared in the continuation
                    // after all reads.
                    BusinessObject.IsBusy = true;
                    task1();
                }),
                Task.Factory.StartNew(() =>
                {
                    task2();
                }),
                Task.Factory.StartNew(() =>
                {
                    task3();
                })
            };

            // The continuation rethrows if a read task faulted, so linking runs only on complete
            // data and the step is marked done only then.
            await Task.WhenAll(first).ContinueWith((t) =>
            {
                if (t.IsFaulted) throw t.Exception;
                task4();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }
        /// <summary>
        /// Step 1 variant: two concurrent reads, then the same fault check and completion marking
        /// as ParallelSequentialMix.
        /// </summary>
        async Task ParallelSequentialMixStep1(Action task1, Action task2)
        {
            Task[] first = new[]
            {
                Task.Factory.StartNew(() =>
                {
                    BusinessObject.IsBusy = true;
                    task1();
                }),
                Task.Factory.StartNew(() =>
                {
                    task2();
                })
            };

            await Task.WhenAll(first).ContinueWith((t) =>
            {
                if (t.IsFaulted) throw t.Exception;
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }
        /// <summary>
        /// Step 3 variant: a single read task wrapped in WhenAll so it shares the fault handling of
        /// the other runners before SetRelations3 runs.
        /// </summary>
        async Task ParallelSequentialMixStep3(Action task1, Action task2)
        {
            Task[] first = new[]
            {
                Task.Factory.StartNew(() =>
                {
                    BusinessObject.IsBusy = true;
                    task1();
                })
            };

            await Task.WhenAll(first).ContinueWith((nt) =>
            {
                if (nt.IsFaulted) throw nt.Exception;
                task2();
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            });
        }

        /// <summary>
        /// Linking for step 0. It first points each test at the Samples entry with the same LabNr,
        /// so later steps use the deduplicated sample objects. It then numbers tests per sample,
        /// drops tests that carry an Error, and writes the test summary.
        /// </summary>
        void SetRelations0()
        {
            // Tests whose LabNr matches no entry in Samples keep the Sample object they were read
            // with.
            foreach (Test t in BusinessObject.Tests)
            {
                Sample s = null;
                s = BusinessObject.Samples.FirstOrDefault(o => o.LabNr == t.Sample.LabNr);
                if (s != null)
                {
                    t.Sample = s;
                }
            }

            foreach (Sample s in BusinessObject.Samples)
            {
                int im = 0;
                using (ClisCtx rfec = new ClisCtx())
                {
                    // Test number already in the database for this LabNr, so new test numbers
                    // continue after the stored ones rather than restarting at 1.
                    im = s.QueryAll(rfec).Where(o => o.LabNr == s.LabNr).SelectMany(o => o.Tests).Count();
                }
                // Picks this sample's tests in list order; that order decides the numbers handed
                // out below.
                List<Test> Tests = BusinessObject.Tests.Where(o => o.Sample.LabNr == s.LabNr).ToList();
                int c = 0;
                foreach (Test t in Tests)
                {
                    // LabNr must have at least 3 characters or Substring throws. Example: LabNr
                    // "ABC123" with 2 stored tests gives "T123|3" and "T123|4" for its first two
                    // new tests.
                    t.TestId = "T" + s.LabNr.Substring(3, s.LabNr.Length - 3)
                     + "|" + (c + 1 + im).ToString();
                    c++;
                }
            }

            // Ids are assigned before validation, so the error lines written by ValidateTest show
            // the new TestId.
            List<int> toRemove = new List<int>();
            int i = 0;
            foreach (Test readObj in BusinessObject.Tests)
            {
                ValidateTest(readObj, toRemove, i);
                i++;
            }
            // Indices are collected in ascending order because i only grows; RemoveFromDbSave
            // depends on that order.
            RemoveFromDbSave(toRemove);

            // Both counters get the count after invalid tests are removed.
            int allCount = BusinessObject.Tests.Count;
            tvc.all = allCount;
            trc.all = allCount;
            // Dispatcher.Invoke runs the append on the UI thread and blocks this worker until it
            // has been done.
            System.Windows.Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    BusinessObject.ReadFileSummary += "Test Summary:" + System.Environment.NewLine;
                    BusinessObject.ReadFileSummary += tvc.ToString();
                })
            );
        }
        /// <summary>
        /// Linking for step 3, where samples are not read from the file. It adds each test's own
        /// Sample to Samples if it is not already there, then numbers, validates and summarizes as
        /// SetRelations0 does. Exceptions are caught here and shown in a message box, not rethrown
        /// to the runner.
        /// </summary>
        void SetRelations3()
        {
            try
            {
                // Tests with a null Sample are skipped here, so they gain no entry in Samples.
                foreach (Test t in BusinessObject.Tests)
                {
                    if (t.Sample != null)
                    {
                        if (!BusinessObject.Samples.Contains(t.Sample))
                        {
                            BusinessObject.Samples.Add(t.Sample);
                        }
                    }
                }

                foreach (Sample s in BusinessObject.Samples)
                {
                    int im = 0;
                    Test test = new Test();
                    using (ClisCtx ctx = new ClisCtx())
                    {
                        // Counts stored tests through the test side, matching the sample's LabNr,
                        // unlike SetRelations0, which counts through stored samples.
                        im = test.QueryAll(ctx).Where(o => o.Sample.LabNr == s.LabNr).Count();
                    }
                    List<Test> Tests = BusinessObject.Tests.Where(o => o.Sample.LabNr == s.LabNr).ToList();
                    int c = 0;
                    foreach (Test t in Tests)
                    {
                        t.TestId = "T" + s.LabNr.Substring(3, s.LabNr.Length - 3)
                         + "|" + (c + 1 + im).ToString();
                        c++;
                    }
                }

                List<int> toRemove = new List<int>();
                int i = 0;
                foreach (Test readObj in BusinessObject.Tests)
                {
                    ValidateTest(readObj, toRemove, i);
                    i++;
                }
                RemoveFromDbSave(toRemove);

                int allCount = BusinessObject.Tests.Count;
                tvc.all = allCount;
                trc.all = allCount;
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        BusinessObject.ReadFileSummary += "Test Summary:" + System.Environment.NewLine;
                        BusinessObject.ReadFileSummary += tvc.ToString();
                    })
                );

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes tests from Tests by position, using indices gathered by ValidateTest.
        /// </summary>
        void RemoveFromDbSave(List<int> toRemove)
        {
            // Removing from the highest index down keeps the remaining indices pointing at the
            // same tests. Example: [1, 3] becomes [3, 1]; removing index 1 first would shift the
            // test at 3 to 2.
            toRemove.Reverse();
            for (int i = 0; i < toRemove.Count; i++)
            {
                // Indices outside the list are skipped rather than throwing.
                if (toRemove[i] >= 0 && toRemove[i] < BusinessObject.Tests.Count)
                {
                    BusinessObject.Tests.RemoveAt(toRemove[i]);
                }
            }
        }

        /// <summary>
        /// Opens a test importer, appends every test row to Tests and disposes the importer.
        /// Validation happens later, in the SetRelations methods.
        /// </summary>
        void ReadTests()
        {
            IImportType<Test> importerT;
            ConfigForTestsRead(out importerT);

            TestReadLoop(importerT);
            importerT.Dispose();
        }

        /// <summary>
        /// The counter i is incremented but not used.
        /// </summary>
        void TestReadLoop(IImportType<Test> importer)
        {
            int i = 0;
            Test readObj;
            while (ReadTestsCondition(BusinessObject.ImportStep, importer, out readObj))
            {
                BusinessObject.Tests.Add(readObj);
                i++;
            }
        }

        /// <summary>
        /// Counts a test as valid when Error is null or whitespace; otherwise records its index i
        /// in toRem, posts an error line on the UI thread and counts an error. The caller must pass
        /// the test's current position in Tests.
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
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        BusinessObject.ReadFileErrors.Add(
                            string.Format("Test {0} has error {1}", readObj.TestId, readObj.Error));
                    })
                    );
                tvc.error++;
            }
        }

        /// <summary>
        /// Uses the merged file when MergedFilePath is set, otherwise FilePath. Only the first
        /// character of SelectedSeparator is used, so an empty separator throws.
        /// </summary>
        void ConfigForTestsRead(out IImportType<Test> importerT)
        {
            importerT = new ImportTypeStream<Test>(new TestImportFromCsv());
            string path = string.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importerT.Initialize(path,
                                       BusinessObject.SelectedSeparator.ToCharArray()[0],
                                       BusinessObject.ImportStep);
            // Consumes the header row so the following ReadType calls start at the data rows.
            importerT.ReadHeader();
        }

        /// <summary>
        /// Tests are read only in steps 0 and 3; for other steps the loop ends at once with readObj
        /// null. The loop also ends when ReadType returns null.
        /// </summary>
        static bool ReadTestsCondition(int step, IImportType<Test> importer, out Test readObj)
        {
            switch (step)
            {
                case 0:
                case 3:
                    return (readObj = importer.ReadType()) != null ? true : false;
                default:
                    readObj = null;
                    return false;
            }
        }

        /// <summary>
        /// Reads samples, sets the total counters from the list size before deduplication, removes
        /// duplicates and then appends the sample summary.
        /// </summary>
        void ReadSamples()
        {
            IImportType<Sample> importer;
            int counter;
            ConfigForSampleRead(out importer, out counter);

            // counter is passed by reference, but the value after the loop is not used here.
            SampleReadLoop(importer, ref counter);
            importer.Dispose();

            int allCount = BusinessObject.Samples.Count;
            svc.all = allCount;
            src.all = allCount;

            // Must follow the count above: dupInF is derived from the difference between the two
            // sizes.
            DeleteSampleDuplicates();
            System.Windows.Application.Current.Dispatcher.Invoke(
            new Action(() =>
            {
                BusinessObject.ReadFileSummary += "Sample Summary:" + System.Environment.NewLine;
                BusinessObject.ReadFileSummary += svc.ToString();
            })
            );
        }

        /// <summary>
        /// Distinct relies on Sample equality. Example: 10 entries of which 3 repeat earlier ones
        /// gives all 10, Samples 7 and dupInF 3.
        /// </summary>
        void DeleteSampleDuplicates()
        {
            BusinessObject.Samples = BusinessObject.Samples.Distinct().ToList();
            src.dupInF = src.all - BusinessObject.Samples.Count;
        }

        /// <summary>
        /// Reads sample rows until ReadSamplesCondition returns false. Rows without an Error are
        /// added once and counted valid; rows with one get an error line on the UI thread and are
        /// not added.
        /// </summary>
        void SampleReadLoop(IImportType<Sample> importer, ref int counter)
        {
            Sample readObjS;
            while (ReadSamplesCondition(BusinessObject.ImportStep, importer, counter, out readObjS))
            {
                if (string.IsNullOrWhiteSpace(readObjS.Error))
                {
                    // A valid row equal to a listed sample is still counted valid, but it is not
                    // added a second time.
                    if (!BusinessObject.Samples.Contains(readObjS))
                    {
                        BusinessObject.Samples.Add(readObjS);
                    }
                    svc.valid++;
                } 
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() =>
                        {
                            BusinessObject.ReadFileErrors.Add(
                                string.Format("Sample {0} has error {1}", readObjS.LabNr, readObjS.Error));
                        })
                    );
                    svc.error++;
                }
                // Incremented for every row read, valid or not, so in step 1 each row gets the
                // next value from the starting id.
                counter++;
            }
        }

        /// <summary>
        /// Same path and separator rules as ConfigForTestsRead. The starting counter comes from
        /// Sample.NextDbIdS().Value, which throws if that nullable has no value.
        /// </summary>
        void ConfigForSampleRead(out IImportType<Sample> importer, out int counter)
        {
            importer = new ImportTypeStream<Sample>(new SampleImportFromCsv());
            string path = string.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importer.Initialize(path,
                                                BusinessObject.SelectedSeparator.ToCharArray()[0],
                                                BusinessObject.ImportStep);
            importer.ReadHeader();

            counter = Sample.NextDbIdS().Value;
        }

        /// <summary>
        /// Steps 0, 2 and 3 read plainly. Step 1 passes the running counter to ReadType. Other
        /// steps end the loop at once.
        /// </summary>
        static bool ReadSamplesCondition(int step, IImportType<Sample> importer, int counter, out Sample readObj)
        {
            switch (step)
            {
                case 0:
                case 2:
                case 3:
                    return (readObj = importer.ReadType()) != null ? true : false;
                case 1:
                    return (readObj = importer.ReadType(counter)) != null ? true : false;
                default:
                    readObj = null;
                    return false;
            }
        }

        /// <summary>
        /// Reads animals, sets the three totals from the list size before deduplication, removes
        /// duplicates, then appends both animal summaries.
        /// </summary>
        void ReadAnimals()
        {
            IImportType<Animal> importerA = ConfigAnimalRead();
            Animal readObjA = ReadLoop(importerA);
            importerA.Dispose();

            int allCount = BusinessObject.Animals.Count;
            avc.all = allCount;
            afc.all = allCount;
            arc.all = allCount;

            // Duplicates are expected here because ReadLoop adds each row's parents and dam's sire
            // as separate entries, and the same parent can appear on many rows.
            DeleteAnimalDuplicates();
            System.Windows.Application.Current.Dispatcher.Invoke(
            new Action(() =>
            {
                BusinessObject.ReadFileSummary += "Animal Summary:" + System.Environment.NewLine;
                BusinessObject.ReadFileSummary += avc.ToString();
                BusinessObject.ReadFileSummary += afc.ToString();
            })
            );
        }

        /// <summary>
        /// Same counting as DeleteSampleDuplicates: dupInF is the number of entries that Distinct
        /// dropped.
        /// </summary>
        void DeleteAnimalDuplicates()
        {
            BusinessObject.Animals = BusinessObject.Animals.Distinct().ToList();
            arc.dupInF = arc.all - BusinessObject.Animals.Count;
        }

        /// <summary>
        /// For each row it checks, in this order, the dam's sire, the dam, the sire and the row's
        /// animal itself. Each one without an Error is added to Animals and counted valid; each
        /// with one is reported on the UI thread and counted as an error. The row animal always
        /// increments afc.child, whether valid or not.
        /// </summary>
        Animal ReadLoop(IImportType<Animal> importerA)
        {
            Animal readObj;
            while ((readObj = importerA.ReadType()) != null)
            {
                // The dam's sire is only reachable through a dam, so it is checked inside the null
                // check for Mom.
                if (readObj.Mom != null)
                {
                    if (readObj.Mom.Dad != null)
                    {
                        afc.damSire++;
                        Animal animal = readObj.Mom.Dad;
                        if (string.IsNullOrWhiteSpace(animal.Error))
                        {
                            BusinessObject.Animals.Add(animal);
                            avc.valid += 1;
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(
                                new Action(() =>
                                {
                                    BusinessObject.ReadFileErrors.Add(
                                        string.Format("Animal {0} has error {1} (Sire of Dam {2})", animal.IdStr, animal.Error, readObj.Mom.IdStr));
                                })
                                );
                            avc.error += 1;
                        }
                    }
                }
                if (readObj.Mom != null)
                {
                    afc.dam++;
                    Animal animal = readObj.Mom;
                    if (string.IsNullOrWhiteSpace(animal.Error))
                    {
                        BusinessObject.Animals.Add(animal);
                        avc.valid += 1;
                    }
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(
                            new Action(() =>
                            {
                                BusinessObject.ReadFileErrors.Add(
                                    string.Format("Animal {0} has error {1} (Dam of {2})", animal.IdStr, animal.Error, readObj.IdStr));
                            })
                            );
                        avc.error += 1;
                    }
                }
                if (readObj.Dad != null)
                {
                    afc.sire++;
                    Animal animal = readObj.Dad;
                    if (string.IsNullOrWhiteSpace(animal.Error))
                    {
                        BusinessObject.Animals.Add(animal);
                        avc.valid += 1;
                    }
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(
                            new Action(() =>
                            {
                                BusinessObject.ReadFileErrors.Add(
                                    string.Format("Animal {0} has error {1} (Sire of {2})", animal.IdStr, animal.Error, readObj.IdStr));
                            })
                            );
                        avc.error += 1;
                    }
                }
                // The row animal is handled last, after its relatives.
                if (string.IsNullOrWhiteSpace(readObj.Error))
                {
                    BusinessObject.Animals.Add(readObj);
                    afc.child++;
                    avc.valid += 1;
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() =>
                        {
                            BusinessObject.ReadFileErrors.Add(
                                    string.Format("Animal {0} has error {1}", readObj.IdStr, readObj.Error));
                        })
                        );
                    afc.child++;
                    avc.error += 1;
                }
            }
            // The loop ends only when ReadType returns null, so the returned value is always null.
            return readObj;
        }

        /// <summary>
        /// Builds and prepares the animal importer with the same path and separator rules as the
        /// other readers, leaving it positioned after the header.
        /// </summary>
        IImportType<Animal> ConfigAnimalRead()
        {
            IImportType<Animal> importerA = new ImportTypeStream<Animal>(new AnimalImportFromCsv());
            string path = string.IsNullOrWhiteSpace(BusinessObject.MergedFilePath) ? BusinessObject.FilePath : BusinessObject.MergedFilePath;
            importerA.Initialize(path,
                                                BusinessObject.SelectedSeparator.ToCharArray()[0],
                                                BusinessObject.ImportStep);
            importerA.ReadHeader();

            return importerA;
        }
        #endregion


        /// <summary>
        /// Allows moving on only after the runner for this step has set done and every listed
        /// counter reports valid.
        /// </summary>
        public override bool IsValid()
        {
            bool val = avc.IsValid && svc.IsValid && tvc.IsValid && afc.IsValid && done == 1;
            return val;
        }

        public List<ChipType> ChipTypes
        {
            get { return Test.ChipTypesDb; }
        }

        private ChipType chipType;

        /// <summary>
        /// Setting a chip type writes its Id onto every test currently loaded. A null value throws
        /// as soon as at least one test is present.
        /// </summary>
        public ChipType ChipType
        {
            get { return chipType; }
            set
            {
                chipType = value;
                foreach (Test t in this.BusinessObject.Tests)
                {
                    t.ChipTypeId = chipType.Id;
                }
                OnPropertyChanged("ChipType");
            }
        }

        private DateTime? masterdate;

        public DateTime? MasterDate
        {
            get { return masterdate; }
            set
            {
                masterdate = value;
                OnPropertyChanged("MasterDate");
            }
        }

        public ReadFileStep3PageViewModel(ClisWizardModel model)
            : base(model)
        {
            this.done = -1;
        }

        /// <summary>
        /// async void: callers cannot await this, so IsValid stays false until done is set.
        /// Exceptions from PrepareModel are handled inside it.
        /// </summary>
        public override async void PrepareForNext()
        {
            await PrepareModel();
        }
        public override void PrepareForPrevious()
        {
        }
    }


}
