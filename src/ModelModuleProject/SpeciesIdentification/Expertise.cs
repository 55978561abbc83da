/*
 * Represents one expertise record as an Entity Framework entity, together with the WPF and
 * database plumbing that lists, edits, saves and logs it. The record's key is also its foreign key
 * to a Sample. It holds two dates and nullable foreign keys to dictionary tables (time span,
 * persons, institution, form, note) and to the ordered and result DNA records. GetAll or
 * GetAllAsync fill the static caches that the edit dialogs and collection views read. The static
 * constructor builds the insert, update and delete commands, which all follow the same path:
 * DNAOrderedResultRelationship, then writing the nested DNA rows, then ResetDictNavi, then a
 * DbService call and logging. Equality and hashing both go through ToString, which is built only
 * from SampleId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SIModel;
using VELRATOR.ToolModuleProject;
// ReSharper disable PossibleMultipleEnumeration
#pragma warning disable 659
#pragma warning disable 660
#pragma warning disable 661

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public class Expertise : CommonModelImp,

        INotifyPropertyChanged,

        // parent params
        IInteractions<Expertise>,

        // parent and slave params
        IViewResourceMS,
        IDbQueryForMaster<Expertise>,
        IDbQuery<Expertise>,
        IFilter,
        ITriggerFactory,
        ITypeDbId,
        IDialogBuilder,
        ITypeCommands,

        // slave params
        ITypeParent<Sample, Expertise>,
        ISetParent<Sample,Expertise>,
        ILogText,
        IDialogBuilder2

    {


        // This definition is needed because of PropertyChanged event.
        // In CIL assembly used to produce notification, it's a synchronized 
        // way to do ... something.
        private PropertyChangedEventHandler _propertyChangedHandler;

        /// <summary>
        /// Subscribing and unsubscribing never take a lock. Each accessor reads the current
        /// delegate, builds a combined or reduced copy, and publishes it with CompareExchange. If
        /// another thread replaced the field in the meantime, the exchange fails and the loop
        /// retries with the newer value, so no concurrent subscription is lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler changedHandler = _propertyChangedHandler;
                do
                {
                    oldHandler = changedHandler;
                    PropertyChangedEventHandler newHandler =
                        (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    changedHandler =
                        Interlocked.CompareExchange(ref _propertyChangedHandler, newHandler, oldHandler);
                } while (changedHandler != oldHandler);
            }
            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler changedHandler = _propertyChangedHandler;
                do
                {
                    oldHandler = changedHandler;
                    PropertyChangedEventHandler newHandler =
                        (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    changedHandler =
                        Interlocked.CompareExchange(ref _propertyChangedHandler, newHandler, oldHandler);
                } while (changedHandler != oldHandler);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the caller's event args to every handler currently combined
        /// into the field. When nobody has subscribed, it does nothing.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChangedHandler != null)
            {
                _propertyChangedHandler(this, e);
            }
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (_propertyChangedHandler != null)
            {
                _propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }



        /// <summary>
        /// Backing store for Label. It stays null until the first read of Label and is then reused
        /// for the lifetime of the process.
        /// </summary>
        private static Dictionary<string, string> label;

        /// <summary>
        /// Display captions keyed by property name. The dialog builders and the log text look
        /// fields up here, so every name they pass (for example "OrderDate" or "Customer") must
        /// exist as a key. The dictionary is built lazily on first access, with no locking.
        /// </summary>
        [NotMapped]
        public static Dictionary<string, string> Label
        {
            get
            {
                if (label == null)
                {
                    label = new Dictionary<string, string>
                    {
                        {"SampleId", "Nr ekspertyzy"},
                        {"OrderDate", "Data zlecenia"},
                        {"IssuedDate", "Data wystawienia"},
                        {"MaxTimeSpanId", "Id terminu"},
                        {"MaxTimeSpan", "Termin na ekspertyzę"},
                        {"CustomerId", "Id Zlecającego"},
                        {"Customer", "Zlecający"},
                        {"InstitutionId", "Id Instytucji zlecającej"},
                        {"Institution", "Instytucja zlecająca"},
                        {"OrderedDNAId", "Id Zlecenia"},
                        {"OrderedDNA", "Zlecenie"},
                        {"ResultDNAId", "Id Wyniku"},
                        {"ResultDNA", "Wynik"},
                        {"ExecutorId", "Id Wykonawcy"},
                        {"Executor", "Wykonawca"},
                        {"AuthorizedId", "Id Autoryzującego"},
                        {"Authorized", "Autoryzacja"},
                        {"FormId", "Id Formularza"},
                        {"Form", "Formularz"},
                        {"NoteId", "Id Uwagi"},
                        {"Note", "Uwagi"},
                        {"Sample", "Próbka"},
                        {"WpfCustomer", "Zlecający"},
                        {"WpfExecutor", "Wykonawca"},
                        {"WpfAuthorized", "Autoryzacja"},
                        {"WpfInstitution", "Instytucja zlecająca"}
                    };
                }

                return label;
            }
        }



        // ITriggerFactory
        TriggerAction<FrameworkElement> ITriggerFactory.TriggerActionsFactory(int type)
        {
            // Both known trigger types, 0 and 1, get a new ConfirmationDialogAction on every call.
            // Any other value yields null, so callers must handle a missing action.
            switch (type)
            {
                case 0:
                    return new ConfirmationDialogAction();
                case 1:
                    return new ConfirmationDialogAction();
 
                default:
                    return null;
            }
        }

        /// <summary>
        /// Per-instance cache for Interactions, built on first access.
        /// </summary>
        private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Expertise>>> interactions;

        /// <summary>
        /// The interaction table is produced once per instance by InteractionBuilder in Slave mode
        /// and then reused. Later changes to the builder's output do not affect an instance that
        /// has already read it.
        /// </summary>
        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Expertise>>> Interactions
        {
            get
            {
                if (interactions == null)
                {
                    var builder = new InteractionBuilder<Expertise>();
                    interactions = builder.Interactions(InteractionMode.Slave);
                }

                return interactions;
            }
        }


        // onetomany support
        private static List<MaxTimeSpan> maxTimeSpanDb;

        /// <summary>
        /// Seed rows for the time-span dictionary: 20 and 30 days, each as TimeSpan(days, 0, 0, 0).
        /// AddAll and AddAllAsync insert them under the name "MaxTimeSpan".
        /// </summary>
        private static List<MaxTimeSpan> maxTimeSpans =  new List<MaxTimeSpan>
        {
            new MaxTimeSpan{Name = "20 dni", Span = new TimeSpan(20, 0, 0, 0) },
            new MaxTimeSpan{Name = "30 dni", Span = new TimeSpan(30, 0, 0, 0) }
        };

        /// <summary>
        /// The person and institution caches are ObservableCollections that GetAll refreshes in
        /// place through UpdateCollection. The same instance therefore survives every reload, and
        /// the collection views built over it keep seeing current data.
        /// </summary>
        private static ObservableCollection<Person> personDb =  new ObservableCollection<Person>();
        /// <summary>
        /// Lazily created views over personDb. Each comes from its own CollectionViewSource, so a
        /// control bound to one view does not share that view object with a control bound to
        /// another.
        /// </summary>
        private static ICollectionView personView1;
        private static ICollectionView personView2;
        private static ICollectionView personView3;
        private static ICollectionView personView4;
        private static ICollectionView personView5;

        /// <summary>
        /// Institution cache, refreshed in place like personDb so that institutionView1 and
        /// institutionView2 stay attached to it.
        /// </summary>
        private static ObservableCollection<Institution> institutionDb =  new ObservableCollection<Institution>();
        private static ICollectionView institutionView1;
        private static ICollectionView institutionView2;

        private static List<ResultDNA> orderedDNADb;
        private static List<ResultDNA> resultDNADb;

        /// <summary>
        /// formDb is replaced by a new list on every load. noteDb, by contrast, is an
        /// ObservableCollection updated in place.
        /// </summary>
        private static List<Form> formDb;
        private static ObservableCollection<Note> noteDb = new ObservableCollection<Note>();


        /// <summary>
        /// Loads every lookup list through one DbService and one SICtx that are disposed at the
        /// end. The List-typed caches (maxTimeSpanDb, orderedDNADb, resultDNADb, formDb) stay null
        /// until this or GetAllAsync has run. The dialog builders pass those caches on, so a load
        /// should happen before any dialog is built.
        /// </summary>
        public static void GetAll()
        {
            var dal = new DbService();
            using (var ctx = new SICtx())
            {
                maxTimeSpanDb = ModelTool.LoadItems<MaxTimeSpan>(dal, ctx);

                ModelTool.UpdateCollection(personDb, ModelTool.LoadItems<Person>(dal, ctx));
                ModelTool.UpdateCollection(institutionDb, ModelTool.LoadItems<Institution>(dal, ctx));

                orderedDNADb = ModelTool.LoadItems<ResultDNA>(dal, ctx);
                resultDNADb = ModelTool.LoadItems<ResultDNA>(dal, ctx);

                formDb = ModelTool.LoadItems<Form>(dal, ctx);
                ModelTool.UpdateCollection(noteDb, ModelTool.LoadItems<Note>(dal, ctx));
            }
        }

        /// <summary>
        /// Same loading sequence as GetAll, but asynchronous. Each load is awaited before the next
        /// one starts, because all of them share one context and an Entity Framework context does
        /// not accept overlapping operations. The returned "done" only marks completion.
        /// </summary>
        public static async Task<string> GetAllAsync()
        {
            var dal = new DbService();
            using (var ctx = new SICtx())
            {
                maxTimeSpanDb = await ModelTool.LoadItemsAsync<MaxTimeSpan>(dal, ctx);

                ModelTool.UpdateCollection(personDb, await ModelTool.LoadItemsAsync<Person>(dal, ctx));
                ModelTool.UpdateCollection(institutionDb, await ModelTool.LoadItemsAsync<Institution>(dal, ctx));

                orderedDNADb = await ModelTool.LoadItemsAsync<ResultDNA>(dal, ctx);
                resultDNADb = await ModelTool.LoadItemsAsync<ResultDNA>(dal, ctx);

                formDb = await ModelTool.LoadItemsAsync<Form>(dal, ctx);
                ModelTool.UpdateCollection(noteDb, await ModelTool.LoadItemsAsync<Note>(dal, ctx));
            }

            return "done";
        }

        /// <summary>
        /// Inserts the maxTimeSpans seed rows through one context and passes SIGlobal.Logger along
        /// for logging. It returns "done" once the insert has been awaited.
        /// </summary>
        public static async Task<string> AddAllAsync()
        {
            var dal = new DbService();
            using (var ctx = new SICtx())
            {
                await ModelTool.InsertDictionariesAsync<MaxTimeSpan, RecordLog>("MaxTimeSpan", maxTimeSpans, dal, ctx, SIGlobal.Logger);
            }

            return "done";
        }

        /// <summary>
        /// Synchronous counterpart of AddAllAsync, using the same seed list, name and logger.
        /// </summary>
        public static void AddAll()
        {
            var dal = new DbService();
            using (var ctx = new SICtx())
            {
                ModelTool.InsertDictionaries<MaxTimeSpan, RecordLog>("MaxTimeSpan", maxTimeSpans, dal, ctx, SIGlobal.Logger);
            }
        }

        /// <summary>
        /// Returns the current cached list, or null before the first load. A reload swaps in a new
        /// list, so a reference held from an earlier read does not change.
        /// </summary>
        [NotMapped]
        public static List<MaxTimeSpan> MaxTimeSpanDb
        {
            get { return maxTimeSpanDb; }
        }

        [NotMapped]
        public static ObservableCollection<Person> PersonDb
        {
            get { return personDb; }
        }

        /// <summary>
        /// Built on first read from a new CollectionViewSource over personDb. PersonView2 to
        /// PersonView5 repeat the same pattern, each with its own field.
        /// </summary>
        public static ICollectionView PersonView1
        {
            get
            {
                if (personView1 == null)
                {
                    personView1 = new CollectionViewSource { Source = personDb }.View;
                }

                return personView1;
            }
        }

        public static ICollectionView PersonView2
        {
            get
            {
                if (personView2 == null)
                {
                    personView2 = new CollectionViewSource { Source = personDb }.View;
                }

                return personView2;
            }
        }

        public static ICollectionView PersonView3
        {
            get
            {
                if (personView3 == null)
                {
                    personView3 = new CollectionViewSource { Source = personDb }.View;
                }

                return personView3;
            }
        }

        public static ICollectionView PersonView4
        {
            get
            {
                if (personView4 == null)
                {
                    personView4 = new CollectionViewSource { Source = personDb }.View;
                }

                return personView4;
            }
        }

        public static ICollectionView PersonView5
        {
            get
            {
                if (personView5 == null)
                {
                    personView5 = new CollectionViewSource { Source = personDb }.View;
                }

                return personView5;
            }
        }

        [NotMapped]
        public static ObservableCollection<Institution> InstitutionDb
        {
            get { return institutionDb; }
        }

        /// <summary>
        /// Lazily built view over institutionDb. It is created once and then returned on every
        /// later read.
        /// </summary>
        public static ICollectionView InstitutionView1
        {
            get
            {
                if (institutionView1 == null)
                {
                    institutionView1 = new CollectionViewSource { Source = institutionDb }.View;
                }

                return institutionView1;
            }
        }

        public static ICollectionView InstitutionView2
        {
            get
            {
                if (institutionView2 == null)
                {
                    institutionView2 = new CollectionViewSource { Source = institutionDb }.View;
                }

                return institutionView2;
            }
        }

        [NotMapped]
        public static List<ResultDNA> OrderedDNADb
        {
            get { return orderedDNADb; }
        }

        [NotMapped]
        public static List<ResultDNA> ResultDNADb
        {
            get { return resultDNADb; }
        }

        [NotMapped]
        public static List<Form> FormDb
        {
            get { return formDb; }
        }

        [NotMapped]
        public static ObservableCollection<Note> NoteDb
        {
            get { return noteDb; }
        }



        // IViewResourceMS
        [NotMapped]
        public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
        {
            // Both graphic styles get the very same column list instance. ProduceStyle1 runs again
            // on every read, so each read loads the XAML dictionaries afresh.
            get
            {
                var dictionaryStyle1 = ProduceStyle1();

                return new Dictionary<GraphicStyle, List<ColumnResource>>
                {
                    {GraphicStyle.FirstIteration, dictionaryStyle1},
                    {GraphicStyle.SecondIteration, dictionaryStyle1}
                };
            }
        }

        private static List<ColumnResource> ProduceStyle1()
        {
            // Both dictionaries are loaded from component resource paths inside the VELRATOR
            // assembly. res6 supplies all ten column templates, and res7 is only loaded.
            var res6 = new ResourceDictionary { Source = new Uri("/VELRATOR;component/ModelModuleProject/SpeciesIdentification/ViewResources/ExpertiseDataGridDictionary.xaml", UriKind.RelativeOrAbsolute) };
            var res7 = new ResourceDictionary { Source = new Uri("/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml", UriKind.RelativeOrAbsolute) };

            // Ten columns in display order: number, order date, issued date, time span, customer,
            // customer institution, executor, authorization, form and note. Each column pairs a
            // filter header template with a cell template from res6, looked up by key.
            var colRes = new List<ColumnResource>
            {
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["NrFFilter"],
                    CellTemplate = (DataTemplate)res6["NrFCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["OrderDateFFilter"],
                    CellTemplate = (DataTemplate)res6["OrderDateFCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["IssuedDateFFilter"],
                    CellTemplate = (DataTemplate)res6["IssuedDateFCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["MaxTimeSpanFFilter"],
                    CellTemplate = (DataTemplate)res6["MaxTimeSpanFCell"]
                },
                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["CustomerFFilter"],
                    CellTemplate = (DataTemplate)res6["CustomerFCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["CustomerIFFilter"],
                    CellTemplate = (DataTemplate)res6["CustomerIFCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["ExecutorFFilter"],
                    CellTemplate = (DataTemplate)res6["ExecutorFCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["AuthorizationFFilter"],
                    CellTemplate = (DataTemplate)res6["AuthorizationFCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["FormFFilter"],
                    CellTemplate = (DataTemplate)res6["FormFCell"]
                },

                new ColumnResource
                {
                    HeaderTemplate = (DataTemplate)res6["NoteFFilter"],
                    CellTemplate = (DataTemplate)res6["NoteFCell"]
                }
            };

            return colRes;
        }




        // IViewResourceMS
        [NotMapped]
        public List<MenuItem> MasterMenuResources
        {
            // The master view gets no context-menu items. A new empty list is returned on every
            // read.
            get
            {
                var result = new List<MenuItem>();
                return result;
            }
        }

        [NotMapped]
        public List<MenuItem> SlaveMenuResources
        {
            // Loads the menu dictionary anew on each read and returns its Slave_Edit and
            // Slave_DeleteGroup items, in that order, as MenuItem objects from that newly loaded
            // dictionary.
            get
            {
                var res36 = new ResourceDictionary { Source = new Uri("/VELRATOR;component/ModelModuleProject/SpeciesIdentification/ViewResources/Menu/Expertise.xaml", UriKind.RelativeOrAbsolute) };

                var mis = new List<MenuItem>();
                mis.AddRange(new List<MenuItem>
                {
                    (MenuItem) res36["Slave_Edit"],
                    (MenuItem) res36["Slave_DeleteGroup"]
                });


                return mis;
            }
        }


        /// <summary>
        /// Returns every Expertise row with all navigations included. The context is disposed right
        /// after ToListAsync, so the related objects must already be loaded by QueryAll's includes.
        /// </summary>
        public async Task<List<Expertise>> QueryForMaster()
        {
            List<Expertise> results;
            using (var ctx = new SICtx())
            {
                results = await QueryAll(ctx).ToListAsync();
            }

            return results;
        }

        /// <summary>
        /// Returns one page of rows. OrderBy comes before Skip because LINQ to Entities needs an
        /// ordered query to page. For example, start 20 and count 10 return the 21st to 30th rows
        /// by ascending SampleId.
        /// </summary>
        public async Task<List<Expertise>> QueryForMaster(int start, int count)
        {
            List<Expertise> selectedList;
            using (var ctx = new SICtx())
            {
                selectedList = await QueryAll(ctx)
                    .OrderBy(c => c.SampleId)
                    .Skip(start)
                    .Take(count)
                    .ToListAsync();
            }

            return selectedList;
        }

        /// <summary>
        /// Counts rows through CommonFunctions.QFMCRev3, passing FilterQuery as the query factory.
        /// The count is awaited inside the using block, so the context is still open while the
        /// query runs.
        /// </summary>
        public async Task<int> QueryForMasterCount()
        {
            using (var ctx = new SICtx())
            {
                return await CommonFunctions.QFMCRev3<Expertise>(FilterQuery, ctx);
            }
        }



        /// <summary>
        /// Adds no condition of its own: the query it returns is exactly QueryAll(ctx).
        /// </summary>
        private IQueryable<Expertise> FilterQuery(DbContext ctx)
        {
            var resQuery = QueryAll(ctx);

            return resQuery;
        }


        /// <summary>
        /// Delegates paging to CommonFunctions.FQFMRev2. It passes the query factory, the in-memory
        /// post-filter FilterList and the SampleId sort key, and awaits the result before the
        /// context is disposed.
        /// </summary>
        public async Task<List<Expertise>> FilterQueryForMaster(int start, int pageSize)
        {
            using (var ctx = new SICtx())
            {
                var selectedList = await CommonFunctions.FQFMRev2<Expertise>(start, pageSize, FilterQuery, FilterList, OrderByArg(), ctx);

                return selectedList;
            }
        }


        /// <summary>
        /// Post-filter on already loaded results. It returns the list unchanged.
        /// </summary>
        private static List<Expertise> FilterList(List<Expertise> results)
        {
            return results;
        }

        /// <summary>
        /// Sort key for filtered paging: ascending SampleId, the same order that QueryForMaster
        /// uses.
        /// </summary>
        private static Expression<Func<Expertise, int>> OrderByArg()
        {
            return (c => c.SampleId);
        }



        /// <summary>
        /// Eager-loads all ten navigations in a single query. Callers materialize the results and
        /// then dispose the context, and lazy loading a virtual navigation after disposal would
        /// fail.
        /// </summary>
        public IQueryable<Expertise> QueryAll(DbContext ctx)
        {
            var resQuery = ctx.Set<Expertise>()
                .Include(o => o.MaxTimeSpan)
                .Include(o => o.Customer)
                .Include(o => o.Institution)
                .Include(o => o.OrderedDNA)
                .Include(o => o.ResultDNA)
                .Include(o => o.Executor)
                .Include(o => o.Authorized)
                .Include(o => o.Form)
                .Include(o => o.Note)
                .Include(o => o.Sample);

            return resQuery;
        }





        // IFilter
        public bool Filter(object obj)
        {
            // Every instance delegates to the one static filter, so all Expertise objects filter
            // alike. Filters created by RegisterNewFilter are not consulted here.
            return filter.Filter(obj);
        }

        [NotMapped]
        public Action Refresh
        {
            // Reads and writes the Refresh action of the shared static filter, so setting it
            // through any instance changes it for all of them.
            get { return filter.Refresh; }
            set { filter.Refresh = value; }
        }

        public static ExpertiseFilter filter = new ExpertiseFilter();
        public static List<ExpertiseFilter> filters = new List<ExpertiseFilter>();

        /// <summary>
        /// Creates a separate ExpertiseFilter, keeps it in the static filters list and returns it.
        /// The shared filter used by Filter and Refresh is left untouched.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            var newFilter = new ExpertiseFilter();

            filters.Add(newFilter);

            return newFilter;
        }



        // ITypeDbId
        [NotMapped]
        public int DbId
        {
            // DbId is an alias of the primary key SampleId in both directions.
            get { return SampleId; }
            set { SampleId = value; }
        }


        public DateTime? OrderDate { get; set; }

        public DateTime? IssuedDate { get; set; }

        /// <summary>
        /// Each relation is a nullable int key plus a virtual navigation, linked by ForeignKey. A
        /// null key means no referenced row. ResetDictNavi copies navigation keys into these ids
        /// before writes.
        /// </summary>
        public int? MaxTimeSpanId { get; set; }
        [ForeignKey("MaxTimeSpanId")]
        public virtual MaxTimeSpan MaxTimeSpan { get; set; }

        public int? CustomerId { get; set; }
        [ForeignKey("CustomerId")]
        public virtual Person Customer { get; set; }

        public int? InstitutionId { get; set; }
        [ForeignKey("InstitutionId")]
        public virtual Institution Institution { get; set; }

        public int? OrderedDNAId { get; set; }
        [ForeignKey("OrderedDNAId")]
        public virtual OrderedDNA OrderedDNA { get; set; }

        public int? ResultDNAId { get; set; }
        [ForeignKey("ResultDNAId")]
        public virtual ResultDNA ResultDNA { get; set; }

        public int? ExecutorId { get; set; }
        [ForeignKey("ExecutorId")]
        public virtual Person Executor { get; set; }

        public int? AuthorizedId { get; set; }
        [ForeignKey("AuthorizedId")]
        public virtual Person Authorized { get; set; }

        public int? FormId { get; set; }
        [ForeignKey("FormId")]
        public virtual Form Form { get; set; }

        public int? NoteId { get; set; }
        [ForeignKey("NoteId")]
        public virtual Note Note { get; set; }

        // one to one
        [Key]
        [ForeignKeyAttribute("Sample")]
        public int SampleId { get; set; }

        /// <summary>
        /// Its key SampleId is at the same time the foreign key to Sample, which makes this a
        /// one-to-one relation. An Expertise row therefore cannot exist without a Sample row of the
        /// same id.
        /// </summary>
        public virtual Sample Sample { get; set; }




        // ITypeParent
        [NotMapped]
        public List<Sample> PotentialParents
        {
            // Opens a new context on every read and materializes all Sample rows. Select(a => a)
            // keeps each row as it is.
            get {
                using (var ctx = new SICtx())
                {
                    var result = ctx.Set<Sample>()
                        .Select(a => a)
                        .ToList();

                    return result;
                }
            }
        }

        [NotMapped]
        public Sample Parent
        {
            // Parent is simply another name for the Sample navigation.
            get { return Sample; }
            set { Sample = value; }
        }

        [NotMapped]
        public int? ParentDbId
        {
            // Reads the key through the navigation, so Sample must be loaded or a
            // NullReferenceException results. The setter writes the scalar key instead.
            get { return Sample.SampleId; }
            // A null value throws an InvalidOperationException here. The key is written on
            // this.SampleId, not on the Sample object.
            set { SampleId = value.Value; }
        }

        [NotMapped]
        public string ParentLabel
        {
            // Fixed caption shown in front of the parent sample.
            get { return "Próbka ekspertyzy: "; }
        }


        // IDialogBuilder
        [NotMapped]
        public List<DialogInfo> DialogInfo
        {
            // Any exception thrown while building the controls is shown in a message box and
            // swallowed, and the caller then gets null instead of a list.
            get
            {
                try
                {
                    return BuildDialogInfo();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds the flat list of edit controls in display order: two date pickers, three relation
        /// pickers, eight checkboxes for the ordered species, then result DNA, executor,
        /// authorized, form and note. The relation pickers read the static caches, so GetAll or
        /// GetAllAsync should have run first.
        /// </summary>
        private List<DialogInfo> BuildDialogInfo()
        {
            var result = new List<DialogInfo>();

            result.Add(DatePickerDialogInfo<Expertise>(Label, "OrderDate", this));
            result.Add(DatePickerDialogInfo<Expertise>(Label, "IssuedDate", this));
            result.Add(RelationDialogInfo<Expertise, MaxTimeSpan>(Label, "MaxTimeSpan", this, MaxTimeSpanDb));
            result.Add(RelationDialogInfo<Expertise, Person>(Label, "Customer", this, PersonDb));
            result.Add(RelationDialogInfo<Expertise, Institution>(Label, "Institution", this, InstitutionDb));

            OrderedDNADialog(result);

            result.Add(RelationDialogInfo<Expertise, ResultDNA>(Label, "ResultDNA", this, ResultDNADb));
            result.Add(RelationDialogInfo<Expertise, Person>(Label, "Executor", this, PersonDb));
            result.Add(RelationDialogInfo<Expertise, Person>(Label, "Authorized", this, PersonDb));
            result.Add(RelationDialogInfo<Expertise, Form>(Label, "Form", this, FormDb));
            result.Add(RelationDialogInfo<Expertise, Note>(Label, "Note", this, NoteDb));

            return result;
        }

        private void OrderedDNADialog(List<DialogInfo> result)
        {
            // One checkbox per species, all bound to the OrderedDNA instance of this record. Their
            // captions come from ResultDNA.Label under the same species property names.
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Cattle", OrderedDNA));
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Pig", OrderedDNA));
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Sheep", OrderedDNA));
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Hen", OrderedDNA));
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Horse", OrderedDNA));
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Turkey", OrderedDNA));
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Dog", OrderedDNA));
            result.Add(CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Cat", OrderedDNA));
        }


        /// <summary>
        /// Explicit implementation for IDialogBuilder2, with the same error handling as DialogInfo:
        /// show the exception and return null.
        /// </summary>
        [NotMapped]
        List<ControlListInfo> IDialogBuilder2.DialogInfo
        {
            get
            {
                try
                {
                    return BuildDialogInfo2();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns four groups of controls. The first, vertical, holds dates, time span, customer
        /// and institution. The second, horizontal, holds the ordered species checkboxes. The
        /// third, horizontal, holds the result species checkboxes. The fourth, vertical, holds
        /// executor, authorized, form and note. Only the two species groups get a caption, taken
        /// from Label.
        /// </summary>
        private List<ControlListInfo> BuildDialogInfo2()
        {
            return new List<ControlListInfo>
            {
                new ControlListInfo
                {
                    ControlList = new List<ControlInfo>()
                    {
                        ControlInfoHelper.DatePickerDialogInfo<Expertise>(Label, "OrderDate", this),
                        ControlInfoHelper.DatePickerDialogInfo<Expertise>(Label, "IssuedDate", this),

                        ControlInfoHelper.RelationDialogInfo<Expertise, MaxTimeSpan>(Label, "MaxTimeSpan", this, MaxTimeSpanDb),
                        ControlInfoHelper.RelationDialogInfo<Expertise, Person>(Label, "Customer", this, PersonDb),
                        ControlInfoHelper.RelationDialogInfo<Expertise, Institution>(Label, "Institution", this, InstitutionDb)
                    },
                    Orientation = Orientation.Vertical
                },

                new ControlListInfo
                {
                    Label1 = Label["OrderedDNA"],
                    ControlList = new List<ControlInfo>()
                    {
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Cattle", OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Pig", OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Sheep", OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Hen", OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Horse", OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Turkey", OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Dog", OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(ResultDNA.Label, "Cat", OrderedDNA)
                    },
                    Orientation = Orientation.Horizontal
                },

                new ControlListInfo
                {
                    Label1 = Label["ResultDNA"],
                    ControlList = new List<ControlInfo>
                    {
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Cattle", ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Pig", ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Sheep", ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Hen", ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Horse", ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Turkey", ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Dog", ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Cat", ResultDNA)
                    },
                    Orientation = Orientation.Horizontal
                },

                new ControlListInfo
                {
                    ControlList = new List<ControlInfo>()
                    {
                        ControlInfoHelper.RelationDialogInfo<Expertise, Person>(Label, "Executor", this, PersonDb),
                        ControlInfoHelper.RelationDialogInfo<Expertise, Person>(Label, "Authorized", this, PersonDb),
                        ControlInfoHelper.RelationDialogInfo<Expertise, Form>(Label, "Form", this, FormDb),
                        ControlInfoHelper.RelationDialogInfo<Expertise, Note>(Label, "Note", this, NoteDb)
                    },
                    Orientation = Orientation.Vertical
                }
            };
        }


        // Commands
        [NotMapped]
        public List<CommandInput> Commands
        {
            // Every instance returns the same static list, built once in the static constructor.
            get { return Commands2; }
        }

        /// <summary>
        /// Holds four entries in a fixed order: index 0 is refreshInfo, 1 is Save, 2 is Update and
        /// 3 is Delete. UpdateAsync and DeleteAsync pass indices 2 and 3 to RefreshUIAfterCmdAsync,
        /// so reordering this list changes which entry they refresh.
        /// </summary>
        [NotMapped]
        public static List<CommandInput> Commands2 = new List<CommandInput>();
        [NotMapped]
        public static AwaitableDelegateCommand<Expertise> InsertCommand;
        [NotMapped]
        public static AsyncDelegateCommand UpdateCommand;
        [NotMapped]
        public static AsyncDelegateCommand DeleteCommand;

        /// <summary>
        /// Runs once before the type is first used. It wires the commands to the static handlers
        /// below, then appends the command entries in the order the refresh indices rely on. Each
        /// new entry starts with an empty RefreshObj list.
        /// </summary>
        static Expertise()
        {
            InsertCommand = new AwaitableDelegateCommand<Expertise>(InsertAsync, CanInsert);
            UpdateCommand = new AsyncDelegateCommand(UpdateAsync, CanUpdate);
            DeleteCommand = new AsyncDelegateCommand(DeleteAsync, CanDelete);

            var info1 = refreshInfo;
            var info2 = new CommandInput
            {
                Label = CommandsEnum.Save,
                Command = InsertCommand,
                RefreshObj = new List<GraphicsModuleProject.IRefreshUI>()
            };
            var info3 = new CommandInput
            {
                Label = CommandsEnum.Update,
                Command = UpdateCommand,
                RefreshObj = new List<GraphicsModuleProject.IRefreshUI>()
            };
            var info4 = new CommandInput
            {
                Label = CommandsEnum.Delete,
                Command = DeleteCommand,
                RefreshObj = new List<GraphicsModuleProject.IRefreshUI>()
            };

            Commands2.Add(info1);
            Commands2.Add(info2);
            Commands2.Add(info3);
            Commands2.Add(info4);
        }

        /// <summary>
        /// Clears the result of every species that was not ordered. For example, if OrderedDNA.Pig
        /// is false, ResultDNA.Pig becomes null whatever it held before, while ordered species keep
        /// their result. When OrderedDNA is set, ResultDNA must also be set, or a
        /// NullReferenceException follows.
        /// </summary>
        public static void DNAOrderedResultRelationship(Expertise obj)
        {
            if (obj.OrderedDNA != null)
            {
                if (!obj.OrderedDNA.Cattle) { obj.ResultDNA.Cattle = null; }
                if (!obj.OrderedDNA.Pig) { obj.ResultDNA.Pig = null; }
                if (!obj.OrderedDNA.Sheep) { obj.ResultDNA.Sheep = null; }
                if (!obj.OrderedDNA.Hen) { obj.ResultDNA.Hen = null; }
                if (!obj.OrderedDNA.Horse) { obj.ResultDNA.Horse = null; }
                if (!obj.OrderedDNA.Turkey) { obj.ResultDNA.Turkey = null; }
                if (!obj.OrderedDNA.Dog) { obj.ResultDNA.Dog = null; }
                if (!obj.OrderedDNA.Cat) { obj.ResultDNA.Cat = null; }
            }
        }

        /// <summary>
        /// For each loaded navigation, copies the referenced row's key into the matching id and
        /// then clears the navigation. Saving therefore writes only foreign key values and does not
        /// also process the related objects. A navigation that is already null leaves its id
        /// untouched. Sample is cleared without any copy because SampleId is already the key.
        /// </summary>
        public static void ResetDictNavi(Expertise obj)
        {
            if (obj.MaxTimeSpan != null)
            {
                obj.MaxTimeSpanId = obj.MaxTimeSpan.Id;
                obj.MaxTimeSpan = null;
            }

            if (obj.Customer != null)
            {
                obj.CustomerId = obj.Customer.PersonId;
                obj.Customer = null;
            }

            if (obj.Institution != null)
            {
                obj.InstitutionId = obj.Institution.Id;
                obj.Institution = null;
            }

            if (obj.Executor != null)
            {
                obj.ExecutorId = obj.Executor.PersonId;
                obj.Executor = null;
            }

            if (obj.Authorized != null)
            {
                obj.AuthorizedId = obj.Authorized.PersonId;
                obj.Authorized = null;
            }

            if (obj.Form != null)
            {
                obj.FormId = obj.Form.Id;
                obj.Form = null;
            }

            if (obj.Note != null)
            {
                obj.NoteId = obj.Note.Id;
                obj.Note = null;
            }

            if (obj.Sample != null)
            {
                obj.Sample = null;
            }

            if (obj.OrderedDNA != null)
            {
                obj.OrderedDNAId = obj.OrderedDNA.Id;
                obj.OrderedDNA = null;
            }

            if (obj.ResultDNA != null)
            {
                obj.ResultDNAId = obj.ResultDNA.Id;
                obj.ResultDNA = null;
            }
        }

        /// <summary>
        /// Insert is always allowed. The same holds for CanUpdate and CanDelete below.
        /// </summary>
        private static bool CanInsert(Expertise obj)
        {
            return true;
        }

        /// <summary>
        /// The nested DNA rows are inserted first, while their navigations are still attached, so
        /// that ResetDictNavi can then copy their keys into OrderedDNAId and ResultDNAId. The
        /// object passed in is changed along the way: its navigations are null afterwards. Any
        /// exception is shown and swallowed, so the Task completes normally even if part of the
        /// work has already been saved.
        /// </summary>
        public static async Task InsertAsync(Expertise obj)
        {
            try
            {
                DNAOrderedResultRelationship(obj);

                // first set nested FK
                await OrderedDNA.InsertAsync(obj.OrderedDNA);
                await ResultDNA.InsertAsync(obj.ResultDNA);

                // Set this FK to NULL.  EF does not support several FKs with nav.
                ResetDictNavi(obj);

                var dal = new DbService();
                using (var ctx = new SICtx())
                {
                    // second make insert
                    await dal.InsertAsync(obj, ctx);
                    // log to local DB, any DB connect to - ctx
                    await Loging.LogDbAsync<Expertise, RecordLog>(dal, ctx, obj, "I");
                }

                // log to ROW DB
                Loging.Log(SIGlobal.Logger, "Expertise I", obj);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// The parameter is ignored and update is always enabled.
        /// </summary>
        private static bool CanUpdate(object obj)
        {
            return true;
        }

        /// <summary>
        /// Follows the insert sequence but uses update calls. It then refreshes the UI entry at
        /// index 2, the Update command, in Commands2. A parameter that is not an Expertise causes
        /// an InvalidCastException, which is shown and swallowed.
        /// </summary>
        public static async Task UpdateAsync(object param)
        {
            try
            {
                var fObj = (Expertise) param;

                DNAOrderedResultRelationship(fObj);

                // first set nested FK
                await OrderedDNA.UpdateAsync(fObj.OrderedDNA);
                await ResultDNA.UpdateAsync(fObj.ResultDNA);

                // Set this FK to NULL.  EF does not support several FKs with nav.
                ResetDictNavi(fObj);

                var dal = new DbService();
                using (var ctx = new SICtx())
                {
                    // second make update
                    await dal.UpdateAsync(fObj, ctx);
                    // log to local DB, any DB connect to - ctx
                    await Loging.LogDbAsync<Expertise, RecordLog>(dal, ctx, fObj, "U");
                }

                // log to ROW DB
                Loging.Log(SIGlobal.Logger, "Expertise U", fObj);


                await RefreshUIAfterCmdAsync(Commands2, 2);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }


        /// <summary>
        /// The parameter is ignored and delete is always enabled.
        /// </summary>
        private static bool CanDelete(object param)
        {
            return true;
        }

        /// <summary>
        /// Casts the parameter, performs the delete with a new DbService, and then refreshes the UI
        /// entry at index 3, the Delete command. Errors are shown in a message box rather than
        /// thrown.
        /// </summary>
        public static async Task DeleteAsync(object param)
        {
            try
            {
                var obj = (Expertise) param;

                var dal = new DbService();
                await DeleteAsync(obj, dal);

                await RefreshUIAfterCmdAsync(Commands2, 3);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }


        /// <summary>
        /// Looks the row up again by SampleId in a new context, so the object the caller passed in
        /// is only used for its key and its DNA navigations. When no row is found, nothing is
        /// deleted, but the logger still receives the null result. The nested DNA rows are deleted
        /// afterwards, once no Expertise row points at them any more.
        /// </summary>
        private static async Task DeleteAsync(Expertise obj, IDbService dal)
        {
            using (var ctx = new SICtx())
            {
                var objInDb = ctx.Expertise.FirstOrDefault(o => o.SampleId == obj.SampleId);

                if (objInDb != null)
                {
                    ResetDictNavi(objInDb);
                    await dal.DeleteAsync(objInDb, ctx);
                    await Loging.LogDbAsync<Expertise, RecordLog>(dal, ctx, objInDb, "D");
                }

                Loging.Log(SIGlobal.Logger, "Expertise D", objInDb);

                // dodatkowe obiekty
                await OrderedDNA.DeleteAsync(obj.OrderedDNA);
                await ResultDNA.DeleteAsync(obj.ResultDNA);
            }
        }


        // ILogText
        public string LogText
        {
            // Builds the multi-line log text for this record. If that fails, the exception is
            // shown and null is returned.
            get
            {
                try
                {
                    return ExpertiseToText();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    return null;
                }
            }
        }

        private string ExpertiseToOneLine(bool withId = true, bool relWithId = true)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("Ekspertyza=");

            if (withId) AppendInt(Label, "Id", sb, SampleId);

            AppendRelation<Sample>(Label, "Sample", sb, Sample.SampleId, Sample, relWithId);

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Writes the key, then CustomerId and the two dates, then each relation with its id and
        /// loaded object, then the Sample relation only when Sample is loaded. Surrounding
        /// whitespace is trimmed from the result.
        /// </summary>
        private string ExpertiseToText(bool withId = true, bool relWithId = true)
        {
            var sb = new StringBuilder();

            sb.AppendFormat("Ekspertyza=");

            if (withId) AppendInt(Label, "SampleId", sb, SampleId);

            AppendNullable(Label, "CustomerId", sb, CustomerId);
            AppendNullable(Label, "OrderDate", sb, OrderDate);
            AppendNullable(Label, "IssuedDate", sb, IssuedDate);
            AppendRelation(Label, "MaxTimeSpan", sb, MaxTimeSpanId, MaxTimeSpan, relWithId);
            AppendRelation(Label, "Customer", sb, CustomerId, Customer, relWithId);
            AppendRelation(Label, "Institution", sb, InstitutionId, Institution, relWithId);
            AppendRelation(Label, "OrderedDNA", sb, OrderedDNAId, OrderedDNA, relWithId);
            AppendRelation(Label, "ResultDNA", sb, ResultDNAId, ResultDNA, relWithId);
            AppendRelation(Label, "Executor", sb, ExecutorId, Executor, relWithId);
            AppendRelation(Label, "Authorized", sb, AuthorizedId, Authorized, relWithId);
            AppendRelation(Label, "Form", sb, FormId, Form, relWithId);
            AppendRelation(Label, "Note", sb, NoteId, Note, relWithId);

            if (Sample != null)
            {
                AppendRelation<Sample>(Label, "Sample", sb, Sample.SampleId, Sample, relWithId);
            }

            return sb.ToString().Trim();
        }

        
        /// <summary>
        /// Attaches the record to its parent by setting the Sample navigation. SampleId is not
        /// changed here.
        /// </summary>
        public void SetParent(Sample parent)
        {
            Sample = parent;
        }


        public override string ToString()
        {
            try
            {
                // Concatenates the key's text with itself, so SampleId 12 gives "1212". Equals and
                // GetHashCode both depend on this string.
                return SampleId.ToString() + SampleId;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            // Two objects are equal when their ToString results match, even across types. For
            // example, an Expertise with SampleId 12 equals any object whose ToString is "1212".
            return obj != null && ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            // Hashes the same string that Equals compares, so equal objects produce equal hash
            // codes.
            return ToString().GetHashCode();
        }

    }
}
