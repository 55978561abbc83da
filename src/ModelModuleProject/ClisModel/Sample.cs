/*
 * Models one laboratory sample of an Animal as a database entity, with lab-number generation,
 * duplicate detection, in-place editing, text renderings and WPF validation. Each database method
 * opens and disposes its own ClisCtx and matches rows by LabNr or by the animal's IdStr. Before an
 * add, IsNewDataAsync checks for an exact duplicate through IsDuplicateAsync and, if one exists,
 * asks the user, throwing unless the answer is Yes. Equality and hashing rest on LabNr plus Id via
 * ToString, while duplicate checks compare FullText, BodyText or ToStringForDuplicate. Commands,
 * filters and import header services are static and shared by every instance.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;
using Xceed.Wpf.Toolkit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText, IDataErrorInfo, IStringTableConverter,
    IDbQueryForMaster<Sample>, IDbQuery<Sample>, IInteractions<Sample>, IGroupInteractions<List<Sample>>, IDialogBuilder,
    ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>,
    ISlave<Test>, ISlave<Animal>, ITypeStatus, IFilter, IViewResource
    {
        #region Public Properties

        /// <summary>
        /// Messages returned by ValidateDates, one per date rule; the first rule that fails decides
        /// which single message the CollectionDate validation reports.
        /// </summary>
        public static readonly string Admission_Before_Collection_Error = "Przyjęto przed pobraniem!";
        public static readonly string Isolation_Before_Collection_Error = "Izolowano przed pobraniem!";
        public static readonly string Isolation_Before_Addmission_Error = "Izolowano przed przyjęciem!";
        /// <summary>
        /// Names checked by IsValid; each must match a case in GetValidationError, or it adds no
        /// check at all.
        /// </summary>
        static readonly string[] ValidatedProperties = { "LabNr", "CollectionDate" };
        /// <summary>
        /// Static, so one header service instance per import layout is created when the class first
        /// initializes and is shared by every sample.
        /// </summary>
        public static IHeaderService import0Headers = new SampleImport0Headers();
        public static IHeaderService import1Headers = new SampleImport1Headers();
        public static IHeaderService import2Headers = new SampleImport2Headers();
        public static IHeaderService import3Headers = new SampleImport3Headers();
        public static readonly string Name = nameof(Sample);
        [NotMapped]
        public static List<CommandInput> Commands2 = new List<CommandInput>();
        [NotMapped]
        public static AsyncDelegateCommand InsertCommand2 = new AsyncDelegateCommand(CrudCommandHandlerAsync, CanInsert2);
        [NotMapped]
        public static AsyncDelegateCommand UpdateCommand2 = new AsyncDelegateCommand(UniversalUpdateAsync, CanUpdate2);
        [NotMapped]
        public static AsyncDelegateCommand DeleteCommand2 = new AsyncDelegateCommand(UniversalDeleteAsync, CanDelete2);
        /// <summary>
        /// Static filter state, shared across all samples and views rather than held per instance.
        /// </summary>
        public static List<SampleFilter> filters = new List<SampleFilter>();
        public static SampleFilter filter = new SampleFilter();

        #endregion Public Properties

        #region Private Fields

        /// <summary>
        /// Read once, when the class initializes, from the lookup types' Names lists.
        /// </summary>
        private static List<string> sampleTypes = SampleType.Names;
        private static List<string> sampleStatuses = SampleStatus.Names;
        private static List<string> sampleQuantities = Quantity.Names;
        private static List<SampleType> typesDb;
        private static List<SampleStatus> statusDb;
        private static List<Quantity> quantityDb;
        private static double defaultWidth;

        private int id;
        private string labNr;
        private DateTime? admissionDate;
        private DateTime? collectionDate;
        private DateTime? isolationDate;
        private DateTime? deadlineDate;
        private string note;
        private string nr;
        private double? dNAConcentration;
        private double? nr260280ing;
        private bool? isIzollatOk;
        private bool? isTested;
        /// <summary>
        /// Each lookup is held as a foreign-key id plus its object; the Case helpers used by Edit
        /// keep each pair in step.
        /// </summary>
        private int? sampleTypeId;
        private SampleType sampleType;
        private int? quantityId;
        private Quantity quantity;
        private int? izollatQuantityId;
        private Quantity izollatQuantity;
        private int? sampleStatusId;
        private SampleStatus sampleStatus;
        private int animalId;
        private Animal animal;
        private List<Test> tests;

        #endregion Private Fields

        /// <summary>
        /// Copies identity, lab number, dates, measurements and the lookup and Animal references
        /// into a new Sample; DeadlineDate, the foreign-key ids and Tests are not set here. Because
        /// Id and LabNr are copied, the copy Equals the original.
        /// </summary>
        public object Clone()
        {
            Sample sample = new Sample()
            {
                Id = this.Id,
                LabNr = this.LabNr,
                Nr = this.Nr,
                CollectionDate = this.CollectionDate,
                AdmissionDate = this.AdmissionDate,
                IsolationDate = this.IsolationDate,
                Note = this.Note,
                DNAConcentration = this.DNAConcentration,
                nr260280 = this.nr260280,
                IsTested = this.IsTested,
                IsIzolatOk = this.IsIzolatOk,
                Quantity = this.Quantity,
                IzolatQuantity = this.IzolatQuantity,
                SampleType = this.SampleType,
                Animal = this.Animal,
            };
            return sample;
        }

        public bool IsNew()
        {
            // Each check opens its own ClisCtx and disposes it on return, so the answer reflects
            // the database at that moment.
            using (var ctx = new ClisCtx())
            {
                var item = new Sample();
                // Only LabNr is compared, so a stored sample with the same lab number counts as
                // existing whatever its other fields hold.
                var result = item.QueryAll(ctx).Where(a => a.LabNr == this.LabNr);
                var count = result.Count();
                if (count == 0) return true;
                return false;
            }
        }

        public async Task<bool> IsNewAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var item = new Sample();
                var result = item.QueryAll(ctx).Where(a => a.LabNr == this.LabNr);
                // CountAsync runs the count on the database and frees the caller while it waits.
                var count = await result.CountAsync();
                if (count == 0) return true;
                return false;
            }
        }

        /// <summary>
        /// An exact duplicate is one stored sample with this LabNr whose FullText equals this
        /// sample's FullText.
        /// </summary>
        public bool IsDuplicate()
        {
            using (var ctx = new ClisCtx())
            {
                var item = new Sample();
                var result = item.QueryAll(ctx).Where(a => a.LabNr == this.LabNr);
                var resultList = result.ToList();
                // More than one row with a single LabNr is treated as a broken rule and thrown
                // rather than resolved.
                if (resultList.Count > 1) throw new Exception("More then one Sample with id" + this.LabNr + "in database!");
                if (resultList.Count == 1)
                {
                    // FullText covers every displayed field, so a stored sample with the same
                    // LabNr but, for example, a different Note gives false.
                    if (resultList[0].FullText == this.FullText)
                        return true;
                }
                return false;
            }
        }

        public async Task<bool> IsDuplicateAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var item = new Sample();
                var result = item.QueryAll(ctx).Where(a => a.LabNr == this.LabNr);
                var resultList = await result.ToListAsync();
                if (resultList.Count > 1) throw new Exception("More then one Sample with id" + this.LabNr + "in database!");
                if (resultList.Count == 1)
                {
                    if (resultList[0].FullText == this.FullText)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Entry point before adding: a sample that is not an exact duplicate passes straight
        /// through with true; an exact duplicate needs the user's consent from IsNewDataStep2Async.
        /// </summary>
        public async Task<bool> IsNewDataAsync()
        {
            var IsDuplicateResult = await IsDuplicateAsync();
            if (IsDuplicateResult)
            {
                var result = await IsNewDataStep2Async();
                return result;
            }
            return true;
        }

        public async Task<bool> IsNewDataStep2Async()
        {
            string message = "Proba o takim samym numerze labolatoryjnym juz istnieje! Czy mimo tego dodac?";
            string caption = "Uwaga";
            MessageBoxButton buttons = MessageBoxButton.YesNo;
            var msgbox = WpfTools.CreateCustomMessageBox(message, caption, buttons);
            // Waits for the user's answer; only Yes lets the add go on.
            var result = await msgbox.ShowMessageBoxInTaskAsync();
            if (result == MessageBoxResult.Yes)
            {
                return true;
            }
            else if (result == MessageBoxResult.No)
            {
                // A No answer is reported by throwing, not by returning false, so callers must
                // catch to learn the user declined; any other result also throws.
                throw new Exception("Proba o takim samym numerze labolatoryjnym juz istnieje! Nie dodano");
            }
            else
            {
                throw new Exception("Stan nieokreslony");
            }
        }

        /// <summary>
        /// Looks for a stored sample of the same animal with identical BodyText; BodyText leaves
        /// out LabNr, so a sample under a new lab number but with the same data counts as a
        /// duplicate. this.Animal must be set.
        /// </summary>
        public bool IsDuplicateStep1()
        {
            using (var ctx = new ClisCtx())
            {
                var item = new Sample();
                // The match follows the Animal navigation inside the query and compares the
                // animal's IdStr, not AnimalId.
                var result = item.QueryAll(ctx).Where(a => a.Animal.IdStr == this.Animal.IdStr);
                var resultList = result.ToList();

                foreach (var item1 in resultList)
                {
                    if (item1.BodyText == this.BodyText)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Computes the next lab number as one more than the highest numeric part of the stored
        /// LabNr values.
        /// </summary>
        public int NextIdNr()
        {
            int result = 0;

            using (var ctx = new ClisCtx())
            {
                // An empty table starts numbering at 1, so the first generated lab number is SPG1.
                if (ctx.Samples == null) result = 1;
                else if (ctx.Samples.Count() == 0)
                {
                    result = 1;
                }

                else
                {
                    // Drops the first three characters of each LabNr; every stored LabNr must be
                    // longer than three characters and hold only digits after them, or Substring
                    // or int.Parse throws.
                    var result1 = ctx.Samples.Select(sample => sample.LabNr.Substring(3, sample.LabNr.Length - 3)).
                        ToList();
                    // The maximum is taken over numbers, not strings: "SPG41" and "SPG7" give 41
                    // and 7, so the result is 42, where string ordering would have picked "7".
                    var result2 = result1.Select(nr => int.Parse(nr)).Max();

                    result = result2 + 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Numbering reads only saved rows, so samples numbered before any of them is saved receive
        /// the same LabNr.
        /// </summary>
        public void IdString()
        {
            this.IdString(NextIdNr());
        }

        public void IdString(int nr)
        {
            // Prefix plus number with no padding: 42 gives "SPG42", which fits the LabNr pattern
            // of three letters followed by digits.
            this.LabNr = "SPG" + nr;
        }

        public void IdString(string idStr)
        {
            this.LabNr = idStr;
        }

        public string ReadIdStr
        {
            get { return LabNr; }
        }

        public Func<Sample, bool> IdStringPredicate(string idStr)
        {
            return item => item.LabNr == idStr;
        }

        /// <summary>
        /// The lambda captures this, not the current LabNr, so it compares against whatever LabNr
        /// holds when the predicate runs.
        /// </summary>
        public Func<Sample, bool> IdStringPredicate()
        {
            return item => item.LabNr == this.LabNr;
        }

        /// <summary>
        /// Compares the ToStringForDuplicate keys, which leave out Id, LabNr, IsTested and
        /// DeadlineDate, so records under different lab numbers can count as equal.
        /// </summary>
        public bool EqualsForDuplicate(Sample item)
        {
            var str1 = this.ToStringForDuplicate();
            var str2 = item.ToStringForDuplicate();
            return str1 == str2;
        }

        public string ToStringForDuplicate()
        {
            // Animal must be set; its IdStr leads the key, so the keys of samples whose animals
            // differ in IdStr start differently.
            var animal = Animal.IdStr;
            var nr = string.Format("{0} ", Nr);
            // Dates keep day, month and year only, so the time of day never affects the match; "/"
            // in a custom format writes the culture's date separator, and a missing date writes
            // "null".
            var collectionDate = CollectionDate.HasValue ? string.Format("{0:d/M/yyyy} ", CollectionDate) + " " : "null" + " ";
            var admissionDate = AdmissionDate.HasValue ? string.Format("{0:d/M/yyyy} ", AdmissionDate) + " " : "null" + " ";
            var isolationDate = IsolationDate.HasValue ? string.Format("{0:d/M/yyyy} ", IsolationDate) + " " : "null" + " ";
            // Other null values format as empty strings; the extra spaces they leave are collapsed
            // below.
            var dNAConcentration = string.Format("{0} ", DNAConcentration);
            var nr260280 = string.Format("{0} ", this.nr260280);
            var isIzolatOk = string.Format("{0} ", IsIzolatOk);
            var quantity = string.Format("{0} ", Quantity);
            var izolatQuantity = string.Format("{0} ", IzolatQuantity);
            var sampleType = string.Format("{0} ", SampleType);
            var note = string.Format("{0} ", Note);

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0} ", animal);
            builder.AppendFormat("{0} ", nr);
            builder.AppendFormat("{0} ", collectionDate);
            builder.AppendFormat("{0} ", admissionDate);
            builder.AppendFormat("{0} ", isolationDate);
            builder.AppendFormat("{0} ", dNAConcentration);
            builder.AppendFormat("{0} ", nr260280);
            builder.AppendFormat("{0} ", isIzolatOk);
            builder.AppendFormat("{0} ", quantity);
            builder.AppendFormat("{0} ", izolatQuantity);
            builder.AppendFormat("{0} ", sampleType);
            builder.AppendFormat("{0} ", note);
            var result = builder.ToString().Trim();

            // Collapses every run of whitespace, including line breaks inside Note, to one space,
            // so "a  b" and "a b" give the same key.
            result = Regex.Replace(result, @"\s+", " ");
            return result;
        }

        /// <summary>
        /// Copies editable values from sample onto this entity in place, leaving Id, Animal,
        /// AnimalId, DeadlineDate and Tests as they are.
        /// </summary>
        public void Edit(Sample sample)
        {
            this.LabNr = sample.LabNr;
            this.Nr = sample.Nr;
            this.CollectionDate = sample.CollectionDate;
            this.AdmissionDate = sample.AdmissionDate;
            this.IsolationDate = sample.IsolationDate;
            this.DNAConcentration = sample.DNAConcentration;
            this.nr260280 = sample.nr260280;
            this.Note = sample.Note;
            this.IsTested = sample.IsTested;
            this.IsIzolatOk = sample.IsIzolatOk;
            // Lookups go through the Case helpers, which keep object and id together; a null
            // lookup on sample leaves this one unchanged, so Edit cannot clear a lookup.
            this.IzolatQuantityCase(sample);
            this.QuantityCase(sample);
            this.SampleTypeCase(sample);
        }

        /// <summary>
        /// Example: this has no SampleType and sample's has Id 4, so the first block takes the
        /// object and Id 4 and the second condition is then false. If this held Id 2 instead, only
        /// the second block runs and replaces object and id.
        /// </summary>
        private void SampleTypeCase(Sample sample)
        {
            if (sample.SampleType != null)
            {
                if (this.SampleType == null)
                {
                    this.SampleType = sample.SampleType;
                    this.SampleTypeId = sample.SampleType.Id;
                }
                // Also catches a lookup object that is already set while its id is still null.
                if (this.SampleTypeId != sample.SampleType.Id || this.SampleTypeId == null)
                {
                    this.SampleType = null;
                    this.SampleType = sample.SampleType;
                    this.SampleTypeId = sample.SampleType.Id;
                }
            }
        }

        private void QuantityCase(Sample sample)
        {
            if (sample.Quantity != null)
            {
                if (this.Quantity == null)
                {
                    this.Quantity = sample.Quantity;
                    this.QuantityId = sample.Quantity.Id;
                }
                if (this.QuantityId != sample.Quantity.Id || this.QuantityId == null)
                {
                    this.Quantity = null;
                    this.Quantity = sample.Quantity;
                    this.QuantityId = sample.Quantity.Id;
                }
            }
        }

        private void IzolatQuantityCase(Sample sample)
        {
            if (sample.IzolatQuantity != null)
            {
                if (this.IzolatQuantity == null)
                {
                    this.IzolatQuantity = sample.IzolatQuantity;
                    this.IzolatQuantityId = sample.IzolatQuantity.Id;
                }
                if (this.IzolatQuantityId != sample.IzolatQuantity.Id || this.IzolatQuantityId == null)
                {
                    this.IzolatQuantity = null;
                    this.IzolatQuantity = sample.IzolatQuantity;
                    this.IzolatQuantityId = sample.IzolatQuantity.Id;
                }
            }
        }

        /// <summary>
        /// Any failure while building the text shows the exception in a message box and returns
        /// null; Equals and GetHashCode rely on this result.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return ToString02();
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
                return null;
            }
        }

        private string ToString01()
        {
            if (LabNr.HasLetters()) return "";

            string trimedString = LabNr.Trim();
            string replaceWhiteSpaceWithString = Tool.ReplaceWhiteSpaceWithString(trimedString, "");
            return replaceWhiteSpaceWithString;
        }

        private string ToString02()
        {
            // A LabNr of letters alone, or empty (HasLetters), gives an empty string; Equals and
            // GetHashCode are built on this result. A sample
            // with no LabNr yet (an imported one while it is read) counts as an empty LabNr.
            if ((LabNr ?? "").HasLetters()) return "";
            // When the check above does not return, Id is appended to LabNr: "SPG12" with Id 7
            // gives "SPG127", and an unsaved sample with Id 0 gives "SPG120".
            string trimedString = (LabNr + Id).Trim();
            string replaceWhiteSpaceWithString = Tool.ReplaceWhiteSpaceWithString(trimedString, "");
            return replaceWhiteSpaceWithString;
        }

        /// <summary>
        /// Equality is plain text equality of the two ToString results, so obj's type is not
        /// checked; a null obj ends in the catch and gives false after a message box.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                string str1 = this.ToString();
                string str2 = obj.ToString();
                return str1 == str2;
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Built from LabNr and Id, so changing either while the sample is held in a hash set or
        /// used as a dictionary key changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        #region Display

        /// <summary>
        /// Field order is fixed here and formatting is left to the ModelTool helpers; IsDuplicate
        /// compares this string, so adding a field here changes what counts as an exact duplicate.
        /// </summary>
        [NotMapped]
        public string FullText
        {
            get
            {
                var builder = new StringBuilder();
                ModelTool.PrintStringOrNull(builder, LabNr);
                ModelTool.PrintStringOrNull(builder, Nr);
                ModelTool.PrintDictionaryOrNull(builder, SampleType);
                ModelTool.PrintDictionaryOrNull(builder, Quantity);
                ModelTool.PrintDictionaryOrNull(builder, IzolatQuantity);
                ModelTool.PrintNullableOrNull(builder, CollectionDate);
                ModelTool.PrintNullableOrNull(builder, AdmissionDate);
                ModelTool.PrintNullableOrNull(builder, IsolationDate);
                ModelTool.PrintNullableOrNull(builder, DeadlineDate);
                ModelTool.PrintNullableOrNull(builder, DNAConcentration);
                ModelTool.PrintNullableOrNull(builder, nr260280);
                ModelTool.PrintStringOrNull(builder, Note);
                return builder.ToString().Trim();
            }
        }

        /// <summary>
        /// The twelve labels follow FullText's field order, one per line, so the two can be shown
        /// side by side.
        /// </summary>
        [NotMapped]
        public string FullTextLabel
        {
            get
            {
                try
                {
                    StringBuilder builder = new StringBuilder();
                    builder.AppendFormat("{0}{1}", "LabNr:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Nr:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Type:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Quantity:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Isol.Quant.:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Collection:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Admission:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Isolation:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Deadline:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "DNAConc.:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "nr260280:", Environment.NewLine);
                    builder.AppendFormat("{0}{1}", "Note:", Environment.NewLine);
                    return builder.ToString().Trim();
                }
                catch (Exception e)
                {
                    System.Windows.MessageBox.Show(e.ToString());
                    return null;
                }
            }
        }

        /// <summary>
        /// Lists only the values that are set, one per line, with no labels; LabNr, IsolationDate
        /// and nr260280 are left out, and dates use default formatting with time. IsDuplicateStep1
        /// compares this text.
        /// </summary>
        [NotMapped]
        public string BodyText
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (!String.IsNullOrWhiteSpace(Nr))
                    builder.AppendFormat("{1}{0}", Environment.NewLine, Nr);
                if (SampleType != null)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, SampleType);
                if (Quantity != null)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, Quantity);
                if (IzolatQuantity != null)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, IzolatQuantity);
                if (CollectionDate.HasValue)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, CollectionDate);
                if (AdmissionDate.HasValue)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, AdmissionDate);
                if (DeadlineDate.HasValue)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, DeadlineDate);
                if (DNAConcentration.HasValue)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, DNAConcentration);
                if (Note != null)
                    builder.AppendFormat("{1}{0}", Environment.NewLine, Note);
                return builder.ToString().Trim();
            }
        }

        #endregion Display

        #region Log

        /// <summary>
        /// Writes "name: value, " pairs, AnimalId and LabNr always and the rest only when set; Trim
        /// removes the final space but leaves the trailing comma.
        /// </summary>
        [NotMapped]
        public string LogText
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("AnimalId: {0}, ", AnimalId);
                builder.AppendFormat("LabNr: {0}, ", LabNr);
                if (!String.IsNullOrWhiteSpace(Nr)) builder.AppendFormat("Nr: {0}, ", Nr);
                if (SampleTypeId.HasValue)
                {
                    builder.AppendFormat("SampleTypeId: {0}, ", SampleTypeId);
                }
                if (SampleType != null)
                {
                    builder.AppendFormat("SampleType: {0}, ", SampleType);
                }
                if (QuantityId.HasValue)
                {
                    builder.AppendFormat("QuantityId: {0}, ", QuantityId);
                }
                if (Quantity != null)
                {
                    builder.AppendFormat("Quantity: {0}, ", Quantity);
                }
                if (IzolatQuantityId.HasValue)
                {
                    builder.AppendFormat("IzolatQuantityId: {0}, ", IzolatQuantityId);
                }
                if (IzolatQuantity != null)
                {
                    builder.AppendFormat("IzolatQuantity: {0}, ", IzolatQuantity);
                }
                if (CollectionDate.HasValue) builder.AppendFormat("Collection: {0}, ", CollectionDate);
                if (AdmissionDate.HasValue) builder.AppendFormat("Admission: {0}, ", AdmissionDate);
                if (DeadlineDate.HasValue) builder.AppendFormat("Deadline: {0}, ", DeadlineDate);
                if (DNAConcentration.HasValue) builder.AppendFormat("DNAC: {0}, ", DNAConcentration);
                if (Note != null) builder.AppendFormat("Note: {0}, ", Note);

                return builder.ToString().Trim();
            }
        }

        #endregion Log

        #region Validation

        /// <summary>
        /// Checks admission before collection, isolation before collection and isolation before
        /// admission, in that order, each only when both dates are set, and returns the first
        /// message that applies. Example: collection on day 5, admission on day 3 and isolation on
        /// day 2 break all three rules, yet only the admission message is returned.
        /// </summary>
        private string ValidateDates()
        {
            var hasAdmissionDate = CollectionDate.HasValue;
            var hasCollectionDate = AdmissionDate.HasValue;
            var hasIsolationDate = IsolationDate.HasValue;
            var admissionBeforeCollection = AdmissionDate.HasValue && CollectionDate.HasValue ? AdmissionDate < CollectionDate : false;
            var isolationBeforeCollection = IsolationDate.HasValue && CollectionDate.HasValue ? IsolationDate < CollectionDate : false;
            var isolationBeforeAdmission = IsolationDate.HasValue && AdmissionDate.HasValue ? IsolationDate < AdmissionDate : false;
            // The "!= false" comparisons leave each bool as it is; each flag is true only when
            // both dates exist and the later step carries the earlier date.
            var admissionMessage = hasAdmissionDate && hasCollectionDate != false && admissionBeforeCollection != false;
            var isolationMessage = hasAdmissionDate && hasIsolationDate != false && isolationBeforeCollection != false;
            var isolationAdmissionMessage = hasCollectionDate && hasIsolationDate != false && isolationBeforeAdmission != false;

            if (admissionMessage)
            {
                return Admission_Before_Collection_Error;
            }

            if (isolationMessage)
            {
                return Isolation_Before_Collection_Error;
            }

            if (isolationAdmissionMessage)
            {
                return Isolation_Before_Addmission_Error;
            }

            return null;
        }

        /// <summary>
        /// Asks the indexer about every property TypeDescriptor reports; only LabNr and
        /// CollectionDate can yield messages, which are joined with ", ".
        /// </summary>
        public string Error
        {
            get
            {
                var sb = new StringBuilder();

                // Let's grab a list of all the properties in this object
                var properties = TypeDescriptor.GetProperties(this);

                string result;
                // Loop over those properties
                foreach (PropertyDescriptor property in properties)
                {
                    // And for each of those properties check for any validation errors.
                    result = this[property.Name];
                    if (!String.IsNullOrEmpty(result))
                    {
                        sb.Append((sb.Length != 0 ? ", " : "") + result);
                    }
                }

                // Let's string all those error messages together
                // and sent them back as one long error message.
                return sb.ToString().TrimEndingComma();
            }
        }

        /// <summary>
        /// IDataErrorInfo lookup that WPF bindings query per property; names without a rule give
        /// null, meaning no error.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                return GetValidationError(propertyName);
            }
        }

        /// <summary>
        /// Date rules are reported under CollectionDate alone, so a binding on AdmissionDate or
        /// IsolationDate shows no error.
        /// </summary>
        private string GetValidationError(string propertyName)
        {
            // Return the error message if there is one,
            // otherwise null
            // (which is to say, no error message)
            string error = null;
            switch (propertyName)
            {
                case "LabNr":
                    error = ValidateLabNumber();
                    break;

                case "CollectionDate":
                    error = ValidateDates();
                    break;

                default:
                    break;
            }
            return error;
        }

        /// <summary>
        /// Runs the same rules as Error but only over ValidatedProperties, and stops at the first
        /// property with an error.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // If there is no validation error, then we're good to go...
                foreach (var property in ValidatedProperties)
                {
                    var error = GetValidationError(property);
                    if (error != null)
                        return false;
                }

                return true;
            }
        }

        private string ValidateLabNumber()
        {
            if (!ValidateLabNrWithRegex())
            {
                return "Numer nie pasuje do wzoru (trzy litery, i numer).";
            }
            return null;
        }

        /// <summary>
        /// Accepts exactly three ASCII letters followed by any number of digits, including none:
        /// "SPG12" and "SPG" pass, while "SP12", " SPG1" and a null LabNr fail.
        /// </summary>
        private bool ValidateLabNrWithRegex()
        {
            if (this.LabNr == null) return false;
            Regex regex = new Regex(@"^[a-zA-Z]{3}\d*$", RegexOptions.None);
            System.Text.RegularExpressions.Match match = regex.Match(this.LabNr);

            if (match.Success) return true;
            else return false;
        }

        #endregion Validation
    }
}
