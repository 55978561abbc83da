/*
 * Holds the criteria a user types to filter a list of Sample rows, and tests each row against
 * them. Each criterion is a string property whose setter stores the value and then calls the
 * Refresh action, so whoever owns the list can refilter on every edit. Reset commands clear one
 * criterion, an equal/range group, or everything. Filter casts a row to Sample and checks it
 * against every criterion: plain text by substring, dates and numbers through the inherited
 * FilterDate, FilterDouble and FilterLong helpers. Filter returns true only when every check
 * passes, and any exception makes the row fail.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Filtering;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.ClisModel.ViewResources;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using System;
using System.Windows;
using System.Globalization;

namespace VELRATOR.ModelModuleProject.ClisModel {
    /// <summary>
    /// Implements IFilter on top of AFilter, which supplies SetProperty and the FilterDate,
    /// FilterDouble and FilterLong helpers that Filter calls.
    /// </summary>
    public class SampleFilter : AFilter, IFilter {
        /// <summary>
        /// The fields ending in 2 hold the StrStrConverter output for the sample-id equal and range
        /// criteria, and only Filter reads them. The plain fields back the bound properties and
        /// keep the text exactly as typed.
        /// </summary>
        private string sampleid, sampleidEqual2, sampleidEqual, sampleidGreater2, sampleidGreater, sampleidLess2, sampleidLess;
        /// <summary>
        /// Date and numeric criteria are kept as raw strings and handed unparsed to the helpers in
        /// Filter. Only the fields the constructor assigns start as ""; the rest start as null.
        /// </summary>
        private string animalid, breederid, type, status, collectiondate, collectiondateEqual, collectiondateGreater, collectiondateLess,
            admissiondate, admissiondateEqual, admissiondateGreater, admissiondateLess, isolationdate, isolationdateEqual,
            isolationdateGreater, isolationdateLess, deadline, deadlineEqual, deadlineGreater, deadlineLess, quantity, dnaconcentration,
            dnaconcentrationEqual, dnaconcentrationGreater, dnaconcentrationLess, water, waterEqual, waterGreater, waterLess,
            nr260280, nr260280Equal, nr260280Greater, nr260280Less, isolatevalidation, isolatequantity, note;
        /// <summary>
        /// Set by the owner of the list. While it is null, setters still store their values but
        /// nothing refilters.
        /// </summary>
        private Action refresh;
        /// <summary>
        /// Once set, this flag is never cleared, so every fault after the first one is silently
        /// swallowed for the life of this instance.
        /// </summary>
        private bool filterErrorShown;
        /// <summary>
        /// There is one command per text criterion, one per Equal value and one per Greater/Less
        /// pair, plus resetAll. Each command is bound to the matching private Reset…Filter method
        /// in the constructor.
        /// </summary>
        private DelegateCommand resetSampleId, resetSampleIdEqual, resetSampleIdRange, resetAnimalId, resetBreederId, resetType, resetStatus,
            resetCollectionDateEqual, resetCollectionDateRange, resetAdmissionDateEqual, resetAdmissionDateRange, resetIsolationDateEqual,
            resetIsolationDateRange, resetDeadlineEqual, resetDeadlineRange, resetQuantity, resetDNAConcentrationEqual,
            resetDNAConcentrationRange, resetWaterEqual, resetWaterRange, resetNr260280Equal, resetNr260280Range, resetIsolateValidation,
            resetIsolateQuantity, resetNote, resetAll;

        /// <summary>
        /// These are exactly the criteria Filter passes to string.Contains, which throws on a null
        /// argument, so they must start as "" rather than null. Refresh is still null at this
        /// point, so these assignments do not trigger filtering.
        /// </summary>
        public SampleFilter() {
            this.SampleId = "";
            this.AnimalId = "";
            this.BreederId = "";
            this.Type = "";
            this.Status = "";
            this.Quantity = "";

            this.IsolateValidation = "";
            this.IsolateQuantity = "";
            this.Note = "";

            // Each command wraps a parameterless method, so it can always execute. Replacing one
            // through its public setter changes only what later bindings see.
            this.ResetSampleId = new DelegateCommand(ResetSampleIdFilter);
            this.ResetSampleIdEqual = new DelegateCommand(ResetSampleIdEqualFilter);
            this.ResetSampleIdRange = new DelegateCommand(ResetSampleIdRangeFilter);
            this.ResetAnimalId = new DelegateCommand(ResetAnimalIdFilter);
            this.ResetBreederId = new DelegateCommand(ResetBreederIdFilter);
            this.ResetType = new DelegateCommand(ResetTypeFilter);
            this.ResetStatus = new DelegateCommand(ResetStatusFilter);
            this.ResetCollectionDateEqual = new DelegateCommand(ResetCollectionDateEqualFilter);
            this.ResetCollectionDateRange = new DelegateCommand(ResetCollectionDateRangeFilter);
            this.ResetAdmissionDateEqual = new DelegateCommand(ResetAdmissionDateEqualFilter);
            this.ResetAdmissionDateRange = new DelegateCommand(ResetAdmissionDateRangeFilter);
            this.ResetIsolationDateEqual = new DelegateCommand(ResetIsolationDateEqualFilter);
            this.ResetIsolationDateRange = new DelegateCommand(ResetIsolationDateRangeFilter);
            this.ResetDeadlineEqual = new DelegateCommand(ResetDeadlineEqualFilter);
            this.ResetDeadlineRange = new DelegateCommand(ResetDeadlineRangeFilter);
            this.ResetQuantity = new DelegateCommand(ResetQuantityFilter);
            this.ResetDNAConcentrationEqual = new DelegateCommand(ResetDNAConcentrationEqualFilter);
            this.ResetDNAConcentrationRange = new DelegateCommand(ResetDNAConcentrationRangeFilter);
            this.ResetWaterEqual = new DelegateCommand(ResetWaterEqualFilter);
            this.ResetWaterRange = new DelegateCommand(ResetWaterRangeFilter);
            this.ResetNr260280Equal = new DelegateCommand(ResetNr260280EqualFilter);
            this.ResetNr260280Range = new DelegateCommand(ResetNr260280RangeFilter);
            this.ResetIsolateValidation = new DelegateCommand(ResetIsolateValidationFilter);
            this.ResetIsolateQuantity = new DelegateCommand(ResetIsolateQuantityFilter);
            this.ResetNote = new DelegateCommand(ResetNoteFilter);
            this.ResetAll = new DelegateCommand(ResetAllFilter);
        }

        /// <summary>
        /// The setters below invoke this after every assignment, even when the new value equals the
        /// old one.
        /// </summary>
        public Action Refresh { get => refresh; set => refresh = value; }
        /// <summary>
        /// The command properties have public setters, so a caller can swap a command after
        /// construction. The constructor's instances are the only ones wired to the reset methods
        /// here.
        /// </summary>
        public DelegateCommand ResetSampleId { get => resetSampleId; set => resetSampleId = value; }
        public DelegateCommand ResetSampleIdEqual { get => resetSampleIdEqual; set => resetSampleIdEqual = value; }
        public DelegateCommand ResetSampleIdRange { get => resetSampleIdRange; set => resetSampleIdRange = value; }
        public DelegateCommand ResetAnimalId { get => resetAnimalId; set => resetAnimalId = value; }
        public DelegateCommand ResetBreederId { get => resetBreederId; set => resetBreederId = value; }
        public DelegateCommand ResetType { get => resetType; set => resetType = value; }
        public DelegateCommand ResetStatus { get => resetStatus; set => resetStatus = value; }
        public DelegateCommand ResetCollectionDateEqual { get => resetCollectionDateEqual; set => resetCollectionDateEqual = value; }
        public DelegateCommand ResetCollectionDateRange { get => resetCollectionDateRange; set => resetCollectionDateRange = value; }
        public DelegateCommand ResetAdmissionDateEqual { get => resetAdmissionDateEqual; set => resetAdmissionDateEqual = value; }
        public DelegateCommand ResetAdmissionDateRange { get => resetAdmissionDateRange; set => resetAdmissionDateRange = value; }
        public DelegateCommand ResetIsolationDateEqual { get => resetIsolationDateEqual; set => resetIsolationDateEqual = value; }
        public DelegateCommand ResetIsolationDateRange { get => resetIsolationDateRange; set => resetIsolationDateRange = value; }
        public DelegateCommand ResetDeadlineEqual { get => resetDeadlineEqual; set => resetDeadlineEqual = value; }
        public DelegateCommand ResetDeadlineRange { get => resetDeadlineRange; set => resetDeadlineRange = value; }
        public DelegateCommand ResetQuantity { get => resetQuantity; set => resetQuantity = value; }
        public DelegateCommand ResetDNAConcentrationEqual { get => resetDNAConcentrationEqual; set => resetDNAConcentrationEqual = value; }
        public DelegateCommand ResetDNAConcentrationRange { get => resetDNAConcentrationRange; set => resetDNAConcentrationRange = value; }
        public DelegateCommand ResetWaterEqual { get => resetWaterEqual; set => resetWaterEqual = value; }
        public DelegateCommand ResetWaterRange { get => resetWaterRange; set => resetWaterRange = value; }
        public DelegateCommand ResetNr260280Equal { get => resetNr260280Equal; set => resetNr260280Equal = value; }
        public DelegateCommand ResetNr260280Range { get => resetNr260280Range; set => resetNr260280Range = value; }
        public DelegateCommand ResetIsolateValidation { get => resetIsolateValidation; set => resetIsolateValidation = value; }
        public DelegateCommand ResetIsolateQuantity { get => resetIsolateQuantity; set => resetIsolateQuantity = value; }
        public DelegateCommand ResetNote { get => resetNote; set => resetNote = value; }
        public DelegateCommand ResetAll { get => resetAll; set => resetAll = value; }

        /// <summary>
        /// Assigns through the property, not the field, so the change is announced and Refresh
        /// runs, just as it does for a typed edit.
        /// </summary>
        private void ResetSampleIdFilter() {
            SampleId = "";
        }

        private void ResetSampleIdEqualFilter() {
            SampleIdEqual = "";
        }

        /// <summary>
        /// Clearing both bounds through their setters runs Refresh twice, once after each bound.
        /// After the first call the list is filtered with only the lower bound removed.
        /// </summary>
        private void ResetSampleIdRangeFilter() {
            SampleIdGreater = "";
            SampleIdLess = "";
        }

        private void ResetAnimalIdFilter() {
            AnimalId = "";
        }

        private void ResetBreederIdFilter() {
            BreederId = "";
        }

        private void ResetTypeFilter() {
            Type = "";
        }

        private void ResetStatusFilter() {
            Status = "";
        }

        /// <summary>
        /// Clears only the equal criterion and leaves the range bounds alone, so a range filter on
        /// the same date stays active.
        /// </summary>
        private void ResetCollectionDateEqualFilter() {
            CollectionDateEqual = "";
        }

        private void ResetCollectionDateRangeFilter() {
            CollectionDateGreater = "";
            CollectionDateLess = "";
        }

        private void ResetAdmissionDateEqualFilter() {
            AdmissionDateEqual = "";
        }

        private void ResetAdmissionDateRangeFilter() {
            AdmissionDateGreater = "";
            AdmissionDateLess = "";
        }

        private void ResetIsolationDateEqualFilter() {
            IsolationDateEqual = "";
        }

        private void ResetIsolationDateRangeFilter() {
            IsolationDateGreater = "";
            IsolationDateLess = "";
        }

        private void ResetDeadlineEqualFilter() {
            DeadlineEqual = "";
        }

        private void ResetDeadlineRangeFilter() {
            DeadlineGreater = "";
            DeadlineLess = "";
        }

        /// <summary>
        /// Also bound as the ResetQuantity command.
        /// </summary>
        private void ResetQuantityFilter() {
            this.Quantity = "";
        }

        private void ResetDNAConcentrationEqualFilter() {
            DNAConcentrationEqual = "";
        }

        private void ResetDNAConcentrationRangeFilter() {
            DNAConcentrationGreater = "";
            DNAConcentrationLess = "";
        }

        private void ResetWaterEqualFilter() {
            WaterEqual = "";
        }

        private void ResetWaterRangeFilter() {
            WaterGreater = "";
            WaterLess = "";
        }

        private void ResetNr260280EqualFilter() {
            Nr260280Equal = "";
        }

        private void ResetNr260280RangeFilter() {
            Nr260280Greater = "";
            Nr260280Less = "";
        }

        /// <summary>
        /// After this, an empty IsolateValidation matches both "True" and "False", so every row
        /// passes this check.
        /// </summary>
        private void ResetIsolateValidationFilter() {
            IsolateValidation = "";
        }

        private void ResetIsolateQuantityFilter() {
            IsolateQuantity = "";
        }

        /// <summary>
        /// An empty Note matches every sample whose note is non-null, because Contains("") is true,
        /// and a null note already passes.
        /// </summary>
        private void ResetNoteFilter() {
            Note = "";
        }

        /// <summary>
        /// Each assignment below, and each one inside the called reset methods, runs its setter, so
        /// with Refresh wired the list is filtered once for every criterion cleared.
        /// </summary>
        private void ResetAllFilter() {
            // The plain properties are cleared first, then the helpers clear the Equal, Greater
            // and Less values. All 40 criteria end up "", and Refresh runs 40 times.
            SampleId = "";
            AnimalId = "";
            BreederId = "";
            Type = "";
            Status = "";
            CollectionDate = "";
            AdmissionDate = "";
            IsolationDate = "";
            Deadline = "";
            Quantity = "";
            DNAConcentration = "";
            Water = "";
            Nr260280 = "";
            IsolateValidation = "";
            IsolateQuantity = "";
            Note = "";
            // These helpers are the same methods bound to the single reset commands. Calling them
            // keeps this method in step with those commands.
            ResetSampleIdEqualFilter();
            ResetSampleIdRangeFilter();
            ResetCollectionDateEqualFilter();
            ResetCollectionDateRangeFilter();
            ResetAdmissionDateEqualFilter();
            ResetAdmissionDateRangeFilter();
            ResetIsolationDateEqualFilter();
            ResetIsolationDateRangeFilter();
            ResetDeadlineEqualFilter();
            ResetDeadlineRangeFilter();
            ResetDNAConcentrationEqualFilter();
            ResetDNAConcentrationRangeFilter();
            ResetWaterEqualFilter();
            ResetWaterRangeFilter();
            ResetNr260280EqualFilter();
            ResetNr260280RangeFilter();
        }

        /// <summary>
        /// The setter stores the value through SetProperty and then calls Refresh. Every property
        /// below follows this pattern unless it says otherwise.
        /// </summary>
        public string SampleId {
            get {
                return sampleid;
            }
            set {
                SetProperty(ref sampleid, value);
                if (Refresh != null)
                    Refresh();
            }
        }

        public string SampleIdEqual {
            get {
                return sampleidEqual;
            }
            set {
                // The converted copy is stored before SetProperty and Refresh, so a refilter
                // triggered by this edit already reads the new sampleidEqual2.
                StrStrConverter ssc = new StrStrConverter();
                // The converter gets parameter 3, the same parameter Filter passes to
                // StrIntConverter for LabNr, so both sides of the comparison are prepared with the
                // same parameter.
                sampleidEqual2 = (string)ssc.Convert(value, null, 3, CultureInfo.InvariantCulture);
                SetProperty(ref sampleidEqual, value);
                if (Refresh != null)
                    Refresh();
            }
        }

        public string SampleIdGreater {
            get {
                return sampleidGreater;
            }
            set {
                StrStrConverter ssc = new StrStrConverter();
                // Works like SampleIdEqual: the converted lower bound goes to sampleidGreater2
                // before Refresh can read it.
                sampleidGreater2 = (string)ssc.Convert(value, null, 3, CultureInfo.InvariantCulture);
                SetProperty(ref sampleidGreater, value);
                if (Refresh != null)
                    Refresh();
            }
        }

        public string SampleIdLess {
            get {
                return sampleidLess;
            }
            set {
                StrStrConverter ssc = new StrStrConverter();
                // Same as above for the upper bound. Filter passes sampleidLess2 as FilterLong's
                // less argument.
                sampleidLess2 = (string)ssc.Convert(value, null, 3, CultureInfo.InvariantCulture);
                SetProperty(ref sampleidLess, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string AnimalId {
            get {
                return animalid;
            }
            set {
                SetProperty(ref animalid, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string BreederId {
            get {
                return breederid;
            }
            set {
                SetProperty(ref breederid, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        /// <summary>
        /// Filter does not read this criterion; the type check there is driven by Status.
        /// </summary>
        public string Type {
            get {
                return type;
            }
            set {
                SetProperty(ref type, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string Status {
            get {
                return status;
            }
            set {
                SetProperty(ref status, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        /// <summary>
        /// This and the other unsuffixed date and numeric properties (AdmissionDate, IsolationDate,
        /// Deadline, DNAConcentration, Water, Nr260280) are cleared by ResetAll, but Filter reads
        /// only their Equal, Greater and Less forms.
        /// </summary>
        public string CollectionDate {
            get {
                return collectiondate;
            }
            set {
                SetProperty(ref collectiondate, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        /// <summary>
        /// Passed unparsed to FilterDate as the equal argument. The Greater and Less values below
        /// go in as the bounds.
        /// </summary>
        public string CollectionDateEqual {
            get {
                return collectiondateEqual;
            }
            set {
                SetProperty(ref collectiondateEqual, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string CollectionDateGreater {
            get {
                return collectiondateGreater;
            }
            set {
                SetProperty(ref collectiondateGreater, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string CollectionDateLess {
            get {
                return collectiondateLess;
            }
            set {
                SetProperty(ref collectiondateLess, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string AdmissionDate {
            get {
                return admissiondate;
            }
            set {
                SetProperty(ref admissiondate, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string AdmissionDateEqual {
            get {
                return admissiondateEqual;
            }
            set {
                SetProperty(ref admissiondateEqual, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string AdmissionDateGreater {
            get {
                return admissiondateGreater;
            }
            set {
                SetProperty(ref admissiondateGreater, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string AdmissionDateLess {
            get {
                return admissiondateLess;
            }
            set {
                SetProperty(ref admissiondateLess, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string IsolationDate {
            get {
                return isolationdate;
            }
            set {
                SetProperty(ref isolationdate, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string IsolationDateEqual {
            get {
                return isolationdateEqual;
            }
            set {
                SetProperty(ref isolationdateEqual, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string IsolationDateGreater {
            get {
                return isolationdateGreater;
            }
            set {
                SetProperty(ref isolationdateGreater, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string IsolationDateLess {
            get {
                return isolationdateLess;
            }
            set {
                SetProperty(ref isolationdateLess, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string Deadline {
            get {
                return deadline;
            }
            set {
                SetProperty(ref deadline, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string DeadlineEqual {
            get {
                return deadlineEqual;
            }
            set {
                SetProperty(ref deadlineEqual, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string DeadlineGreater {
            get {
                return deadlineGreater;
            }
            set {
                SetProperty(ref deadlineGreater, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string DeadlineLess {
            get {
                return deadlineLess;
            }
            set {
                SetProperty(ref deadlineLess, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        /// <summary>
        /// Matched as a substring of the sample's Quantity.Name in Filter.
        /// </summary>
        public string Quantity {
            get {
                return quantity;
            }
            set {
                SetProperty(ref quantity, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string DNAConcentration {
            get {
                return dnaconcentration;
            }
            set {
                SetProperty(ref dnaconcentration, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string DNAConcentrationEqual {
            get {
                return dnaconcentrationEqual;
            }
            set {
                SetProperty(ref dnaconcentrationEqual, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string DNAConcentrationGreater {
            get {
                return dnaconcentrationGreater;
            }
            set {
                SetProperty(ref dnaconcentrationGreater, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string DNAConcentrationLess {
            get {
                return dnaconcentrationLess;
            }
            set {
                SetProperty(ref dnaconcentrationLess, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        /// <summary>
        /// The water criteria are compared with a value Filter derives from DNAConcentration, not
        /// with a stored water field.
        /// </summary>
        public string Water {
            get {
                return water;
            }
            set {
                SetProperty(ref water, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string WaterEqual {
            get {
                return waterEqual;
            }
            set {
                SetProperty(ref waterEqual, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string WaterGreater {
            get {
                return waterGreater;
            }
            set {
                SetProperty(ref waterGreater, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string WaterLess {
            get {
                return waterLess;
            }
            set {
                SetProperty(ref waterLess, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        /// <summary>
        /// Compared with the sample's nr260280 value through FilterDouble.
        /// </summary>
        public string Nr260280 {
            get {
                return nr260280;
            }
            set {
                SetProperty(ref nr260280, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string Nr260280Equal {
            get {
                return nr260280Equal;
            }
            set {
                SetProperty(ref nr260280Equal, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string Nr260280Greater {
            get {
                return nr260280Greater;
            }
            set {
                SetProperty(ref nr260280Greater, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string Nr260280Less {
            get {
                return nr260280Less;
            }
            set {
                SetProperty(ref nr260280Less, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        /// <summary>
        /// Compared with the text form of the sample's nullable IsIzolatOk flag.
        /// </summary>
        public string IsolateValidation {
            get {
                return isolatevalidation;
            }
            set {
                SetProperty(ref isolatevalidation, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string IsolateQuantity {
            get {
                return isolatequantity;
            }
            set {
                SetProperty(ref isolatequantity, value);
                if (Refresh != null)
                    Refresh();
            }
        }
        public string Note {
            get {
                return note;
            }
            set {
                SetProperty(ref note, value);
                if (Refresh != null)
                    Refresh();
            }
        }

        /// <summary>
        /// Takes one row as object and returns whether it passes every criterion. Each check yields
        /// a bool, and the final line ANDs them all. An invalid cast or any other exception inside
        /// the try makes the row fail.
        /// </summary>
        public bool Filter(object obj) {
            try {
                // A row that is not a Sample throws InvalidCastException here. The catch below
                // then rejects that row.
                Sample s = (Sample)obj;
                // A null LabNr passes. Otherwise this is a substring test: with SampleId "12",
                // LabNr "A-1234" passes and "A-99" fails. With SampleId "", every non-null LabNr
                // passes.
                bool sid = s.LabNr != null ? s.LabNr.Contains(SampleId) : true;
                // The unboxing cast only works if the converter returns a boxed long; any other
                // type throws and the row fails. FilterLong sets three out flags from the
                // converted equal, less and greater criteria.
                FilterLong(
                    (long)(new StrIntConverter().Convert(s.LabNr, null, 3, CultureInfo.InvariantCulture)),
                    sampleidEqual2, sampleidLess2, sampleidGreater2,
                    out bool siden, out bool sidl, out bool sidg);
                // s.Animal is dereferenced before IdStr is checked, so a sample with no Animal
                // throws and fails through the catch.
                bool aid = s.Animal.IdStr != null ? s.Animal.IdStr.Contains(AnimalId) : true;
                bool bid = s.Nr != null ? s.Nr.Contains(BreederId) : true;
                // A blank or whitespace-only Status passes every row. Otherwise a row passes only
                // if its status name contains the text. With Status "Iso", a name of "Isolated"
                // passes, while a null SampleStatus or a null name fails.
                bool typ = string.IsNullOrWhiteSpace(Status);
                if (typ == false && s.SampleStatus != null) {
                    typ = s.SampleStatus.Name != null ? s.SampleStatus.Name.Contains(Status) : false;
                }
                // Each FilterDate call returns one flag for the equal criterion and one for each
                // bound. All three must be true for the row to pass.
                FilterDate(s.CollectionDate, CollectionDateEqual,
                    CollectionDateLess, CollectionDateGreater,
                    out bool codate, out bool codateLess, out bool codateGreater);
                FilterDate(s.AdmissionDate, AdmissionDateEqual,
                    AdmissionDateLess, AdmissionDateGreater,
                    out bool dtdate, out bool dtdateLess, out bool dtdateGreater);
                FilterDate(s.IsolationDate, IsolationDateEqual,
                    IsolationDateLess, IsolationDateGreater,
                    out bool izdate, out bool izdateLess, out bool izdateGreater);
                FilterDate(s.DeadlineDate, DeadlineEqual,
                    DeadlineLess, DeadlineGreater,
                    out bool dldate, out bool dldateLess, out bool dldateGreater);
                // Same rule as the status check: a blank Quantity matches every row, while a set
                // one needs a non-null Quantity whose name contains it.
                bool q = string.IsNullOrWhiteSpace(Quantity);
                if (q == false && s.Quantity != null) {
                    q = s.Quantity.Name != null ? s.Quantity.Name.Contains(Quantity) : false;
                }
                FilterDouble(s.DNAConcentration, DNAConcentrationEqual,
                    DNAConcentrationLess, DNAConcentrationGreater,
                    out bool c, out bool cl, out bool cg);
                // The water value is computed from DNAConcentration through WaterConverter, with
                // target type double. The cast requires the converter to return a boxed double;
                // anything else throws and the row fails.
                FilterDouble(
                    (double)(new WaterConverter().Convert(s.DNAConcentration, typeof(double), null, CultureInfo.InvariantCulture)),
                    WaterEqual, WaterLess, WaterGreater,
                    out bool w, out bool wl, out bool wg);
                // Uses the same FilterDouble helper as the DNA concentration check, with the
                // Nr260280 equal and range criteria.
                FilterDouble(s.nr260280, Nr260280Equal,
                    Nr260280Less, Nr260280Greater,
                    out bool n2, out bool n2l, out bool n2g);
                // A null IsIzolatOk passes. Otherwise ToString gives "True" or "False":
                // IsolateValidation "F" keeps only the false rows, while "" keeps both.
                bool iv = s.IsIzolatOk.HasValue ? s.IsIzolatOk.ToString().Contains(IsolateValidation) : true;
                // Same blank-means-match rule as the status and quantity checks, applied to the
                // IzolatQuantity name.
                bool iq = string.IsNullOrWhiteSpace(IsolateQuantity);
                if (iq == false && s.IzolatQuantity != null) {
                    iq = s.IzolatQuantity.Name != null ? s.IzolatQuantity.Name.Contains(IsolateQuantity) : false;
                }
                // This local is tested with the Note property, not the field of the same name. A
                // null sample note passes.
                bool note = s.Note != null ? s.Note.Contains(Note) : true;
                // All 32 flags must be true. A single failing criterion, such as a range bound,
                // excludes the row whatever the others say.
                return sid && siden && sidl && sidg && aid && bid && typ && codate && codateLess && codateGreater
                    && dtdate && dtdateLess && dtdateGreater && izdate && izdateLess && izdateGreater
                    && dldate && dldateLess && dldateGreater && q && c && cl && cg && w && wl && wg
                    && n2 && n2l && n2g && iv && iq && note;
            } catch (Exception ex) {
                // The filter runs once per row, so only the first fault is shown in a dialog.
                if (!filterErrorShown) {
                    // Setting the flag before showing the dialog means the dialog appears once
                    // even though Filter keeps running for the remaining rows.
                    filterErrorShown = true;
                    MessageBox.Show(ex.ToString());
                }
                // Failing rows are hidden rather than shown, so a broken criterion can empty the
                // list.
                return false;
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, so this filter cannot produce a new filter through
        /// this method.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            throw new NotSupportedException();
        }
    }
}
