/*
 * Generic base for view models that load lab entities of type T (Animal, Sample or Test) from the
 * database into a bindable ObservableCollection and push single inserts, edits, children and
 * deletes back into that collection. Each database step opens a new ClisCtx through
 * sharedScaffoldingService.Context, wrapped in its Timer with a label, and each collection change
 * is handed to its UIThread. Collection must be assigned before any load or refresh runs, because
 * nothing here creates it.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services {
    using Interfaces;
    using Prism.Logging;
    using Prism.Mvvm;
    using ServicesModuleProject.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using Unity;
    using System.Data.Entity;
    using ModelModuleProject.Interfaces.TypeBehavior;
    using ModelModuleProject.ClisModel;
    using System.Windows;
    using System.Threading.Tasks;

    public abstract class SharedModel<T> : BindableBase where T : class, ILabTypes<T> {
        protected IUnityContainer container;
        protected ILoggerFacade loggerService;
        protected IStopwatchService timerService;
        protected IErrorHandlerService errorHandlerService;
        protected ISharedScaffoldingService sharedScaffoldingService;
        protected ISharedReportingService sharedReportingService;
        /// <summary>
        /// Backing field for Collection; stays null until a subclass or caller assigns it.
        /// </summary>
        ObservableCollection<T> collection;

        /// <summary>
        /// Clears and refills the collection in one UI dispatch, so bindings never see old and new
        /// rows mixed.
        /// </summary>
        private async Task RefreshUIAsync(List<T> all) {
            await Task.Run(() => {
                sharedScaffoldingService.UIThread(() => {
                    Collection.Clear();
                    foreach (T item in all) {
                        Collection.Add(item);
                    }
                });
            });
        }

        /// <summary>
        /// Asynchronous load: the query runs against a fresh ClisCtx, and its result replaces the
        /// whole collection.
        /// </summary>
        public async Task GetAllRecords3(Func<DbContext, Task<List<T>>> query) {
            await sharedScaffoldingService.Timer(timerService, loggerService, async () => {
                List<T> all = await sharedScaffoldingService.ContextAsync(new ClisCtx(), query);
                await RefreshUIAsync(all);
            }, "get all animals");
        }

        public ObservableCollection<T> Collection {
            get { return collection; }
            set { SetProperty(ref collection, value); }
        }

        /// <summary>
        /// Stores the injected services; every database and UI helper below reaches them through
        /// these fields.
        /// </summary>
        public SharedModel(
            IUnityContainer container, IStopwatchService timerService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService
            ) {
            this.container = container;
            this.loggerService = loggerService;
            this.timerService = timerService;
            this.errorHandlerService = errorHandlerService;
            this.sharedScaffoldingService = sharedScaffoldingService;
            this.sharedReportingService = sharedReportingService;
        }

        /// <summary>
        /// Leaves every service field null, so any method here would fail on its first service
        /// call.
        /// </summary>
        public SharedModel() { }

        /// <summary>
        /// Returns null for an empty file set, but an empty list when nothing matches. Each
        /// matching file item takes the id of the stored item it equals, so imported duplicates can
        /// be recognised by id later.
        /// </summary>
        public List<T> SetWithSameData(List<T> fileDataSet, List<T> dbDataSet) {
            if (fileDataSet.Count == 0) return null;
            var duplicatedList = new List<T>();
            foreach (T fileItem in fileDataSet) {
                // A file item equal to two stored items is added twice and keeps the id of the
                // last match. The cast throws InvalidCastException when T does not implement
                // IGeneratedId.
                foreach (T dbItem in dbDataSet) if (fileItem.EqualsForDuplicate(dbItem)) {
                    ((IGeneratedId)fileItem).IdString(dbItem.ReadIdStr); duplicatedList.Add(fileItem);
                }
            }
            return duplicatedList;
        }

        /// <summary>
        /// File items whose id is stored with the same data.
        /// </summary>
        public List<T> SetWithSameIdAndData(List<T> fileDataSet, List<T> dbDataSet) =>
            fileDataSet.Where(f => dbDataSet.Any(d => d.ReadIdStr == f.ReadIdStr && f.EqualsForDuplicate(d))).ToList();

        /// <summary>
        /// Pairs (imported, stored) that share an id but differ in data.
        /// </summary>
        public List<Tuple<T, T>> SetWithSameIdAndDifrentData(List<T> fileDataSet, List<T> dbDataSet) =>
            fileDataSet.SelectMany(f => dbDataSet.Where(d => d.ReadIdStr == f.ReadIdStr && !f.EqualsForDuplicate(d)).Select(d => Tuple.Create(f, d))).ToList();

        /// <summary>
        /// Replaces a row in place: the old row at index 2 is removed and the new one is inserted
        /// at 2, keeping list order. If nothing matches, IndexOf returns -1 and Insert throws.
        /// </summary>
        void UpdateEditedEntityInUI<T0>(ObservableCollection<T0> uiCollection, Func<T0, bool> recordUIPredicate, T0 newRecord) where T0 : class {
            sharedScaffoldingService.UIThread(() => {
                T0 record = uiCollection.FirstOrDefault(recordUIPredicate);
                int index = uiCollection.IndexOf(record);
                uiCollection.Remove(record);
                uiCollection.Insert(index, newRecord);
            });
        }

        /// <summary>
        /// Re-reads one record by its id string and swaps it into the collection at the position
        /// the predicate finds.
        /// </summary>
        public void UpdateEditedEntityDbToUI<T0>(Func<T0, bool> recordUIPredicate, ObservableCollection<T0> uiCollection, string recordIdStr, Func<DbContext, string, T0> recordInDb) where T0 : class {
            sharedScaffoldingService.Timer(timerService, loggerService, () => {
                T0 entity = sharedScaffoldingService.Context(new ClisCtx(), recordInDb, recordIdStr);
                UpdateEditedEntityInUI(uiCollection, recordUIPredicate, entity);
            }, "UpdateEditedEntityDbToUI");
        }

        /// <summary>
        /// Inserts right after the anchor row, so an anchor at index 3 puts the new record at 4.
        /// With no anchor, IndexOf gives -1 and the record goes to index 0.
        /// </summary>
        void UpdateNewEntityInUI<T0>(ObservableCollection<T0> uiCollection, Func<T0, bool> recordUIPredicate, T0 newRecord) where T0 : class {
            sharedScaffoldingService.UIThread(() => {
                T0 item = uiCollection.FirstOrDefault(recordUIPredicate);
                int index = uiCollection.IndexOf(item);
                uiCollection.Insert(index + 1, newRecord);
            });
        }

        /// <summary>
        /// Reads a newly stored record by id and places it after the row the predicate selects.
        /// </summary>
        public void AddNewFromDbToModel<T0>(Func<T0, bool> recordUIPredicate, ObservableCollection<T0> uiCollection, string recordIdStr, Func<DbContext, string, T0> recordInDb) where T0 : class {
            sharedScaffoldingService.Timer(timerService, loggerService, () => {
                T0 entity = sharedScaffoldingService.Context(new ClisCtx(), recordInDb, recordIdStr);
                UpdateNewEntityInUI(uiCollection, recordUIPredicate, entity);
            }, "UpdateNewEntityDbToUI");
        }

        /// <summary>
        /// Attaches the child to the matching parent's navigation list. Only Animal→Sample and
        /// Sample→Test pairs are handled; other pairs change nothing.
        /// </summary>
        void UpdateNewChildInUI<P, C>(ObservableCollection<P> parentUICollection, Func<P, bool> parentUIPredicate, C newRecord) where P : class where C : class {
            sharedScaffoldingService.UIThread(() => {
                P record = parentUICollection.FirstOrDefault(parentUIPredicate);
                if (record is Animal && newRecord is Sample) {
                    Animal parent = record as Animal;
                    parent.Samples.Add(newRecord as Sample);
                }
                else if (record is Sample && newRecord is global::VELRATOR.ModelModuleProject.ClisModel.Test) {
                    Sample parent = record as Sample;
                    parent.Tests.Add(newRecord as global::VELRATOR.ModelModuleProject.ClisModel.Test);
                }
            });
        }
        /// <summary>
        /// Loads a child by id, adds it under its parent in the UI, and returns the child read
        /// inside the timed action.
        /// </summary>
        public C AddNewChildFromDbToModel<P, C>(Func<P, bool> parentPredicate, ObservableCollection<P> parentCollection, string childIdStr, Func<DbContext, string, C> childQuery) where P : class where C : class {
            C record = null;
            sharedScaffoldingService.Timer(timerService, loggerService, () => {
                record = sharedScaffoldingService.Context(new ClisCtx(), childQuery, childIdStr);
                UpdateNewChildInUI(parentCollection, parentPredicate, record);
            }, "AddNewChildFromDbToModel");
            return record as C;
        }

        /// <summary>
        /// Builds the key match used to find a stored row: IdStr for Animal, LabNr for Sample,
        /// TestId for Test. Because it is a delegate rather than an expression, FirstOrDefault over
        /// a DbSet matches rows in memory after enumerating the set.
        /// </summary>
        Func<T, bool> IdStrPredicate(T obj) {
            if (obj is Animal) {
                return a => (a as Animal).IdStr == (obj as Animal).IdStr;
            }
            if (obj is Sample) {
                return a => (a as Sample).LabNr == (obj as Sample).LabNr;
            }
            if (obj is global::VELRATOR.ModelModuleProject.ClisModel.Test) {
                return a => (a as global::VELRATOR.ModelModuleProject.ClisModel.Test).TestId == (obj as global::VELRATOR.ModelModuleProject.ClisModel.Test).TestId;
            }
            // Any other entity type is rejected here, so DeleteEntity only works for the three
            // handled types.
            throw new Exception("Not defined type!");
        }

        /// <summary>
        /// Zeroes the parent links of an Animal. Other types pass through unchanged.
        /// </summary>
        void ClearRelations(T obj) {
            if (obj is Animal) {
                Animal record = obj as Animal;
                record.Mom = null;
                record.MomId = 0;
                record.Dad = null;
                record.DadId = 0;
            }
        }

        /// <summary>
        /// Finds the stored row by the type's key, clears Animal parent links, removes the row and
        /// saves within one context.
        /// </summary>
        public void DeleteEntity(T record) {
            sharedScaffoldingService.Timer(timerService, loggerService, () => {
                sharedScaffoldingService.Context(new ClisCtx(), ctx => {
                    T rec = ctx.Set<T>().FirstOrDefault(IdStrPredicate(record));
                    ClearRelations(record);
                    ctx.Set<T>().Remove(rec);
                    ctx.SaveChanges();
                });
            }, "delete record from db");
        }

        /// <summary>
        /// Picks the entity set from T0 at run time. For any type other than Animal, Sample or
        /// Test, no branch runs and null is returned.
        /// </summary>
        public T0 GetRecord<T0>(int id) where T0 : class {
            return sharedScaffoldingService.Timer(timerService, loggerService, () => {
                T0 record = null;
                sharedScaffoldingService.TryCatch(() => {
                    sharedScaffoldingService.Context(new ClisCtx(), ctx =>
                    {
                        if (typeof(T0) == typeof(Animal)) {
                            record = ctx.Set<Animal>().FirstOrDefault(a => a.Id == id) as T0;
                        }
                        if (typeof(T0) == typeof(Sample)) {
                            record = ctx.Set<Sample>().FirstOrDefault(a => a.Id == id) as T0;
                        }
                        if (typeof(T0) == typeof(global::VELRATOR.ModelModuleProject.ClisModel.Test)) {
                            record = ctx.Set<global::VELRATOR.ModelModuleProject.ClisModel.Test>().FirstOrDefault(a => a.Id == id) as T0;
                        }
                    });
                    return record;
                });
                return record;
            }, "get record from db");
        }

        /// <summary>
        /// Adds the entry as new and saves; no check for an existing row with the same key is made
        /// here.
        /// </summary>
        public void Save(T entry) {
            sharedScaffoldingService.Timer(timerService, loggerService, () => {
                sharedScaffoldingService.Context(new ClisCtx(), ctx => {
                    ctx.Set<T>().Add(entry);
                    ctx.SaveChanges();
                });
            }, "save record");
        }

        /// <summary>
        /// Appends without clearing, one UI dispatch per item, so calling it twice shows every row
        /// twice.
        /// </summary>
        void RefreshUI(List<T> all) {
            foreach(T item in all) {
                // The foreach variable is fresh on each pass, so each queued action adds its own
                // item.
                Action action = () => Collection.Add(item);
                sharedScaffoldingService.UIThread(action);
            }
        }

        /// <summary>
        /// Synchronous counterpart of GetAllRecords3 that appends the query result to the current
        /// collection.
        /// </summary>
        public void GetAllRecords(Func<DbContext, List<T>> query) {
            sharedScaffoldingService.Timer(timerService, loggerService, () => {
                List<T> all = sharedScaffoldingService.Context(new ClisCtx(), query);
                RefreshUI(all);              
            }, "all records from db");
        }

    }
}
