/*
 * Holds one species-identification sample as an Entity Framework row and also acts as the WPF view
 * model for that row: dialogs bind straight to an instance, and not-mapped helper flags feed the
 * mapped Type, State and RatingDb columns. The static commands take an instance, clear its
 * navigation objects with ResetDictNavi, write it through DbService on a fresh SICtx, log the
 * change, and then refresh the UI through the shared Commands2 list. Master-grid reads go through
 * FilterQuery1, which builds the SQL-side query. FilterList then narrows the fetched page in
 * memory by the client text and by deadline options that are computed from AcceptanceDate plus the
 * expertise time span. Static state is shared by all instances: normDb is filled by GetAll or
 * GetAllAsync, and the dialogs read it, so it must be loaded before they are built; the label map
 * is built on first use. Ticking or clearing Rating writes or removes the current user's
 * SamplePerson rows and rebuilds RatingText.
 */
using VELRATOR.GraphicsModuleProject;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Collections.Specialized;
using Prism.Commands;
using Prism.Events;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Windows.Markup;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ToolModuleProject;
using System.Text;
using System.Text.RegularExpressions;
using VELRATOR.GraphicsModuleProject.Wpf;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Data;
using VELRATOR.ServicesModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Controls;
using Unity;
using ConfirmationPopup = VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    /// <summary>
    /// Equality, hashing and ToString all come from SampleId alone. Two instances with the same
    /// SampleId are treated as the same sample, whatever their other fields hold. Every instance
    /// that has not yet been given an id shares SampleId 0, so such instances are also equal to one
    /// another. Members marked [NotMapped] exist only for binding and display; the rest map to
    /// columns, including RatingText, which the filters query in SQL.
    /// </summary>
    public class Sample : CommonModelImp2, INotifyPropertyChanged, ISlave<Expertise>, IInteractions<Sample>,
                            IViewResourceMS, IDbQueryForMaster2<Sample, SISampleFilter2>, IDbQuery<Sample>, ITriggerFactory, ITypeDbId,
                            IDbName, IDialogBuilder, ILogText, ITypeCommands, IDialogBuilder2, IDialogBuilder3,
                            IGroupInteractions<List<Sample>>
    {
        /// <summary>
        /// Starts as null and is written only by the LGM setter. After the first set it holds "", a
        /// value the setter rebuilt as "LGM/n/yy", or an input that already matched that pattern.
        /// </summary>
        private string lgm = null;
        /// <summary>
        /// Backing field for the mapped rating column. Its setter also copies the value into
        /// rating, so when the database loads RatingDb, Rating reads the stored value without
        /// running the Rating setter and its database work.
        /// </summary>
        private bool? ratingDb;
        /// <summary>
        /// Radio-button state for the customer and institution option group in both dialogs. It is
        /// bound two-way and raises PropertyChanged, but nothing in this class copies it into the
        /// Expertise.
        /// </summary>
        private bool? rBtnCustomer;
        private bool? rBtnInstitution;
        /// <summary>
        /// Together with isFodder, this flag is the input from which the IsMeat and IsFodder
        /// setters recompute the mapped Type column.
        /// </summary>
        private bool? isMeat;
        private bool? isFodder;
        /// <summary>
        /// Together with stateNotOk, this flag is the input from which the StateOk and StateNotOk
        /// setters recompute the mapped State column.
        /// </summary>
        private bool? stateOk;
        private bool? stateNotOk;
        /// <summary>
        /// The in-memory rating. The Rating setter compares each incoming value with it, so
        /// assigning the same value again does no database work.
        /// </summary>
        private bool? rating;
        /// <summary>
        /// Holds the text FormRatingText builds from SamplePersons. It is rewritten after each
        /// rating change and is also saved in the RatingText column.
        /// </summary>
        private string ratingText;

        /// <summary>
        /// Inotify property changed related ///
        /// </summary>
        private PropertyChangedEventHandler propertyChangedHandler;

        /// <summary>
        /// Translates property names of the class into widely intellegible form. 
        /// </summary>
        static Dictionary<string, string> label;

        /// <summary>
        /// Built per instance on the first read of IInteractions.Interactions, always in
        /// InteractionMode.Master, and reused after that.
        /// </summary>
        Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Sample>>> interactions;

        /// <summary>
        /// One Norm list shared by every Sample. It stays null until GetAll or GetAllAsync runs, so
        /// NormDb, and the Norm combo boxes built from it, see null before that.
        /// </summary>
        static List<Norm> normDb;

        /// <summary>
        /// The command fields are created once by the static constructor and shared by every
        /// instance. InsertToolbarCommand builds its own empty Sample, while InsertCommand inserts
        /// the Sample passed to it.
        /// </summary>
        [NotMapped]
        public static AwaitableDelegateCommand InsertToolbarCommand;
        [NotMapped]
        public static AwaitableDelegateCommand<Sample> InsertCommand;
        /// <summary>
        /// UpdateCommand and DeleteCommand get an object parameter and cast it to Sample. A
        /// parameter of any other type throws inside the try: for update the error is shown in a
        /// message box, and for delete it is shown as a red popup.
        /// </summary>
        [NotMapped]
        public static AsyncDelegateCommand UpdateCommand;
        [NotMapped]
        public static AsyncDelegateCommand DeleteCommand;
        /// <summary>
        /// Filled by the static constructor in the order refreshInfo, Save, Update, Delete. The
        /// instance Commands property returns this same list, not a copy.
        /// </summary>
        [NotMapped]
        public static List<CommandInput> Commands2;

        /// <summary>
        /// Each new instance starts with an empty SamplePersons collection, so FormRatingText and
        /// HandleRatingTrue can iterate it and add to it without a null check. The attached handler
        /// has an empty body.
        /// </summary>
        public Sample()
        {
            SamplePersons = new ObservableCollection<SamplePerson>();
            SamplePersons.CollectionChanged += SamplePersons_CollectionChanged;
        }

        #region Mapped collumns

        #region primary key
        /// <summary>
        /// Primary key. AutoGenerateNewLGM sets it to the stored maximum plus one before an insert.
        /// DbId, ToString, Equals and GetHashCode all read it.
        /// </summary>
        [Key]
        public int SampleId { get; set; }
        #endregion

        /// <summary>
        /// A bare number works as input as well as the full form. "15" loses nothing in either
        /// removal, parses as 15, and is stored as "LGM/15/yy" with the current year.
        /// </summary>
        public string LGM 
        {
            get
            {
                return lgm;
            }

            // Normalizes the number to "LGM/n/yy", where yy is the current two-digit year.
            // Example: "LGM/15/yy" becomes v1 "15/yy", then v2 "15", and "LGM/15/yy" is stored.
            // Only the current year's suffix is removed; a number of an earlier year, "LGM/n/yy"
            // as stored, is kept as it is. Null, whitespace or the empty template "LGM//yy"
            // store "". When Tool.GetInt32 gives -1 otherwise, the previous value is kept
            // unchanged.
            set
            {
                // The year comes from the clock on every set, so the same input stored in a
                // different year gets a different suffix. x1 is used only to spot the empty
                // template; x2 is the suffix cut before parsing.
                var year = DateTime.Now.ToString("yy");
                var x1 = "//" + year;
                var x2 = "/" + year;

                // The empty-template test uses only the current year's "LGM//yy". An empty
                // template that carries another year's digits goes on to parsing instead.
                if (!string.IsNullOrWhiteSpace(value) && value != "LGM" + x1)
                {
                    var v1 = Tool.RemoveFromString(value, "LGM/");
                    var v2 = Tool.RemoveFromString(v1, x2);
                    var v3 = Tool.GetInt32(v2);
                    // Any other unparsable input leaves lgm holding its previous value. The regex
                    // requires exactly "LGM/", one or more digits, "/", and two digits, anchored
                    // at both ends, so anything with extra characters is ignored.
                    if (v3 != -1)
                        lgm = "LGM/" + v3 + "/" + year;
                    else if (Regex.IsMatch(value, @"^LGM/\d+/\d{2}$"))
                        lgm = value;
                }
                else
                    lgm = "";
            }
        }
        /// <summary>
        /// Free-text customer marking. FilterQuery1 matches it by substring in SQL when the
        /// CustomerId filter is not blank.
        /// </summary>
        public string CustomerId { get; set; }
        /// <summary>
        /// Starting point of the deadline: Deadline and Date11 to Date24 all add
        /// Expertise.MaxTimeSpan.Span to it. When it is null, Deadline shows "" and every deadline
        /// filter keeps the row.
        /// </summary>
        public DateTime? AcceptanceDate { get; set; }
        public DateTime? PreparationDate { get; set; }
        public DateTime? LabTestDate { get; set; }
        /// <summary>
        /// Recomputed by the IsMeat and IsFodder setters, with isFodder passed first. The dialogs
        /// link the value true to IsFodder and false to IsMeat. Setting Type directly does not
        /// update either flag and raises no PropertyChanged.
        /// </summary>
        public bool? Type { get; set; }
        public string ProtocolNr { get; set; }
        /// <summary>
        /// Recomputed from stateOk and stateNotOk by their setters. The dialogs link the value true
        /// to StateOk and false to StateNotOk, and setting State directly changes neither flag.
        /// </summary>
        public bool? State { get; set; }
        /// <summary>
        /// The purpose of RatingDb is to hold value of Rating stored in database
        /// </summary>
        public bool? RatingDb
        {
            get
            {
                return ratingDb;
            }

            // Writes both fields without raising PropertyChanged, so controls bound to Rating are
            // not told about a value that comes from loading or from this setter.
            set
            {
                ratingDb = value;
                rating = ratingDb;
            }
        }

        /// <summary>
        /// Foreign key for Norm. Before every save, ResetDictNavi copies Norm.Id here and then
        /// clears Norm, so the key survives the cleared navigation. When Norm is already null, the
        /// existing NormId is kept.
        /// </summary>
        public int? NormId { get; set; }
        [ForeignKey("NormId")]
        public virtual Norm Norm { get; set; }

        /// <summary>
        /// Foreign key for Sampler. ResetDictNavi fills it from Sampler.PersonId before clearing
        /// Sampler, and keeps the existing value when Sampler is null.
        /// </summary>
        public int? SamplerId { get; set; }        
        [ForeignKey("SamplerId")]
        public virtual Person Sampler { get; set; }

        /// <summary>
        /// Required by both dialog builders, which throw when it is null. The insert, update and
        /// delete commands write it through Expertise's own static methods, and ResetDictNavi sets
        /// it to null before the Sample itself is saved.
        /// </summary>
        public virtual Expertise Expertise { get; set; }

        /// <summary>
        /// One entry per person who confirmed the rating, each with its own date. QueryAll
        /// eager-loads the entries together with their Person, the Person's Title and the
        /// back-reference to Sample.
        /// </summary>
        public virtual ObservableCollection<SamplePerson> SamplePersons { get; set; }

        /// <summary>
        /// Whether Zlecajacy(client) or Instytucja zlecajaca(client's workplace) chosen
        /// </summary>
        [NotMapped]
        public bool? RBtnCustomer
        {
            get
            {
                return rBtnCustomer;
            }

            set
            {
                // The property name is passed as a literal string, so renaming the property means
                // changing this string too. The same holds for every setter here that names
                // itself.
                rBtnCustomer = value;
                OnPropertyChanged(new PropertyChangedEventArgs("RBtnCustomer"));
            }
        }

        /// <summary>
        /// Whether Zlecajacy(client) or Instytucja zlecajaca(client's workplace) chosen
        /// </summary>
        [NotMapped]
        public bool? RBtnInstitution
        {
            get
            {
                return rBtnInstitution;
            }

            set
            {
                rBtnInstitution = value;
                OnPropertyChanged(new PropertyChangedEventArgs("RBtnInstitution"));
            }
        }

        [NotMapped]
        public bool? IsMeat
        {
            get
            {
                return isMeat;
            }

            set
            {
                isMeat = value;
                // The order is fixed: store the field, notify IsMeat, then recompute Type from
                // both fields. Type is recomputed but not notified.
                OnPropertyChanged(new PropertyChangedEventArgs("IsMeat"));

                Type = EvaluateState(isFodder, isMeat);
            }
        }

        [NotMapped]
        public bool? IsFodder
        {
            get
            {
                return isFodder;
            }

            set
            {
                isFodder = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsFodder"));
                // Passes the same argument order as the IsMeat setter, (isFodder, isMeat), so the
                // same pair of flags gives the same Type whichever of the two setters ran last.
                Type = EvaluateState(isFodder, isMeat);
            }
        }
        
        [NotMapped]
        public bool? StateOk
        {
            get
            {
                return stateOk;
            }

            set
            {
                stateOk = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StateOk"));
                // The StateNotOk setter uses the same (stateOk, stateNotOk) order, so either
                // setter gives the same State for the same pair of flags.
                State = EvaluateState(stateOk, stateNotOk);
            }
        }

        [NotMapped]
        public bool? StateNotOk
        {
            get
            {
                return stateNotOk;
            }

            set
            {
                stateNotOk = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StateNotOk"));
                State = EvaluateState(stateOk, stateNotOk);
            }
        }
        
        [NotMapped]
        public bool? Rating
        {
            get
            {
                return rating;
            }

            set
            {
                
                // A null value also passes this guard when it differs from the stored one.
                // RatingDb then becomes null and the change is notified, but neither handler runs,
                // so no SamplePerson row is written or removed.
                if (value != rating)
                {
                    rating = value;
                    
                    // RatingDb is set before the handler runs, so the dal.Update call inside the
                    // handler saves the new rating value along with RatingText.
                    RatingDb = rating;
                    if (rating == true)
                    {
                        HandleRatingTrue();
                    }
                    else if (rating == false)
                    {
                        HandleRatingFalse();
                    }

                    // Raised only after the handler has finished, and raised even when the handler
                    // caught an error and showed it. Listeners therefore see the new value whether
                    // or not the database write succeeded.
                    NotifyPropertyChanged("Rating");
                }    
                
            }
        }

        /// <summary>
        /// Removes the current user's SamplePerson rows for this sample, finding the user as the
        /// Person whose DORTETIXName equals Permissions.Instance.UserName. Each removal is saved at
        /// once. RatingText is then rebuilt from what is left and the Sample row is updated. On
        /// error a message is shown and the in-memory Rating stays false.
        /// </summary>
        private void HandleRatingFalse()
        {

            try
            {
                // A new DbService and a new SICtx are created for each rating change, and the
                // context is disposed when the using block ends.
                IDbService dal = new DbService();
                using (var ctx = new SICtx())
                {
                    // Sends every SQL statement that this context issues to the debug output.
                    ctx.Database.Log = s => System.Diagnostics.Debug.WriteLine(s);

                    // The current user is the first Person whose DORTETIXName equals
                    // Permissions.Instance.UserName.
                    var person = Person.QueryAll2(ctx).FirstOrDefault(o => o.DORTETIXName == Permissions.Instance.UserName);
                    int idx = -1;
                    // For each entry of this person, the matching row is read back by SampleId and
                    // PersonId, removed, and committed at once by its own SaveChanges. If the
                    // person appears twice, both rows are removed from the database, but idx keeps
                    // only the last match.
                    foreach (var item in SamplePersons)
                    {
                        if (item.PersonId == person.PersonId)
                        {
                            var samplePerson = ctx.SamplePerson.FirstOrDefault(p =>
                                                                               p.SampleId == item.SampleId &&
                                                                               p.PersonId == person.PersonId);

                            ctx.SamplePerson.Remove(samplePerson);
                            ctx.SaveChanges();

                            idx = SamplePersons.IndexOf(item);
                        }    
                        
                    }
                    // The in-memory entry is removed after the loop, because removing an item from
                    // SamplePersons inside the foreach would throw InvalidOperationException.
                    if(idx != -1)
                        SamplePersons.RemoveAt(idx);

                    RatingText = FormRatingText();

                    // Clears Norm, Sampler and Expertise on this live instance. After this call
                    // Zleceniodawca and Deadline return "" until the sample is read again through
                    // QueryAll.
                    ResetDictNavi(this);
                    dal.Update(this, ctx);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Records the current user, with the current time, as confirming this sample. When no
        /// Person has a DORTETIXName equal to the user name, nothing is written and Rating stays
        /// true only in memory.
        /// </summary>
        private void HandleRatingTrue()
        {
            try
            {
                IDbService dal = new DbService();
                using (var ctx = new SICtx())
                {
                    ctx.Database.Log = s => System.Diagnostics.Debug.WriteLine(s);

                    // Uses the same lookup as HandleRatingFalse. The new SamplePerson is filled
                    // and added only when a match is found.
                    var person = Person.QueryAll2(ctx).FirstOrDefault(o => o.DORTETIXName == Permissions.Instance.UserName);
                    var samplePerson = new SamplePerson();
                    if (person != null)
                    {
                        // The confirmation time is the local DateTime.Now at the moment of
                        // ticking, and SamplePerson.ToText can show it in RatingText.
                        samplePerson.Date = DateTime.Now;
                        samplePerson.PersonId = person.PersonId;
                        samplePerson.SampleId = SampleId;

                        ctx.SamplePerson.Add(samplePerson);

                        // The new entry joins the already loaded entries so FormRatingText
                        // includes it. The collection is emptied for the update only, so the
                        // loaded entries are not attached to ctx; the entries the update did not
                        // put back are then added again, so unticking finds them.
                        SamplePersons.Add(samplePerson);

                        // The new entry is already in SamplePersons at this point, so the rebuilt
                        // text ends with this user's confirmation.
                        RatingText = FormRatingText();

                        var entries = SamplePersons.ToList();
                        SamplePersons.Clear();

                        ResetDictNavi(this);
                        dal.Update(this, ctx);
                        entries.Except(SamplePersons).ToList().ForEach(SamplePersons.Add);

                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// This property has no [NotMapped] attribute, and FilterQuery1 queries it in SQL, so the
        /// text is stored with the row. Every set raises PropertyChanged for bound read-only
        /// fields.
        /// </summary>
        public string RatingText
        {
            get
            {
                return ratingText;
            }

            set
            {
                ratingText = value;
                NotifyPropertyChanged("RatingText");
            }
        }

        /// <summary>
        /// Appends each entry's ToText in collection order with no separator, so any spacing or
        /// line breaks must come from SamplePerson.ToText. An empty collection gives "".
        /// </summary>
        private string FormRatingText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in SamplePersons)
            {
                sb.Append(item.ToText());
            }
            return sb.ToString();
        }
        #region Collection change handling
        /// <summary>
        /// Subscribed in the constructor; the handler body does nothing.
        /// </summary>
        private void SamplePersons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Duration of sample expertise
        /// </summary>
        [NotMapped]
        public string Deadline
        {
            get
            {
                // Needs AcceptanceDate, Expertise and its MaxTimeSpan to be present; otherwise the
                // result is "". Deadline is computed on every read and raises no change event, so
                // a grid shows a new value only when it reads the property again.
                if (AcceptanceDate != null && this.Expertise != null && this.Expertise.MaxTimeSpan != null &&
                    this.Expertise.MaxTimeSpan.Span != null)
                {
                    var x = DateTime.Now - AcceptanceDate.Value;
                    // Only whole elapsed days count. With a span of 30 days and acceptance 12 days
                    // and 5 hours ago, x.Days is 12 and y is 18, giving "18 dni do terminu". At 35
                    // days after acceptance, y is -5.
                    var y = this.Expertise.MaxTimeSpan.Span.Days - x.Days;
                    return y + " dni do terminu";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Inotify property changed related ///
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // A lock-free subscribe. The handler is combined with a snapshot of the field, and the
            // result is swapped in only if the field still holds that snapshot. Otherwise the loop
            // retries with the current value, so a handler added at the same time from another
            // thread is not lost.
            add
            {
                var prevHandler = this.propertyChangedHandler;
                var newHandler = (PropertyChangedEventHandler)Delegate.Combine(prevHandler, value);
                var curHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, newHandler, prevHandler);
                while (curHandler != prevHandler)
                {
                    prevHandler = curHandler;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(prevHandler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, newHandler, prevHandler);
                }
            }
            // The same compare-and-swap loop with Delegate.Remove. Removing a handler that was
            // never added leaves the list as it was.
            remove
            {
                var prevHandler = this.propertyChangedHandler;
                var newHandler = (PropertyChangedEventHandler)Delegate.Remove(prevHandler, value);
                var curHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, newHandler, prevHandler);
                while (curHandler != prevHandler)
                {
                    prevHandler = curHandler;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(prevHandler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, newHandler, prevHandler);
                }
            }
        }
        /// <summary>
        /// Public, so code outside the class can raise change events for this instance with its own
        /// event arguments. The setters in this class call it with literal property names.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.propertyChangedHandler != null)
            {
                this.propertyChangedHandler(this, e);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is given. Every call in
        /// this class passes the name explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.propertyChangedHandler != null)
            {
                this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Loading Norm Db
        /// <summary>
        /// Use this to define additional values to add to the Norm database table
        /// </summary>
        static List<string> norms = new List<string>()
        {
            "NormPL01",
            "NormPL02",
        };


        /// <summary>
        /// Commands2 to use in factory method for i.e Sample command toolbar
        /// </summary>
        static Sample()
        {
            #region Delegate commands
            // Every can-execute predicate returns true, so these commands are never disabled by
            // their own state.
            InsertToolbarCommand = new AwaitableDelegateCommand(InsertToolbarAsync, CanInsertToolbar);
            InsertCommand = new AwaitableDelegateCommand<Sample>(InsertAsync, CanInsert);
            UpdateCommand = new AsyncDelegateCommand(UpdateAsync, CanUpdate);
            DeleteCommand = new AsyncDelegateCommand(DeleteAsync, CanDelete);
            #endregion

            #region Intelligent Db command list
            // Created empty here and filled only at the end of the static constructor, after the
            // CommonModelImp class constructor has run.
            Commands2 = new List<CommandInput>();
            #endregion

            /// Runs the static constructor of CommonModelImp first
            RuntimeHelpers.RunClassConstructor(typeof(CommonModelImp).TypeHandle);

            /// Add Command on Save == InsertCommand command list
            CommandInput save = new CommandInput()
            {
                Label = CommandsEnum.Save,
                Command = InsertCommand,
                RefreshObj = new List<IRefreshUI>()
            };
            /// Add Command on Update == UpdateCommand command list
            CommandInput update = new CommandInput()
            {
                Label = CommandsEnum.Update,
                Command = UpdateCommand,
                RefreshObj = new List<IRefreshUI>()
            };
            /// Add Command on Delete == DeleteCommand command list
            CommandInput delete = new CommandInput()
            {
                Label = CommandsEnum.Delete,
                Command = DeleteCommand,
                RefreshObj = new List<IRefreshUI>()
            };

            // Add order is refreshInfo, save, update, delete. Insert, update and delete call
            // RefreshUIAfterCmdAsync with 1, 2 and 3, which equal the positions of save, update
            // and delete here, so keep this order when adding entries.
            Commands2.Add(refreshInfo);
            Commands2.Add(save);
            Commands2.Add(update);
            Commands2.Add(delete);
        }
        #endregion

        #region Label and Dictionary Labels

        /// <summary>
        /// Translates name of properities from the class into widely intellegible form.
        /// Used i.e on DialogBuilder of Sample in dictionary LookUpDictionaries
        /// </summary>
        [NotMapped]
        public static Dictionary<string, string> Label
        {
            get
            {
                // Built once, on the first read, and reused after that. Dictionary.Add throws on a
                // repeated key, so each property name may appear only once. The dialog builders
                // index this map directly, so a key missing here throws KeyNotFoundException.
                if (label == null)
                {
                    label = new Dictionary<string, string>();

                    #region Sample stuff
                    label.Add("SampleId", "Nr ekspertyzy");
                    label.Add("LGM", "Nr przyjęcia");
                    label.Add("CustomerId", "Oznakowanie zleceniodawcy");
                    label.Add("AcceptanceDate", "Data przyjęcia");
                    label.Add("PreparationDate", "Data przygotowania");
                    label.Add("LabTestDate", "Data badania");
                    label.Add("Type", "Typ próbki");
                    label.Add("IsMeat", "Mięso");
                    label.Add("IsFodder", "Pasza");
                    label.Add("ProtocolNr", "Numer protokołu");
                    label.Add("State", "Zgodna/Niezgodna");
                    label.Add("StateOk", "Zgodna");
                    label.Add("StateNotOk", "Niezgodna");

                    label.Add("NormId", "Id Normy");
                    label.Add("Norm", "Norma");
                    label.Add("SamplerId", "Id pobierającego próbkę");
                    label.Add("Sampler", "Pobierający próbkę");
                    label.Add("Expertise", "Ekspertyza");
                    #endregion

                    #region ClientView stuff
                    label.Add("Zleceniodawca", "Zlecający");
                    #endregion

                    #region ControlerView stuff
                    label.Add("Rating", "Weryfikacja");
                    // RatingText is given an empty label on purpose: the read-only rating text is
                    // placed under the Rating checkbox in the edit dialog.
                    label.Add("RatingText", "");
                    #endregion

                    #region AddEditRemoveSampleView
                    label.Add("RBtnCustomer", "Zlecający rbtn");
                    label.Add("RBtnInstitution", "Instytucja rbtn");
                    #endregion

                }
                return label;
            }
        }

        /// <summary>
        /// Compiled from Customer and Institution
        /// </summary>
        [NotMapped]
        public string Zleceniodawca
        {
            // Traced cases, where customer has name A and surname B. With both institutions
            // short-named X, the result is "A B" and then "X", each line ending in a newline. If
            // the expertise institution is Y and the customer's is X, Y's line comes first, then
            // X's. With a customer but no customer institution, the expertise institution is not
            // printed at all. With no customer, only the expertise institution is printed.
            get
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    if (!IsNull(this.Expertise))
                    {

                        if (!IsNull(this.Expertise.Customer))
                        {
                            // PrintString with space true adds a trailing space after the name, so
                            // the surname that follows lands on the same line after one space.
                            PrintString(sb, this.Expertise.Customer.Name, true);
                            PrintStringWithNewLine(sb, this.Expertise.Customer.Surname);

                            if (!IsNull(this.Expertise.Customer.Institution) && !IsNull(this.Expertise.Institution))
                            {
                                CustomerAndInstitutionCase(sb, this.Expertise.Institution.ShortNamePL, this.Expertise.Customer.Institution.ShortNamePL);
                            }
                            else if (!IsNull(this.Expertise.Customer.Institution))
                            {
                                PrintStringWithNewLine(sb, this.Expertise.Customer.Institution.ShortNamePL);
                            }
                        }
                        else
                        {
                            if (!IsNull(this.Expertise.Institution))
                            {
                                PrintStringWithNewLine(sb, this.Expertise.Institution.ShortNamePL);
                            }
                        }

                    }
                    // A non-empty result always ends with a newline. FilterList matches the client
                    // filter against this text with a case-sensitive Contains.
                    return sb.ToString();
                }
                catch (Exception e)
                {
                    // Any error while building the text is shown in a message box, and the row
                    // then displays "".
                    MessageBox.Show(e.ToString());
                    return "";
                }

            }
        }

        /// <summary>
        /// Names that are null, empty or whitespace are skipped entirely, so no blank line is
        /// produced for them. Every caller in this file leaves space at false.
        /// </summary>
        private void PrintStringWithNewLine(StringBuilder sb, string name, bool space = false)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                if (space) sb.AppendFormat(" {0}{1}", name, Environment.NewLine);
                else sb.AppendFormat("{0}{1}", name, Environment.NewLine);
            }
        }

        /// <summary>
        /// Writes the name without a newline, followed by one space when space is true. Blank names
        /// are skipped.
        /// </summary>
        private void PrintString(StringBuilder sb, string name, bool space = false)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                if (space) sb.AppendFormat("{0} ", name);
                else sb.AppendFormat("{0}", name);
            }
        }

        /// <summary>
        /// s1 is the expertise's institution and s2 the customer's. Equal non-blank names are
        /// printed once. Otherwise each non-blank name gets its own line, s1 first. The equality
        /// test is ordinal and case-sensitive.
        /// </summary>
        private void CustomerAndInstitutionCase(StringBuilder sb, string s1, string s2)
        {
            if (!string.IsNullOrWhiteSpace(s1) && !string.IsNullOrWhiteSpace(s2) && s1 == s2)
            {
                sb.AppendFormat("{0}{1}", s1, Environment.NewLine);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(s1)) sb.AppendFormat("{0}{1}", s1, Environment.NewLine);
                if (!string.IsNullOrWhiteSpace(s2)) sb.AppendFormat("{0}{1}", s2, Environment.NewLine);
            }
        }

        private bool IsNull(object obj)
        {
            if (obj == null)
                return true;
            return false;
        }
        #endregion

        #region Auto Generate SampleID
        /// <summary>
        /// Sets SampleId, not LGM, to the highest stored SampleId plus one, or to 1 when the table
        /// is empty. For example, stored ids 3, 7 and 12 give 13. On error a message box is shown
        /// and SampleId keeps its previous value.
        /// </summary>
        public void AutoGenerateNewLGM()
        {
            try
            {
                using (var ctx = new SICtx())
                {
                    if (ctx.Sample == null) SampleId = 1;
                    if (ctx.Sample.Count() == 0) /// First case where we have empty db
                    {
                        SampleId = 1;
                    }
                    else
                    {
                        // Max runs in SQL over the SampleId column alone.
                        int max = ctx.Sample.Select(sample => sample.SampleId).Max();
                        SampleId = max + 1;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        #endregion

        #region ISlave implementation
        [NotMapped]
        List<Expertise> ISlave<Expertise>.Slave
        {
            get
            {
                // Returns a new list on every read, holding either no items or exactly one
                // Expertise.
                var tmp = new List<Expertise>() { };
                if (Expertise != null)
                    tmp.Add(Expertise);
                return tmp;
            }
        }
        #endregion
        /// <summary>
        /// Implements ITriggerFactory
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        TriggerAction<FrameworkElement> ITriggerFactory.TriggerActionsFactory(int type)
        {
            return TriggerActionsFactory(type);
        }
        /// <summary>
        /// Methods that responds on user clicking i.e Edit,Save,...
        /// for Sample
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
        {
            // 0 gives the input dialog action, 1 the edit dialog action and 2 the confirmation
            // action. Any other number gives null, so callers must handle a missing action.
            switch (type)
            {
                case 0: return new SampleInputDialogAction { };
                case 1: return new SampleEditDialogAction { };
                case 2: return new ConfirmationDialogAction { };
                default: return null;
            }
        }
        #region IInteractions impl
        /// <summary>
        /// Implements IInteractions
        /// </summary>
        /// <returns></returns>
        [NotMapped]
        Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Sample>>>
            IInteractions<Sample>.Interactions
        {
            get
            {
                if (interactions == null)
                {
                    // Built on first read with SIGlobal.Container, so the container must already
                    // be set up when this getter first runs.
                    var builder = new InteractionBuilder3<Sample>(SIGlobal.Container);
                    interactions = builder.Interactions(InteractionMode.Master);
                }
                return interactions;
            }
        }
        #endregion
        #region IGroupInteraction impl
        /// <summary>
        /// Implements IInteractions
        /// </summary>
        /// <returns></returns>
        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Sample>>>> GroupInteractions
        {
            get {

                // Cached per instance in groupInteractions. The builder is created only the first
                // time this getter is read.
                if (groupInteractions == null)
                {
                    var builder = new GroupInteractionsBuilder<Sample>(SIGlobal.Container);
                    groupInteractions = builder.CreateDialogDictionary();
                }
                return groupInteractions;  
            }
        }

        Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Sample>>>> groupInteractions = null;
        #endregion
        #region New / Getting data in parts
        /// <summary>
        /// Gets expected full graph (via nested eager-load)
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetAllAsync()
        {
            // This should be injected
            IDbService dal = new DbService();
            using (var ctx = new SICtx())
            {
                // Replaces the shared normDb with every Norm row that ModelTool loads, using a
                // context that is disposed right after. The returned "done" never varies.
                normDb = (await ModelTool.LoadItemsAsync<Norm>(dal, ctx));
            }
            return "done";
        }
        public static void GetAll()
        {
            // This should be injected
            IDbService dal = new DbService();
            using (var ctx = new SICtx())
            {
                // Synchronous twin of GetAllAsync; it also replaces normDb for every instance.
                normDb = (ModelTool.LoadItems<Norm>(dal, ctx));
            }
        }

        public static async Task<string> AddAllAsync()
        {
            // This should be injected
            IDbService dal = new DbService();
            using (var ctx = new SICtx())
            {
                // Passes the table name "Norm", the norms list and SIGlobal.Logger to
                // ModelTool.InsertDictionariesAsync, which does the insert work.
                await ModelTool.InsertDictionariesAsync<Norm, RecordLog>("Norm", norms, dal, ctx, SIGlobal.Logger);
            }
            return "done";
        }
        public static void AddAll()
        {
            // This should be injected
            IDbService dal = new DbService();
            using (var ctx = new SICtx())
            {
                // Synchronous twin of AddAllAsync, with the same table name, list and logger.
                ModelTool.InsertDictionaries<Norm, RecordLog>("Norm", norms, dal, ctx, SIGlobal.Logger);
            }
        }

        [NotMapped]
        public static List<Norm> NormDb
        {
            get
            {
                // Returns the shared list itself, not a copy. The dialogs capture this reference
                // when they are built, so a later GetAll call does not reach dialogs built
                // earlier.
                return normDb;
            }
        }
        #endregion

        #region IViewResource2 impl
        /// <summary>
        /// <para>Implements IViewResource2.</para>
        /// </summary>
        [NotMapped]
        Dictionary<GraphicStyle, List<ColumnResource>> IViewResourceMS.ColumnResources
        {
            get
            {
                // ProduceStyle1 runs on every read, loading the XAML dictionaries again. Both
                // graphic styles share the one list that this read produced.
                var style1 = ProduceStyle1();

                return new Dictionary<GraphicStyle, List<ColumnResource>>()
                {
                    {GraphicStyle.FirstIteration, style1},
                    {GraphicStyle.SecondIteration, style1},
                    
                };
            }
        }

        static List<ColumnResource> ProduceStyle1()
        {
            // Setting Source loads the XAML at once from the pack-style path. The columns are
            // taken from rd1 alone.
            ResourceDictionary rd1 = new ResourceDictionary();
            rd1.Source = new Uri("/VELRATOR;component/ModelModuleProject/SpeciesIdentification/ViewResources/SampleDataGridDictionary2.xaml", UriKind.RelativeOrAbsolute);

            ResourceDictionary rd2 = new ResourceDictionary();
            rd2.Source = new Uri("/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml", UriKind.RelativeOrAbsolute);

            var x = SampleDataGridDictionary2Resources(rd1);

            return x;
        }
        /// <summary>
        /// Style with TemplateComboFilter
        /// </summary>
        /// <param name="dictionary"></param>
        /// <returns>Collumns with resources for each dictionary key</returns>
        static List<ColumnResource> SampleDataGridDictionaryResources(ResourceDictionary dictionary)
        {
            ///Basic case
            var res = new List<ColumnResource>()
            {
                //@LGM
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["LGMFFilter"],
                    CellTemplate =(DataTemplate)dictionary["LGMFCell"] },
                //@AcceptanceDate
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["AcceptanceDateFFilter"],
                    CellTemplate =(DataTemplate)dictionary["AcceptanceDateFCell"] },
                //@PreparationDate
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["PreparationDateFFilter"],
                    CellTemplate =(DataTemplate)dictionary["PreparationDateFCell"] },
                //@LabTestDate
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["LabTestDateFFilter"],
                    CellTemplate =(DataTemplate)dictionary["LabTestDateFCell"] },
                //@Custmer Notes
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["CustomerNotesFFilter"],
                    CellTemplate =(DataTemplate)dictionary["CustomerNotesFCell"] },
                //@ProtocolNr
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["ProtocolNrFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ProtocolNrFCell"] },
                //@State
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["StateFFilter"],
                    CellTemplate =(DataTemplate)dictionary["StateFCell"] },
                //@IsMeat
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["IsMeatFFilter"],
                    CellTemplate =(DataTemplate)dictionary["IsMeatFCell"] },
                //@IsFodder
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["IsFodderFFilter"],
                    CellTemplate =(DataTemplate)dictionary["IsFodderFCell"] },
                //@Norm
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["NormFFilter"],
                    CellTemplate =(DataTemplate)dictionary["NormFCell"] },
            };
            // Columns appear in list order; each one pairs a header filter template with a cell
            // template taken from the given dictionary by key.
            return res;
        }

        static DataTemplate CreateTemplate(Type viewModelType, Type viewType)
        {
            // The doubled braces escape braces inside string.Format, and only arguments 0 and 1 go
            // into the text. For SISampleFilter2 and ModularFilterControl the result is
            // <DataTemplate DataType="{x:Type vm:SISampleFilter2}"><v:ModularFilterControl
            // /></DataTemplate>.
            var a = string.Format("<DataTemplate DataType=\"{{x:Type vm:{0}}}\"><v:{1} /></DataTemplate>",
                                  viewModelType.Name, viewType.Name, viewModelType.Namespace, viewType.Namespace);

            // The empty prefix maps to the WPF presentation namespace and x to the XAML namespace.
            // The prefixes vm and v point to the placeholder namespaces "vm" and "v", which the
            // two mapping calls below tie to real CLR namespaces and assemblies.
            var ctx =
                new ParserContext
                {
                    XamlTypeMapper = new XamlTypeMapper(new string[0]),
                    XmlnsDictionary = { { "", "http://schemas.microsoft.com/winfx/2006/xaml/presentation" }, { "x", "http://schemas.microsoft.com/winfx/2006/xaml" }, { "vm", "vm" }, { "v", "v" } }
                };

            ctx.XamlTypeMapper.AddMappingProcessingInstruction("vm", viewModelType.Namespace, viewModelType.Assembly.FullName);
            ctx.XamlTypeMapper.AddMappingProcessingInstruction("v", viewType.Namespace, viewType.Assembly.FullName);
            // XamlReader.Parse throws when either type cannot be resolved through those mappings.
            // The template is parsed again on every call.
            var dt = (DataTemplate)XamlReader.Parse(a, ctx);
            return dt;
        }

        /// <summary>
        /// Builds 18 fixed columns: client, SampleId, LGM, CustomerId, AcceptanceDate, LabTestDate,
        /// IssuedDate, eight DNA results, Executor, Authorization and Note. After them comes at
        /// most one rating column, then the deadline column, for 19 or 20 in all.
        /// </summary>
        static List<ColumnResource> SampleDataGridDictionary2Resources(ResourceDictionary dictionary)
        {

            // The deadline column's header is a generated ModularFilterControl template for
            // SISampleFilter2, not a key from the dictionary.
            var result = CreateTemplate(typeof(SISampleFilter2), typeof(ModularFilterControl));
            ///Basic case
            var res = new List<ColumnResource>()
            {
                //@Zleceniodawca
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ZleceniodawcaFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ZleceniodawcaFCell"] },
                //@SampleId
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["SampleIdFFilter"],
                    CellTemplate =(DataTemplate)dictionary["SampleIdFCell"] },
                //@LGM
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["LGMFFilter"],
                    CellTemplate =(DataTemplate)dictionary["LGMFCell"] },
                //@CustomerId
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["CustomerIdFFilter"],
                    CellTemplate =(DataTemplate)dictionary["CustomerIdFCell"] },
                //@AcceptanceDate
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["AcceptanceDateFFilter"],
                    CellTemplate =(DataTemplate)dictionary["AcceptanceDateFCell"] },
                //@LabTestDate
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["LabTestDateFFilter"],
                    CellTemplate =(DataTemplate)dictionary["LabTestDateFCell"] },
                //@Issued Data
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["IssuedDateFFilter"],
                    CellTemplate =(DataTemplate)dictionary["IssuedDateFCell"] },
                ///@ResultDNA
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNACattleFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNACattleFCell"] },
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNAPigFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNAPigFCell"] },
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNASheepFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNASheepFCell"] },
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNAHenFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNAHenFCell"] },
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNAHorseFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNAHorseFCell"] },
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNATurkeyFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNATurkeyFCell"] },
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNADogFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNADogFCell"] },
                new ColumnResource(){ HeaderTemplate =
                    (DataTemplate)dictionary["ResultDNACatFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ResultDNACatFCell"] },
                ///@Executor
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["ExecutorFFilter"],
                    CellTemplate =(DataTemplate)dictionary["ExecutorFCell"] },
                //@Authorization
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["AuthorizationFFilter"],
                    CellTemplate =(DataTemplate)dictionary["AuthorizationFCell"] },
                //@Note
                new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["NoteFFilter"],
                    CellTemplate =(DataTemplate)dictionary["NoteFCell"] },
            };

            // Controller users get the checkbox rating column, while the User and Author groups
            // get the text rating column. Any other group gets none. This matches the rating
            // filters FilterQuery1 applies for each group.
            if (Permissions.Instance.UserGroup == Permissions.Instance.ControlerGroupName)
            {
                res.Add(new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["RatingChBFFilter"],
                    CellTemplate =(DataTemplate)dictionary["RatingChBFCell"] });

            }
            else if (Permissions.Instance.UserGroup == Permissions.Instance.UserGroupName ||
                     Permissions.Instance.UserGroup == Permissions.Instance.AuthorGroupName)
            {
                res.Add(new ColumnResource() { HeaderTemplate =
                    (DataTemplate)dictionary["RatingFFilter"],
                    CellTemplate =(DataTemplate)dictionary["RatingFCell"] });

            }


            // The deadline column is always last, whatever the user's group.
            res.Add(
                new ColumnResource()
                {
                    HeaderTemplate = result,
                    CellTemplate = (DataTemplate)dictionary["DeadlineFCell"]
                });

            return res;
        }
        #endregion
        #region IViewResource3 impl
        /// <summary>
        /// <para>Implements IViewResource2.</para>
        /// </summary>
        [NotMapped]
        List<MenuItem> IViewResourceMS.MasterMenuResources
        {
            get
            {
                // The menu dictionary is loaded again on each read, and four entries are taken
                // from it by key, in a fixed order.
                ResourceDictionary dict = new ResourceDictionary();
                dict.Source = new Uri("/VELRATOR;component/ModelModuleProject/SpeciesIdentification/ViewResources/Menu/Sample.xaml", UriKind.RelativeOrAbsolute);
                var tmp = new List<MenuItem>();
                tmp.AddRange(new List<MenuItem>()
                {
                    (MenuItem)dict["Master_New"],
                    (MenuItem)dict["Master_Edit"],
                    (MenuItem)dict["Master_DeleteGroup"],
                    (MenuItem)dict["Master_ReportGroup"],
                });
                return tmp;
            }
        }

        [NotMapped]
        List<MenuItem> IViewResourceMS.SlaveMenuResources
        {
            get
            {
                // The slave menu is always empty; each read returns a new empty list.
                var tmp = new List<MenuItem>();
                return tmp;
            }
        }
        #endregion

        #region IDbQueryForMaster implementation
        /// <summary>
        /// Implements IDbQueryForMaster
        /// </summary>
        /// <returns></returns>
        public async Task<List<Sample>> QueryForMaster()
        {
            using (var ctx = new SICtx())
            {
                /// Temporarily solving many to many with tempList
                var tempList = new List<Sample>();
                
                // Loads every sample with the full QueryAll graph and no ordering. The context is
                // disposed before returning, so the entities are used detached.
                tempList = await QueryAll(ctx).ToListAsync();
                return tempList;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public async Task<List<Sample>> QueryForMaster(int start, int count)
        {
            using (var ctx = new SICtx())
            {
                /// Temporarily solving many to many with tempList
                var tempList = new List<Sample>();

                // Entity Framework requires an OrderBy before Skip, and ordering by SampleId keeps
                // pages stable. start 40 with count 20 gives the 41st to 60th samples by id.
                tempList = await QueryAll(ctx).OrderBy(c => c.SampleId).Skip(start).Take(count).ToListAsync();
                return tempList;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public async Task<int> QueryForMasterCount(SISampleFilter2 filter)
        {
            var sw = new StopwatchService();
            try
            {
                using (var ctx = new SICtx())
                {
                    // The count covers only the SQL-side filters. The filters applied by
                    // FilterList after paging are not part of it, so the count can be larger than
                    // the number of rows the pages actually show.
                    var query = FilterQuery(filter, ctx);

                    sw.Start();
                    var rc = await query.CountAsync();
                    sw.Stop();

                    return rc;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                // Any failure, including a null query from a failed FilterQuery, is shown in a
                // message box and reported as a count of 0.
                return 0;
            }
        }

        private static Expression<Func<Sample, int>> OrderByArg()
        {
            // Used by FilterQueryForMaster to order by SampleId before paging, which Skip needs.
            return c => c.SampleId;
        }

        public async Task<List<Sample>> FilterQueryForMaster(SISampleFilter2 filter, int start, int pageSize)
        {
            var sw = new StopwatchService();
            try
            {
                using (var ctx = new SICtx())
                {
                    // Order of steps: SQL filters, ordering, paging, and then in-memory filtering
                    // by FilterList. A page can therefore hold fewer than pageSize rows even when
                    // more matching rows exist.
                    var query = FilterQuery(filter, ctx);
                    /// Ascending order by forced on sampleId ---c.SampleId
                    query = query.OrderBy(OrderByArg()).Skip(start).Take(pageSize);
                    
                    sw.Start();
                    var results = await query.ToListAsync();
                    sw.Stop();
                    /// Temporarily solving many to many with results
                    results = FilterList(filter, results);

                    return results;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                // On error a message box is shown and null is returned instead of a list, so
                // callers must check for null.
                return null;
            }
        }
        #endregion

        #region QueryAll
        /// <summary>
        /// Gets Sample from database with included eager-loaded properites
        /// </summary>
        /// <param name="ctx">Data context to operate</param>
        /// <returns></returns>
        public IQueryable<Sample> QueryAll(DbContext ctx)
        {
            try
            {
                // The try guards only the building of the query. Errors during execution surface
                // wherever the query is enumerated. The Expertise, Customer, Institution and
                // MaxTimeSpan includes are what let Zleceniodawca, Deadline and FilterList work
                // after the context is gone.
                return ctx.Set<Sample>()
                    // Navigation properties - for eager loading
                    .Include(b => b.Expertise)
                    .Include(b => b.Expertise.MaxTimeSpan)
                    .Include(b => b.Expertise.Institution)
                    .Include(b => b.Expertise.Customer)
                    .Include(b => b.Expertise.Customer.Institution)
                    .Include(b => b.Expertise.OrderedDNA)
                    .Include(b => b.Expertise.ResultDNA)
                    .Include(o => o.Expertise.Executor)
                    .Include(o => o.Expertise.Authorized)
                    .Include(o => o.Expertise.Note)

                    .Include(b => b.Norm)
                    .Include(b => b.Sampler)
                    .Include(a => a.SamplePersons.Select(y => y.Person.Title))
                    .Include(a => a.SamplePersons.Select(y => y.Person))
                    .Include(a => a.SamplePersons.Select(y => y.Sample))
                    .Include(a => a.SamplePersons)
                    ;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }
        #endregion

        #region FilterQuery
        private IQueryable<Sample> FilterQuery(SISampleFilter2 filter, DbContext ctx)
        {
            // Single entry point used by both count and paging, so the two always apply the same
            // SQL filters.
            return FilterQuery1(filter, ctx);
        }

        private IQueryable<Sample> FilterQuery1(SISampleFilter2 filter, DbContext ctx)
        {
            // Each filter adds its own Where, so all active filters must hold (AND). A blank text
            // field or a null checkbox value adds nothing.
            try
            {
                ///Filter by condition
                var query = QueryAll(ctx);

                #region Filter by field  
                /////SampleId
                var tf1 = filter.SampleIdF;
                // Substring match on the number as text, so "12" also matches 112 and 120.
                query = FilterText(query, o => o.SampleId.ToString().Contains(tf1), tf1);

                /////CustomerId
                var tf2 = filter.CustomerIdF;
                query = FilterText(query, o => o.CustomerId.Contains(tf2), tf2);


                #region Filter by Date
                ////AcceptanceDate
                query = FilterDate(query, Date1, filter.AcceptanceDateFEqual, filter.AcceptanceDateFLess, filter.AcceptanceDateFGreater);

                ////LabTestDate
                query = FilterDate(query, Date2, filter.LabTestDateFEqual, filter.LabTestDateFLess, filter.LabTestDateFGreater);

                //IssuedDate
                query = FilterDate(query, Date3, filter.IssuedDateFEqual, filter.IssuedDateFLess, filter.IssuedDateFGreater);

                #endregion

                #region Filter by Checkbox
                ////ResultDNA
                var chbf1 = Tool.GetNullableBool(filter.ResultDNACattleF);
                // Tool.GetNullableBool turns the filter value into true, false or null. Only a
                // non-null value adds the equality test on that species' result.
                query = FilterBool(query, o => o.Expertise.ResultDNA.Cattle == chbf1, chbf1);

                var chbf2 = Tool.GetNullableBool(filter.ResultDNAPigF);
                query = FilterBool(query, o => o.Expertise.ResultDNA.Pig == chbf2, chbf2);

                var chbf3 = Tool.GetNullableBool(filter.ResultDNASheepF);
                query = FilterBool(query, o => o.Expertise.ResultDNA.Sheep == chbf3, chbf3);

                var chbf4 = Tool.GetNullableBool(filter.ResultDNAHenF);
                query = FilterBool(query, o => o.Expertise.ResultDNA.Hen == chbf4, chbf4);

                var chbf5 = Tool.GetNullableBool(filter.ResultDNAHorseF);
                query = FilterBool(query, o => o.Expertise.ResultDNA.Horse == chbf5, chbf5);

                var chbf6 = Tool.GetNullableBool(filter.ResultDNATurkeyF);
                query = FilterBool(query, o => o.Expertise.ResultDNA.Turkey == chbf6, chbf6);

                var chbf7 = Tool.GetNullableBool(filter.ResultDNADogF);
                query = FilterBool(query, o => o.Expertise.ResultDNA.Dog == chbf7, chbf7);

                var chbf8 = Tool.GetNullableBool(filter.ResultDNACatF);
                query = FilterBool(query, o => o.Expertise.ResultDNA.Cat == chbf8, chbf8);

                #endregion

                #region Filter by Executor and Authorization and Note
                ////Executor
                var tf3 = filter.ExecutorF;
                // Title, name and surname are joined with single spaces before the substring test,
                // so one search text can span the title and the name.
                query = FilterText(query, o => (o.Expertise.Executor.Title.NamePL + " " + o.Expertise.Executor.Name + " " + o.Expertise.Executor.Surname).Contains(tf3), tf3);


                var tf4 = filter.AuthorizationF;
                //////Authorized
                query = FilterText(query, o => (o.Expertise.Authorized.Title.NamePL + " " + o.Expertise.Authorized.Name + " " + o.Expertise.Authorized.Surname).Contains(tf4), tf4);


                // Matches the note's text by substring. The filter is skipped when NoteF is blank.
                var tf5 = filter.NoteF;
                //////Note
                query = FilterText(query, o => o.Expertise.Note.Text.Contains(tf5), tf5);


                #endregion

                #region Filter by Rating based on current privileges

                #region Rating Privileges based on UserGroup

                // Rating filters depend on the user's group. Controllers filter by RatingTXTF text
                // and the RatingChBF checkbox, User and Author filter by RatingF text, and any
                // other group gets no rating filter.
                if (Permissions.Instance.UserGroup == Permissions.Instance.ControlerGroupName)
                {
                    /// Controler can filter by RatingTXT and by the RatingChB checkbox.
                    var tf6 = filter.RatingTXTF;
                    query = FilterText(query, o => o.RatingText.Contains(tf6), tf6);

                    var chbf9 = Tool.GetNullableBool(filter.RatingChBF);
                    // Compared against the stored RatingDb column, not the in-memory Rating.
                    query = FilterBool(query, o => o.RatingDb == chbf9, chbf9);

                }
                else if (Permissions.Instance.UserGroup == Permissions.Instance.UserGroupName ||
                         Permissions.Instance.UserGroup == Permissions.Instance.AuthorGroupName)
                {
                    //// User and Author can filter only by RatingText.
                    var tf7 = filter.RatingF;
                    query = FilterText(query, o => o.RatingText.Contains(tf7), tf7);
                }

                #endregion

                #endregion

                #region Filter by Options - from/to
                // OptionsDatesGroup false together with Send true filters IssuedDate here in SQL.
                // With Send false, FilterList filters by deadline instead. OptionsDatesGroup true
                // is handled only in FilterList.
                if (filter.OptionsDatesGroup.HasValue && !filter.OptionsDatesGroup.Value)
                {
                    /// Expertise.IssuedDate between from and to
                    if (filter.Send.HasValue && filter.Send.Value &&
                        filter.FromFilterDate.HasValue && filter.ToFilterDate.HasValue)
                    {
                        // ToFilterDate is passed as the upper bound and FromFilterDate as the
                        // lower, so From <= IssuedDate <= To, with both ends inclusive.
                        query = FilterDate(query, Date32, filter.ToFilterDate.ToString(), filter.FromFilterDate.ToString());
                    }
                }
                else if (!filter.OptionsDatesGroup.HasValue && filter.NotDoneRB.HasValue && filter.NotDoneRB.Value)
                {
                    /// Ordered DNA without result
                    query = query.Where(o => o.Expertise.OrderedDNA.Cattle == true && o.Expertise.ResultDNA.Cattle == null ||
                                             o.Expertise.OrderedDNA.Horse == true && o.Expertise.ResultDNA.Horse == null ||
                                             o.Expertise.OrderedDNA.Hen == true && o.Expertise.ResultDNA.Hen == null ||
                                             o.Expertise.OrderedDNA.Cat == true && o.Expertise.ResultDNA.Cat == null ||
                                             o.Expertise.OrderedDNA.Dog == true && o.Expertise.ResultDNA.Dog == null ||
                                             o.Expertise.OrderedDNA.Pig == true && o.Expertise.ResultDNA.Pig == null ||
                                             o.Expertise.OrderedDNA.Sheep == true && o.Expertise.ResultDNA.Sheep == null ||
                                             o.Expertise.OrderedDNA.Turkey == true && o.Expertise.ResultDNA.Turkey == null);
                }
                #endregion

                #endregion

                return query;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                // On error a message box is shown and null is returned, which makes the callers
                // fail inside their own catch blocks.
                return null;
            }
        }



        private static IQueryable<Sample> FilterBool(IQueryable<Sample> items, Expression<Func<Sample, bool>> filterExpr, bool? value)
        {
            // The value only decides whether to filter. The expression has already captured the
            // same value.
            if (value.HasValue)
            {
                items = items.Where(filterExpr);
            }

            return items;
        }

        private static IQueryable<Sample> FilterText(IQueryable<Sample> items, Expression<Func<Sample, bool>> filterExpr, string tf)
        {
            // A null, empty or whitespace filter text leaves the query unchanged.
            if (!string.IsNullOrWhiteSpace(tf))
            {
                items = items.Where(filterExpr);
            }

            return items;
        }
        /// <summary>
        /// -1 gives &lt;=, 0 gives ==, and 1 gives &gt;= on AcceptanceDate. Any other code gives
        /// null, which Where rejects, so callers use only these three. Equality compares the full
        /// DateTime, time of day included.
        /// </summary>
        static Func<DateTime, int, Expression<Func<Sample, bool>>> Date1 = (odob, s) =>
        {
            switch (s)
            {
                case -1:
                    return o => o.AcceptanceDate <= odob;
                case 0:
                    return o => o.AcceptanceDate == odob;
                case 1:
                    return o => o.AcceptanceDate >= odob;
                default:
                    return null;
            }
        };

        /// <summary>
        /// The same -1, 0, 1 codes, applied to LabTestDate.
        /// </summary>
        static Func<DateTime, int, Expression<Func<Sample, bool>>> Date2 = (odob, s) =>
        {
            switch (s)
            {
                case -1:
                    return o => o.LabTestDate <= odob;
                case 0:
                    return o => o.LabTestDate == odob;
                case 1:
                    return o => o.LabTestDate >= odob;
                default:
                    return null;
            }
        };



        /// <summary>
        /// The same codes, applied to Expertise.IssuedDate.
        /// </summary>
        static Func<DateTime, int, Expression<Func<Sample, bool>>> Date3 = (odob, s) =>
        {
            switch (s)
            {
                case -1:
                    return o => o.Expertise.IssuedDate <= odob;
                case 0:
                    return o => o.Expertise.IssuedDate == odob;
                case 1:
                    return o => o.Expertise.IssuedDate >= odob;
                default:
                    return null;
            }
        };

        /// <summary>
        /// Only the bound codes -1 and 1 are handled, for the from/to range on IssuedDate; code 0
        /// gives null.
        /// </summary>
        static Func<DateTime, int, Expression<Func<Sample, bool>>> Date32 = (odob, s) =>
            {
                switch (s)
                {
                    case -1:
                        return o => o.Expertise.IssuedDate <= odob;
                    case 1:
                        return o => o.Expertise.IssuedDate >= odob;
                    default:
                        return null;
                }
            };
        /// <summary>
        /// Filter works for object types with date field that are not nullable - 
        /// WARNING Works with proper passed expression object
        /// Date1 - AcceptanceDate
        /// Date2 - LabTestDate
        /// Date3 - Expertise.IssuedDate
        /// </summary>
        private static IQueryable<Sample> FilterDate(IQueryable<Sample> items, Func<DateTime, int, Expression<Func<Sample, bool>>> fn, string dateEqual, string dateLess, string dateGreater)
        {
            // Each non-blank string adds one condition. With both less and greater given, the
            // result is greater <= date <= less. Adding equal as well would also require an exact
            // match.
            if (!string.IsNullOrWhiteSpace(dateEqual))
            {
                var dateTime0 = Tool.GetDateTime(dateEqual, new DateTime(1410));
                items = items.Where(fn(dateTime0,0));
            }
            if (!string.IsNullOrWhiteSpace(dateLess))
            {
                var dateTime1 = Tool.GetDateTime(dateLess, new DateTime(1410));
                items = items.Where(fn(dateTime1, -1));

            }
            if (!string.IsNullOrWhiteSpace(dateGreater))
            {
                var dateTime2 = Tool.GetDateTime(dateGreater, new DateTime(1410));
                items = items.Where(fn(dateTime2, 1));

            }
            return items;
        }
        private static IQueryable<Sample> FilterDate(IQueryable<Sample> items, Func<DateTime, int, Expression<Func<Sample, bool>>> fn, string dateLess, string dateGreater)
        {
            // The range-only form: at most two conditions, with no equality test.
            if (!string.IsNullOrWhiteSpace(dateLess))
            {
                var dateTime1 = Tool.GetDateTime(dateLess, new DateTime(1410));
                items = items.Where(fn(dateTime1, -1));

            }
            if (!string.IsNullOrWhiteSpace(dateGreater))
            {
                var dateTime2 = Tool.GetDateTime(dateGreater, new DateTime(1410));
                items = items.Where(fn(dateTime2, 1));

            }
            return items;
        }
        /// <summary>
        /// The in-memory form: each factory gets the parsed date and returns a row predicate, and
        /// the list is rebuilt after each one.
        /// </summary>
        private static List<Sample> FilterDate(List<Sample> items, Func<DateTime, Func<Sample, bool>> filter1, Func<DateTime, Func<Sample, bool>> filter2, string dateLess, string dateGreater)
        {
            if (!string.IsNullOrWhiteSpace(dateLess))
            {
                var dateTime1 = Tool.GetDateTime(dateLess, new DateTime(1410));
                items = items.Where(filter1(dateTime1)).ToList();
            }
            if (!string.IsNullOrWhiteSpace(dateGreater))
            {
                var dateTime2 = Tool.GetDateTime(dateGreater, new DateTime(1410));
                items = items.Where(filter2(dateTime2)).ToList();
            }
            return items;
        }

        static Func<Sample, bool> Date11(DateTime adob)
        {
            // Keeps rows whose deadline, AcceptanceDate plus Span, is strictly after adob. A row
            // missing any part of that chain is always kept.
            return o => o.AcceptanceDate != null && o.Expertise != null && o.Expertise.MaxTimeSpan != null &&
                        o.Expertise.MaxTimeSpan.Span != null
                            ? o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span > adob : true;
        }


        static Func<Sample, bool> Date12(DateTime adob)
        {
            // Keeps rows whose deadline is strictly before adob. As in Date11, rows without a
            // computable deadline are kept.
            return o => o.AcceptanceDate != null && o.Expertise != null && o.Expertise.MaxTimeSpan != null &&
                        o.Expertise.MaxTimeSpan.Span != null
                            ? o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span < adob : true;
        }

        static List<Sample> FilterDate(List<Sample> items, Func<Func<Sample,bool>> filter)
        {

            // The factory is called once, but the predicate it returns reads DateTime.Now again
            // for each row.
            items = items.Where(filter()).ToList();
            return items;
        }
        static Func<Sample, bool> Date21()
        {
            // Keeps rows that are past their deadline (deadline earlier than now), plus every row
            // without a computable deadline.
            return o => o.AcceptanceDate != null &&
                        o.Expertise != null &&
                        o.Expertise.MaxTimeSpan != null &&
                        o.Expertise.MaxTimeSpan.Span != null
                            ? o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span < DateTime.Now
                            : true;
        }

        static Func<Sample, bool> Date22()
        {
            // Keeps rows due within 7 days. A deadline 5 days ahead passes, since deadline minus 7
            // days is 2 days ago and the deadline is still ahead. A deadline 9 days ahead fails,
            // and so does one already past.
            return o => o.AcceptanceDate != null &&
                        o.Expertise != null &&
                        o.Expertise.MaxTimeSpan != null &&
                        o.Expertise.MaxTimeSpan.Span != null
                            ? o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span - TimeSpan.FromDays(7) < DateTime.Now &&
                              o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span >= DateTime.Now
                            : true;
        }


        static Func<Sample, bool> Date23()
        {
            // The same test with a 14-day window.
            return o => o.AcceptanceDate != null &&
                        o.Expertise != null &&
                        o.Expertise.MaxTimeSpan != null &&
                        o.Expertise.MaxTimeSpan.Span != null
                            ? o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span - TimeSpan.FromDays(14) < DateTime.Now &&
                              o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span >= DateTime.Now
                            : true;
        }


        static Func<Sample, bool> Date24()
        {
            // The same test with a 31-day window.
            return o => o.AcceptanceDate != null &&
                        o.Expertise != null &&
                        o.Expertise.MaxTimeSpan != null &&
                        o.Expertise.MaxTimeSpan.Span != null
                            ? o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span - TimeSpan.FromDays(31) < DateTime.Now &&
                              o.AcceptanceDate + o.Expertise.MaxTimeSpan.Span >= DateTime.Now
                            : true;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="results"></param>
        /// <returns></returns>
        static List<Sample> FilterList(SISampleFilter2 filter, List<Sample> results)
        {
            var filterOption = "";
            #region by Zlecajacy case
            // Zleceniodawca is rebuilt for each row from the loaded navigation properties, and the
            // match is a case-sensitive substring test.
            if (!string.IsNullOrWhiteSpace(filter.ZleceniodawcaF))
            {
                var oId = filter.ZleceniodawcaF;

                results = results.Where(o =>
                    o.Zleceniodawca.Contains(oId)
                    ).ToList();
            }
            #endregion
            if (filter.OptionsDatesGroup.HasValue && !filter.OptionsDatesGroup.Value)
            {
                filterOption = filter.FilterOption;
                // With Send false and both dates set, deadlines must fall strictly between From
                // and To. Date12 takes To as its bound and Date11 takes From.
                if (filter.Send.HasValue && !filter.Send.Value &&
                    filter.FromFilterDate.HasValue && filter.ToFilterDate.HasValue)
                {
                    results = FilterDate(results,
                        Date12,
                        Date11,
                        filter.ToFilterDate.ToString(),
                        filter.FromFilterDate.ToString());
                }
            }
            else if (filter.OptionsDatesGroup.HasValue && filter.OptionsDatesGroup.Value)
            {
                // The option must equal one of these exact strings. Any other text, including an
                // empty one, leaves the results unfiltered.
                if (filter.FilterOption == "po terminie")
                {
                    results = FilterDate(results, Date21);
                }
                else if (filter.FilterOption == "mniej niż tydzień do terminu")
                {
                    results = FilterDate(results, Date22);
                }
                else if (filter.FilterOption == "mniej niż 2 tygodnie do terminu")
                {
                    results = FilterDate(results, Date23);
                }
                else if (filter.FilterOption == "mniej niż miesiąc do terminu")
                {
                    results = FilterDate(results, Date24);
                }
            }

            return results;
        }
        #endregion


        #region ITypeCommands Impl


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [NotMapped]
        public int DbId { get { return SampleId; } set { SampleId = value; } }
        #endregion


        #region IDialog impl
        /// <summary>
        /// Builds a new eight-field layout on every read, each field bound two-way to this
        /// instance. The Norm combo takes its items from the NormDb list that exists at build time.
        /// </summary>
        [NotMapped]
        public List<DialogInfo> DialogInfo
        {
            get
            {
                return new List<DialogInfo>()
                {
                    new DialogInfo()
                    {
                        Label = Label["AcceptanceDate"],
                        ControlType = ControlType.DatePicker,
                        Binding = new Binding("AcceptanceDate")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        }
                    },
                    new DialogInfo()
                    {
                        Label = Label["PreparationDate"],
                        ControlType = ControlType.DatePicker,
                        Binding = new Binding("PreparationDate")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        }
                    },
                    new DialogInfo()
                    {
                        Label = Label["LabTestDate"],
                        ControlType = ControlType.DatePicker,
                        Binding = new Binding("LabTestDate")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        }
                    },
                    new DialogInfo()
                    {
                        Label = Label["IsMeat"],
                        ControlType = ControlType.CheckBox,
                        Binding = new Binding("IsMeat")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        }
                    },
                    new DialogInfo()
                    {
                        Label = Label["IsFodder"],
                        ControlType = ControlType.CheckBox,
                        Binding = new Binding("IsFodder")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        }
                    },
                    new DialogInfo()
                    {
                        Label = Label["ProtocolNr"],
                        ControlType = ControlType.TextBox,
                        Binding = new Binding("ProtocolNr")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        }
                    },
                    new DialogInfo()
                    {
                        Label = Label["State"],
                        ControlType = ControlType.CheckBox,
                        Binding = new Binding("State")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        }
                    },
                    new DialogInfo()
                    {
                        Label = Label["Norm"],
                        ControlType = ControlType.ComboBox,
                        Binding = new Binding("Norm")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this
                        },
                        SourceBinding = new Binding("")
                        {
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                            Source = NormDb
                        }
                    },
                };
            }
        }
        #endregion

        #region IDialogBuilder2 implementation
        [NotMapped]
        List<ControlListInfo> IDialogBuilder2.DialogInfo
        {
            get
            {
                // Builds the edit layout on every read. Its exception for a missing Expertise is
                // not caught on this path.
                return BuildEditDialogBinding();
            }
        }

        /// <summary>
        /// The first four groups are built before the Expertise check. A null Expertise then throws
        /// a plain Exception with a Polish message. IDialogBuilder3 catches that and returns null;
        /// IDialogBuilder2 lets it propagate.
        /// </summary>
        List<ControlListInfo> BuildEditDialogBinding()
        {
            var dialogInfo =
                new List<ControlListInfo>()
                {
                    new ControlListInfo()
                    {
                        ControlType = GroupControlType.SingleControlList,
                        ControlList = new List<ControlInfo>()
                        {
                            ControlInfoHelper.TextReadOnlyDialogInfo<Sample>(Label, "SampleId", this),
                            ControlInfoHelper.TextDialogInfo<Sample>(Label, "LGM", this),
                            ControlInfoHelper.TextDialogInfo<Sample>(Label, "CustomerId", this),
                            ControlInfoHelper.DatePickerDialogInfo<Sample>(Label, "AcceptanceDate", this),
                            ControlInfoHelper.DatePickerDialogInfo<Sample>(Label, "PreparationDate", this),
                            ControlInfoHelper.DatePickerDialogInfo<Sample>(Label, "LabTestDate", this),
                        },
                        Orientation = Orientation.Vertical
                    },
                    new ControlListInfo()
                    {
                        Label1 = Label["Type"],
                        ControlType = GroupControlType.SingleControlList,
                        ControlList = new List<ControlInfo>()
                        {
                            ///Type false = meat
                            ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "Type", true, "IsFodder", this),
                            ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "Type", false, "IsMeat", this),
                        },
                        Orientation = Orientation.Horizontal
                    },
                    new ControlListInfo()
                    {
                        Label1 = Label["State"],
                        ControlType = GroupControlType.SingleControlList,
                        ControlList = new List<ControlInfo>()
                        {
                            ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "State", true, "StateOk", this),
                            ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "State", false, "StateNotOk", this),
                        },
                        Orientation = Orientation.Horizontal
                    },
                    new ControlListInfo()
                    {
                        ControlType = GroupControlType.SingleControlList,
                        ControlList = new List<ControlInfo>()
                        {

                            ControlInfoHelper.TextDialogInfo<Sample>(Label, "ProtocolNr", this),
                            ControlInfoHelper2.ComboBoxViewBinding<Sample>(Label, "Sampler", this, Expertise.PersonView4, new Person(), ControlType.ComboBoxWithDialogI1,
                                                                                new Person() { ControlId = "SampleEditSampler" }, "SampleEditSampler"),
                            ControlInfoHelper2.ComboBoxBinding<Sample, Norm>(Label, "Norm", this, NormDb, new object(), ControlType.FilteredComboBox)
                        },
                        Orientation = Orientation.Vertical
                    },
                };

            if (this.Expertise == null)
            {
                throw new Exception("Ekspertyza nie może być pusta!");
            }
            // Sixteen controls alternate between the OrderedDNA and ResultDNA checkboxes of each
            // species, in the order Cattle, Pig, Sheep, Hen, Horse, Turkey, Dog, Cat, so each
            // ordered box sits next to its result box.
            dialogInfo.Add(
                new ControlListInfo()
                {
                    Label1 = "Zamówiono",
                    Label2 = "Wyniki",
                    ControlType = GroupControlType.ConditionalCheckBox,
                    ControlList = new List<ControlInfo>()
                    {
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Cattle", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Cattle", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Pig", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Pig", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Sheep", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Sheep", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Hen", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Hen", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Horse", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Horse", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Turkey", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Turkey", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Dog", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Dog", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Cat", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Cat", this.Expertise.ResultDNA),

                    },
                    Orientation = Orientation.Horizontal
                });


            // OrderDate and IssuedDate bind to the Expertise, and MaxTimeSpan is chosen from
            // Expertise.MaxTimeSpanDb. IssuedDate feeds the from/to filter in FilterQuery1.
            dialogInfo.Add(
                            new ControlListInfo()
                            {
                                ControlType = GroupControlType.SingleControlList,
                                ControlList = new List<ControlInfo>()
                                {
                                    ControlInfoHelper.DatePickerDialogInfo<Expertise>(Expertise.Label, "OrderDate", this.Expertise),
                                    ControlInfoHelper.DatePickerDialogInfo<Expertise>(Expertise.Label, "IssuedDate", this.Expertise),
                                    ControlInfoHelper.RelationDialogInfo<Expertise, MaxTimeSpan>(Expertise.Label, "MaxTimeSpan", this.Expertise, Expertise.MaxTimeSpanDb),
                                },
                                Orientation = Orientation.Vertical
                            });


            // ControlId values prefixed "SampleEdit" keep these combos apart from the insert
            // dialog's "SampleInput" ones.
            dialogInfo.Add(
                            new ControlListInfo()
                            {
                                ControlType = GroupControlType.OptionsControl2,
                                Label1 = "Zlecający",
                                Label2 = "Instytucja zlecająca",
                                ControlList = new List<ControlInfo>()
                                {
                                    ControlInfoHelper2.StandardBinding<Sample>(Label, "RBtnCustomer", this, BindingMode.TwoWay, ControlType.RadioButton),
                                    ControlInfoHelper2.StandardBinding<Sample>(Label, "RBtnInstitution", this, BindingMode.TwoWay, ControlType.RadioButton),
                                    ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Customer", this.Expertise,
                                                                                        Expertise.PersonView1,
                                                                                        new Person(), ControlType.ComboBoxWithDialogI1,
                                                                                        new Person() {ControlId = "SampleEditCustomer" }, "SampleEditCustomer"),
                                    ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Institution", this.Expertise,
                                                                                        Expertise.InstitutionView1,
                                                                                        new Institution(), ControlType.ComboBoxWithDialogI2,
                                                                                        new Institution() {ControlId = "SampleEditInstitution" }, "SampleEditInstitution"),
                                },
                                Orientation = Orientation.Horizontal
                            });

                            // Defaults to read-only, and only a Controller gets an editable
                            // checkbox. Ticking that box sets Rating, which writes or removes the
                            // Controller's SamplePerson row.
                            var rtCtrlType = ControlType.CheckBoxReadOnly;
                            if (Permissions.Instance.UserGroup ==Permissions.Instance.ControlerGroupName)
                            {
                                rtCtrlType = ControlType.CheckBox;
                                
                            }
                            else if (Permissions.Instance.UserGroup == Permissions.Instance.UserGroupName || 
                                     Permissions.Instance.UserGroup == Permissions.Instance.AuthorGroupName)
                            {
                                rtCtrlType = ControlType.CheckBoxReadOnly;
                            }
            // Executor, Authorized and Note bind to the Expertise. Rating binds to this Sample,
            // with the RatingText display read-only beneath it.
            dialogInfo.Add(
               new ControlListInfo()
               {
                   ControlType = GroupControlType.SingleControlList,
                   ControlList = new List<ControlInfo>()
                   {
                       ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Executor", this.Expertise,
                                                                           Expertise.PersonView2,
                                                                           new Person(), ControlType.ComboBoxWithDialogI1,
                                                                              new Person() {ControlId = "SampleEditExecutor" }, "SampleEditExecutor"),

                       ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Authorized", this.Expertise,
                                                                           Expertise.PersonView3,
                                                                           new Person(), ControlType.ComboBoxWithDialogI1,
                                                                              new Person() {ControlId = "SampleEditAuthorized" },"SampleEditAuthorized"),

                       ControlInfoHelper2.ComboBoxBinding<Expertise, Note>(Expertise.Label, "Note", this.Expertise,Expertise.NoteDb, new Note(),ControlType.ComboBoxWithDialogI3,
                                                                           new Note() {ControlId = "SampleEditNote" },"SampleEditNote"),

                       //Rating by Controller/User/Administrator
                       ControlInfoHelper2.CheckBoxBinding<Sample>(Label, "Rating", this, rtCtrlType),
                       //Shows activities and responsible
                       ControlInfoHelper.TextReadOnlyDialogInfo<Sample>(Label, "RatingText",this),

                   },
                   Orientation = Orientation.Vertical
               }
            );

            return dialogInfo;
        }
        #endregion
        #region IDialog2 impl
        [NotMapped]
        Dictionary<DialogType, List<ControlListInfo>> IDialogBuilder3.DialogInfo
        {
            get
            {
                try
                {
                    // Builds both layouts at once. If either throws, for example with no
                    // Expertise, a message box is shown and the whole dictionary is null.
                    return new Dictionary<DialogType, List<ControlListInfo>>()
                    {
                        {DialogType.New,BuildInsertDialogBinding() },
                        { DialogType.Edit,BuildEditDialogBinding()},
                    };
                }
                catch(Exception e)
                {
                    MessageBox.Show(e.ToString());
                    return null;
                }
            
            }
        }

        List<ControlListInfo> BuildInsertDialogBinding()
        {
            // The same layout as the edit dialog, with the prefix "SampleInput" instead of
            // "SampleEdit", and without the Rating checkbox and RatingText.
            var dialogInfo = 
                new List<ControlListInfo>()
            {
                new ControlListInfo()
                {
                    ControlType = GroupControlType.SingleControlList,
                    ControlList = new List<ControlInfo>()
                    {
                        ControlInfoHelper.TextReadOnlyDialogInfo<Sample>(Label, "SampleId", this),
                        ControlInfoHelper.TextDialogInfo<Sample>(Label, "LGM", this),
                        ControlInfoHelper.TextDialogInfo<Sample>(Label, "CustomerId", this),
                        ControlInfoHelper.DatePickerDialogInfo<Sample>(Label, "AcceptanceDate", this),
                        ControlInfoHelper.DatePickerDialogInfo<Sample>(Label, "PreparationDate", this),
                        ControlInfoHelper.DatePickerDialogInfo<Sample>(Label, "LabTestDate", this),
                    },
                    Orientation = Orientation.Vertical
                },
                new ControlListInfo()
                {
                    Label1 = Label["Type"],
                    ControlType = GroupControlType.SingleControlList,
                    ControlList = new List<ControlInfo>()
                    {
                        ///Type false = meat
                        ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "Type", true, "IsFodder", this),
                        ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "Type", false, "IsMeat", this),
                    },
                    Orientation = Orientation.Horizontal
                },
                new ControlListInfo()
                {
                    Label1 = Label["State"],
                    ControlType = GroupControlType.SingleControlList,
                    ControlList = new List<ControlInfo>()
                    {
                        ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "State", true, "StateOk", this),
                        ControlInfoHelper.RadioButtonDialogInfo<Sample>(Label, "State", false, "StateNotOk", this),
                    },
                    Orientation = Orientation.Horizontal
                },
                new ControlListInfo()
                {
                    ControlType = GroupControlType.SingleControlList,
                    ControlList = new List<ControlInfo>()
                    {
                        
                        ControlInfoHelper.TextDialogInfo<Sample>(Label, "ProtocolNr", this),
                        ControlInfoHelper2.ComboBoxViewBinding<Sample>(Label, "Sampler", this, Expertise.PersonView4, new Person(), ControlType.ComboBoxWithDialogI1,
                                                                            new Person() { ControlId = "SampleInputSampler" }, "SampleInputSampler"),
                        ControlInfoHelper2.ComboBoxBinding<Sample, Norm>(Label, "Norm", this, NormDb, new object(), ControlType.FilteredComboBox)
                    },
                    Orientation = Orientation.Vertical
                },
            };

            if (this.Expertise == null)
            {
                // The same requirement as the edit layout: an insert dialog cannot be built
                // without an Expertise.
                throw new Exception("Ekspertyza nie może być pusta!");
            }
            dialogInfo.Add(
                new ControlListInfo()
                {
                    Label1 = "Zamówiono",
                    Label2 = "Wyniki",
                    ControlType = GroupControlType.ConditionalCheckBox,
                    ControlList = new List<ControlInfo>()
                    {
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Cattle", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Cattle", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Pig", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Pig", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Sheep", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Sheep", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Hen", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Hen", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Horse", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Horse", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Turkey", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Turkey", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Dog", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Dog", this.Expertise.ResultDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<OrderedDNA>(OrderedDNA.Label, "Cat", this.Expertise.OrderedDNA),
                        ControlInfoHelper.CheckBoxDialogInfo<ResultDNA>(ResultDNA.Label, "Cat", this.Expertise.ResultDNA),

                    },
                    Orientation = Orientation.Horizontal
                });


            dialogInfo.Add(
                            new ControlListInfo()
                            {
                                ControlType = GroupControlType.SingleControlList,
                                ControlList = new List<ControlInfo>()
                                {
                                    ControlInfoHelper.DatePickerDialogInfo<Expertise>(Expertise.Label, "OrderDate", this.Expertise),
                                    ControlInfoHelper.DatePickerDialogInfo<Expertise>(Expertise.Label, "IssuedDate", this.Expertise),
                                    ControlInfoHelper.RelationDialogInfo<Expertise, MaxTimeSpan>(Expertise.Label, "MaxTimeSpan", this.Expertise, Expertise.MaxTimeSpanDb),
                                },
                                Orientation = Orientation.Vertical
                            });


            dialogInfo.Add(
                            new ControlListInfo()
                            {
                                ControlType = GroupControlType.OptionsControl2,
                                Label1 = "Zlecający",
                                Label2 = "Instytucja zlecająca",
                                ControlList = new List<ControlInfo>()
                                {
                                    ControlInfoHelper2.StandardBinding<Sample>(Label, "RBtnCustomer", this, BindingMode.TwoWay, ControlType.RadioButton),
                                    ControlInfoHelper2.StandardBinding<Sample>(Label, "RBtnInstitution", this, BindingMode.TwoWay, ControlType.RadioButton),
                                    ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Customer", this.Expertise,
                                                                                        Expertise.PersonView1,
                                                                                        new Person(), ControlType.ComboBoxWithDialogI1,
                                                                                        new Person() { ControlId = "SampleInputCustomer" }, "SampleInputCustomer"),
                                    ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Institution", this.Expertise,
                                                                                        Expertise.InstitutionView1,
                                                                                        new Institution(), ControlType.ComboBoxWithDialogI2,
                                                                                        new Institution() { ControlId = "SampleInputInstitution" }, "SampleInputInstitution"),
                                },
                                Orientation = Orientation.Horizontal
                            });

            // The last insert group stops after the Note combo, so a new sample cannot be rated
            // from this dialog.
            dialogInfo.Add(
               new ControlListInfo()
               {
                   ControlType = GroupControlType.SingleControlList,
                   ControlList = new List<ControlInfo>()
                   {

                       ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Executor", this.Expertise,
                                                                           Expertise.PersonView2,
                                                                           new Person(), ControlType.ComboBoxWithDialogI1,
                                                                           new Person() { ControlId = "SampleInputExecutor" }, "SampleInputExecutor"),
                       ControlInfoHelper2.ComboBoxViewBinding<Expertise>(Expertise.Label, "Authorized", this.Expertise,
                                                                           Expertise.PersonView3,
                                                                           new Person(), ControlType.ComboBoxWithDialogI1,
                                                                           new Person() { ControlId = "SampleInputAuthorized" }, "SampleInputAuthorized"),

                       ControlInfoHelper2.ComboBoxBinding<Expertise, Note>(Expertise.Label, "Note", this.Expertise, Expertise.NoteDb, new Note(), ControlType.ComboBoxWithDialogI3,
                                                                           new Note() { ControlId = "SampleInputNote" }, "SampleInputNote"),

                   },
                   Orientation = Orientation.Vertical
               }
            );



            return dialogInfo;
        }
        #endregion
        [NotMapped]
        public List<CommandInput> Commands
        {
            get
            {
                // Every instance returns the same static list, so a change to it is seen by all
                // samples.
                return Commands2;
            }
        }

        public static void ResetDictNavi(Sample obj)
        {
            // Runs on the live object, so the caller loses these navigation references. Keep any
            // reference to the Expertise before calling this, as the insert and update commands
            // do.
            if (obj.Norm != null)
            {
                obj.NormId = obj.Norm.Id;
                obj.Norm = null;
            }

            if (obj.Sampler != null)
            {
                obj.SamplerId = obj.Sampler.PersonId;
                obj.Sampler = null;
            }

            if (obj.Expertise != null)
            {
                // Sample holds no Expertise key, so the link is dropped without copying any id.
                obj.Expertise = null;
            }
        }

        #region Save


        #region Save Toolbar

        /// <summary>
        /// Predicate - boolean expression to determine whether to execute command or not
        /// </summary>
        /// <returns></returns>
        static bool CanInsertToolbar()
        {
            // Always returns true, so the toolbar insert command is always enabled.
            return true;
        }
        /// <summary>
        /// Actual command to execute - creates record in database Sample
        /// </summary>
        public static async Task InsertToolbarAsync()
        {
            /// Here we create Sample record
            try
            {
                // Inserts an empty Sample and a new empty Expertise. The Sample is logged inside
                // the context, the Expertise is inserted only after the context is closed, and
                // refresh code 1 runs last.
                var obj = new Sample();
                obj.Expertise = new Expertise();
                // exp must be taken before ResetDictNavi sets obj.Expertise to null, or the
                // Expertise could no longer be reached.
                var exp = obj.Expertise;
                // Breaks the back-reference so that later writes of the Expertise do not carry the
                // Sample along.
                exp.Sample = null;

                IDbService dal = new DbService();
                using (var ctx = new SICtx())
                {
                    ResetDictNavi(obj);

                    // SampleId must be set before the insert; this call reads the current maximum
                    // id in a separate context.
                    obj.AutoGenerateNewLGM();

                    /// Each insert type of command has to be preceded by generateSampleId method
                    await dal.InsertAsync(obj, ctx);


                    /// solving identity relation problem
                    exp.SampleId = obj.SampleId;
                    // The database log entry uses the code "I" for insert, which is written only
                    // after the Sample insert has completed.
                    await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, obj, "I");
                }
                Loging.Log(SIGlobal.Logger, "Sample I", obj);

                // The Expertise is inserted last, after exp.SampleId has been set to the new
                // Sample's id.
                await Expertise.InsertAsync(exp);

                /// Refresh views related to command
                await RefreshUIAfterCmdAsync(Commands2, 1);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Predicate - boolean expression to determine whether to execute command or not
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        static bool CanInsert(Sample obj)
        {
            // Always returns true, so the insert command is enabled whatever Sample it receives.
            return true;
        }
        #endregion
        /// <summary>
        /// Actual command to execute - creates record in database Sample
        /// </summary>
        /// <param name="obj"></param>
        public static async Task InsertAsync(Sample obj)
        {
            /// Here we create Sample record
            try
            {
                // Requires obj.Expertise. A null Expertise throws on the next line, and the error
                // is shown in a message box before anything is written.
                var exp = obj.Expertise;
                exp.Sample = null;

                IDbService dal = new DbService();
                using (var ctx = new SICtx())
                {
                    ResetDictNavi(obj);

                    obj.AutoGenerateNewLGM();

                    /// Each insert type of command has to be preceded by generateSampleId method
                    await dal.InsertAsync(obj, ctx);


                    /// solving identity relation problem
                    exp.SampleId = obj.SampleId;
                    // Unlike InsertToolbarAsync, the Expertise is inserted inside the using block,
                    // and both objects are logged there.
                    await Expertise.InsertAsync(exp);
                    await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, obj, "I");
                    await Loging.LogDbAsync<Expertise, RecordLog>(dal, ctx, exp, "I");

                }
                Loging.Log(SIGlobal.Logger, "Sample I", obj);
                Loging.Log(SIGlobal.Logger, "Expertise I", exp);

                /// Refresh views related to command
                await RefreshUIAfterCmdAsync(Commands2, 1);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        #endregion
        #region Update Command
        /// <summary>
        /// 
        /// </summary>
        /// <param name="obj"></param>
        static bool CanUpdate(object obj)
        {
            // Always returns true, so updates are never blocked here.
            return true;
        }

        public static async Task UpdateAsync(object param)
        {
            try
            {
                var obj = (Sample)param;
                // The Expertise is updated first, because ResetDictNavi below sets obj.Expertise
                // to null. Running the two steps the other way round would lose the reference.
                if (obj.Expertise != null)
                {
                    obj.Expertise.Sample = null;
                    await Expertise.UpdateAsync(obj.Expertise);
                }

                IDbService dal = new DbService();
                using (var ctx = new SICtx())
                {
                    ResetDictNavi(obj);
                    // Saves the Sample after its navigations are cleared, so only the key columns
                    // NormId and SamplerId carry those links.
                    await dal.UpdateAsync(obj, ctx);

                    await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, obj, "U");
                }
                Loging.Log(SIGlobal.Logger, "Sample U", obj);

                // Refresh code 2 matches the update entry's position in Commands2.
                await RefreshUIAfterCmdAsync(Commands2, 2);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        #endregion
        #region Delete Command
        /// <summary>
        /// 
        /// </summary>
        /// <param name="param"></param>
        static bool CanDelete(object param)
        {
            // Always returns true, so deletes are never blocked here.
            return true;
        }

        public static async Task DeleteAsync(object param)
        {
            try
            {
                var obj = (Sample)param;

                IDbService dal = new DbService();
                // The Expertise is deleted before the Sample. Errors in this method become a red
                // popup titled "Nie można usunąć" with the exception chain in reverse order.
                if (obj.Expertise != null)
                {
                    await Expertise.DeleteAsync(obj.Expertise);
                }
                // The inner DeleteAsync catches its own errors and shows them in a message box, so
                // those errors never reach the popup here.
                await DeleteAsync(obj, dal);

                await RefreshUIAfterCmdAsync(Commands2, 3);
            }
            catch (Exception e)
            {
                var showCustomPopupRed = SIGlobal.Container.Resolve<IEventAggregator>().GetEvent<ConfirmationPopup.ShowCustomPopupRed>();
                Confirmation confirmation = new Confirmation();
                confirmation.Title = "Nie można usunąć";
                confirmation.Content = Tool.AggregateExceptionToStringReverse(e);

                showCustomPopupRed.Publish(confirmation);
            }
        }

        static async Task DeleteAsync(Sample obj, IDbService dal)
        {
            try
            {
                using (var ctx = new SICtx())
                {

                    // The row is read again by SampleId in a fresh context. If no row matches,
                    // nothing is deleted or logged, and no error is raised.
                    var result = ctx.Sample.FirstOrDefault(o => o.SampleId == obj.SampleId);
                    if (result != null)
                    {
                        ResetDictNavi(result);
                        await dal.DeleteAsync(result, ctx);

                        await Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, result, "D");

                        Loging.Log(SIGlobal.Logger, "Sample D", result);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        #endregion

        #region ILogDb impl
        /// <summary>
        /// The configured connection-string name with "name=" removed, so "name=X" gives "X".
        /// </summary>
        public string DbName { get { return Tool.RemoveFromString(ConfigCtx.cnStrNm, "name="); } }
        #endregion
        #region ILogText impl
        /// <summary>
        /// 
        /// Evey property in not null will be appended.
        /// </summary>
        [NotMapped]
        public string LogText
        {
            get
            {
                try
                {
                    // Any error while building the text gives a message box and a null log text.
                    return SampleToText();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    return null;
                }
            }
        }
        /// <summary>
        /// 
        /// 
        /// </summary>
        /// <param name="withId">Display object Id?</param>
        /// <param name="relWithId">Display relative Ids of object?</param>
        /// <returns></returns>
        string SampleToOneLine(bool withId = true, bool relWithId = true)
        {
            try
            {
                var sb = new StringBuilder();
                // The output is wrapped as "Próbka : [ ... ]", and outer whitespace is trimmed.
                sb.AppendFormat("Próbka : [ ");
                if (withId) AppendInt(Label, "Id", sb, SampleId);
                AppendInt(Label, "LGM", sb, SampleId);

                sb.AppendFormat(" ]");
                return sb.ToString().Trim();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }
        /// <summary>
        /// 
        /// Evey property in not null will be appended.
        /// </summary>
        /// <param name="withId">Display object Id?</param>
        /// <param name="relWithId">Display relative Ids of object?</param>
        /// <returns></returns>
        string SampleToText(bool withId = true, bool relWithId = true)
        {

            try
            {
                var sb = new StringBuilder();
                // Columns are appended in a fixed order after the "Próbka=" prefix. LGM, Rating
                // and RatingText are not included. Norm and Sampler can show their ids, and
                // Expertise never shows one.
                sb.AppendFormat("Próbka=");
                AppendInt(Label, "SampleId", sb, SampleId);
                AppendString(Label, "CustomerId", sb, CustomerId);
                this.AppendNullable(Label, "AcceptanceDate", sb, AcceptanceDate);
                this.AppendNullable(Label, "PreparationDate", sb, PreparationDate);
                this.AppendNullable(Label, "LabTestDate", sb, LabTestDate);
                this.AppendNullable(Label, "Type", sb, Type);
                this.AppendNullable(Label, "IsMeat", sb, IsMeat);
                this.AppendNullable(Label, "IsFodder", sb, IsFodder);
                AppendString(Label, "ProtocolNr", sb, ProtocolNr);
                this.AppendNullable(Label, "State", sb, State);
                this.AppendRelation(Label, "Norm", sb, NormId, Norm, relWithId);
                this.AppendRelation(Label, "Sampler", sb, SamplerId, Sampler, relWithId);
                this.AppendRelation(Label, "Expertise", sb, null, Expertise, false);

                return sb.ToString().Trim();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }
        #endregion

        #region overrides
        public override string ToString()
        {
            // Shows only the numeric SampleId. Equals and GetHashCode both depend on this.
            return SampleId.ToString();
        }
        public override bool Equals(object obj)
        {
            // Two samples are equal when their SampleId strings match; no other field is compared.
            return obj != null && this.ToString().Equals(obj.ToString());
        }
        /// <summary>
        /// The hash follows SampleId. AutoGenerateNewLGM changes SampleId, so put a sample into a
        /// hashed collection only after its id is final.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        #endregion
    }
}
