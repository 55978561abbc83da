/*
 * Holds text criteria for filtering samples and decides whether a given sample passes them. Every
 * criterion is a string property whose setter stores the value through SetProperty and then calls
 * the optional Refresh action, so any edit re-applies the filter. Reset commands bound to the UI
 * clear one criterion, a date range pair, or everything back to empty strings. Filter casts the
 * item to Sample and ANDs substring tests on its fields with three date checks per date kind
 * delegated to FilterDate. A criterion of "" makes String.Contains succeed, so an empty criterion
 * matches any non-null value.
 */
using Prism.Commands;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using System;
using System.Linq;

namespace VELRATOR.ModelModuleProject.CMModel
{
    /// <summary>
    /// Instances are used as a predicate: callers set Refresh to re-run filtering and pass Filter
    /// as the per-item test.
    /// </summary>
    public class SISampleFilter : AFilter, IFilter
    {

        /// <summary>
        /// Backing fields for the criteria; each is reached only through its property so Refresh
        /// fires on change.
        /// </summary>
        private String zleceniodawcaf;
        private String sampleidf;
        private String customeridf;
        private String acceptancedatef;
        /// <summary>
        /// Each date kind has a plain value plus Equal, Greater and Less variants; Filter passes
        /// only the last three to FilterDate.
        /// </summary>
        private String acceptancedatefEqual;
        private String acceptancedatefGreater;
        private String acceptancedatefLess;
        private String labtestdatef;
        private String labtestdatefEqual;
        private String labtestdatefGreater;
        private String labtestdatefLess;
        private String issueddatef;
        private String issueddatefEqual;
        private String issueddatefGreater;
        private String issueddatefLess;
        /// <summary>
        /// One criterion per species field of the expertise's DNA result, each matched against that
        /// field's text form.
        /// </summary>
        private String resultdnacattlef;
        private String resultdnapigf;
        private String resultdnasheepf;
        private String resultdnahenf;
        private String resultdnahorsef;
        private String resultdnaturkeyf;
        private String resultdnadogf;
        private String resultdnacatf;
        private String executorf;
        private String authorizationf;
        private String notef;
        /// <summary>
        /// Rating criteria: RatingChBF is matched against the Rating value, while RatingTXTF and
        /// RatingF are both matched against RatingText.
        /// </summary>
        private String ratingchbf;
        private String ratingtxtf;
        private String ratingf;

        /// <summary>
        /// Callback supplied from outside; null is allowed and simply skips re-filtering.
        /// </summary>
        private Action refresh;
        /// <summary>
        /// Commands exposed for binding, one per resettable criterion; each is created in the
        /// constructor around a private reset method.
        /// </summary>
        private DelegateCommand resetZleceniodawcaF;
        private DelegateCommand resetSampleIdF;
        private DelegateCommand resetCustomerIdF;
        private DelegateCommand resetAcceptanceDateFEqual;
        private DelegateCommand resetAcceptanceDateFRange;
        private DelegateCommand resetLabTestDateFEqual;
        private DelegateCommand resetLabTestDateFRange;
        private DelegateCommand resetIssuedDateFEqual;
        private DelegateCommand resetIssuedDateFRange;
        private DelegateCommand resetResultDNACattleF;
        private DelegateCommand resetResultDNAPigF;
        private DelegateCommand resetResultDNASheepF;
        private DelegateCommand resetResultDNAHenF;
        private DelegateCommand resetResultDNAHorseF;
        private DelegateCommand resetResultDNATurkeyF;
        private DelegateCommand resetResultDNADogF;
        private DelegateCommand resetResultDNACatF;
        private DelegateCommand resetExecutorF;
        private DelegateCommand resetAuthorizationF;
        private DelegateCommand resetNoteF;
        private DelegateCommand resetRatingChBF;
        private DelegateCommand resetRatingTXTF;
        private DelegateCommand resetRatingF;
        /// <summary>
        /// Clears every criterion, including the plain date strings that have no reset command of
        /// their own.
        /// </summary>
        private DelegateCommand resetAll;

        /// <summary>
        /// Starts the non-date criteria at empty strings so Contains accepts every value until the
        /// user types something.
        /// </summary>
        public SISampleFilter()
        {
            // Refresh is still null here, so these assignments raise change notifications but
            // trigger no filtering.
            this.ZleceniodawcaF = "";
            this.SampleIdF = "";
            this.CustomerIdF = "";
            this.ResultDNACattleF = "";
            this.ResultDNAPigF = "";
            this.ResultDNASheepF = "";
            this.ResultDNAHenF = "";
            this.ResultDNAHorseF = "";
            this.ResultDNATurkeyF = "";
            this.ResultDNADogF = "";
            this.ResultDNACatF = "";
            this.ExecutorF = "";
            this.AuthorizationF = "";
            this.NoteF = "";
            this.RatingChBF = "";
            this.RatingTXTF = "";
            this.RatingF = "";

            // Twenty-three single-purpose commands; the date ones come in pairs, one for the Equal
            // value and one for the Greater/Less range.
            this.ResetZleceniodawcaF = new DelegateCommand(ResetZleceniodawcaFFilter);
            this.ResetSampleIdF = new DelegateCommand(ResetSampleIdFFilter);
            this.ResetCustomerIdF = new DelegateCommand(ResetCustomerIdFFilter);
            this.ResetAcceptanceDateFEqual = new DelegateCommand(ResetAcceptanceDateFEqualFilter);
            this.ResetAcceptanceDateFRange = new DelegateCommand(ResetAcceptanceDateFRangeFilter);
            this.ResetLabTestDateFEqual = new DelegateCommand(ResetLabTestDateFEqualFilter);
            this.ResetLabTestDateFRange = new DelegateCommand(ResetLabTestDateFRangeFilter);
            this.ResetIssuedDateFEqual = new DelegateCommand(ResetIssuedDateFEqualFilter);
            this.ResetIssuedDateFRange = new DelegateCommand(ResetIssuedDateFRangeFilter);
            this.ResetResultDNACattleF = new DelegateCommand(ResetResultDNACattleFFilter);
            this.ResetResultDNAPigF = new DelegateCommand(ResetResultDNAPigFFilter);
            this.ResetResultDNASheepF = new DelegateCommand(ResetResultDNASheepFFilter);
            this.ResetResultDNAHenF = new DelegateCommand(ResetResultDNAHenFFilter);
            this.ResetResultDNAHorseF = new DelegateCommand(ResetResultDNAHorseFFilter);
            this.ResetResultDNATurkeyF = new DelegateCommand(ResetResultDNATurkeyFFilter);
            this.ResetResultDNADogF = new DelegateCommand(ResetResultDNADogFFilter);
            this.ResetResultDNACatF = new DelegateCommand(ResetResultDNACatFFilter);
            this.ResetExecutorF = new DelegateCommand(ResetExecutorFFilter);
            this.ResetAuthorizationF = new DelegateCommand(ResetAuthorizationFFilter);
            this.ResetNoteF = new DelegateCommand(ResetNoteFFilter);
            this.ResetRatingChBF = new DelegateCommand(ResetRatingChBFFilter);
            this.ResetRatingTXTF = new DelegateCommand(ResetRatingTXTFFilter);
            this.ResetRatingF = new DelegateCommand(ResetRatingFFilter);

            // ResetAll clears all twenty-nine criteria in one call.
            this.ResetAll = new DelegateCommand(ResetAllFilter);


        }

        /// <summary>
        /// Setters invoke this after every assignment, so it should be cheap or tolerate repeated
        /// calls.
        /// </summary>
        public Action Refresh
        {
            get
            {
                return this.refresh;
            }
            set
            {
                this.refresh = value;
            }
        }

        /// <summary>
        /// Setters on the command properties allow a binding or caller to replace the default reset
        /// behavior.
        /// </summary>
        public DelegateCommand ResetZleceniodawcaF
        {
            get
            {
                return this.resetZleceniodawcaF;
            }
            set
            {
                this.resetZleceniodawcaF = value;
            }
        }

        public DelegateCommand ResetSampleIdF
        {
            get
            {
                return this.resetSampleIdF;
            }
            set
            {
                this.resetSampleIdF = value;
            }
        }

        public DelegateCommand ResetCustomerIdF
        {
            get
            {
                return this.resetCustomerIdF;
            }
            set
            {
                this.resetCustomerIdF = value;
            }
        }

        public DelegateCommand ResetAcceptanceDateFEqual
        {
            get
            {
                return this.resetAcceptanceDateFEqual;
            }
            set
            {
                this.resetAcceptanceDateFEqual = value;
            }
        }

        public DelegateCommand ResetAcceptanceDateFRange
        {
            get
            {
                return this.resetAcceptanceDateFRange;
            }
            set
            {
                this.resetAcceptanceDateFRange = value;
            }
        }

        public DelegateCommand ResetLabTestDateFEqual
        {
            get
            {
                return this.resetLabTestDateFEqual;
            }
            set
            {
                this.resetLabTestDateFEqual = value;
            }
        }

        public DelegateCommand ResetLabTestDateFRange
        {
            get
            {
                return this.resetLabTestDateFRange;
            }
            set
            {
                this.resetLabTestDateFRange = value;
            }
        }

        public DelegateCommand ResetIssuedDateFEqual
        {
            get
            {
                return this.resetIssuedDateFEqual;
            }
            set
            {
                this.resetIssuedDateFEqual = value;
            }
        }

        public DelegateCommand ResetIssuedDateFRange
        {
            get
            {
                return this.resetIssuedDateFRange;
            }
            set
            {
                this.resetIssuedDateFRange = value;
            }
        }

        public DelegateCommand ResetResultDNACattleF
        {
            get
            {
                return this.resetResultDNACattleF;
            }
            set
            {
                this.resetResultDNACattleF = value;
            }
        }

        public DelegateCommand ResetResultDNAPigF
        {
            get
            {
                return this.resetResultDNAPigF;
            }
            set
            {
                this.resetResultDNAPigF = value;
            }
        }

        public DelegateCommand ResetResultDNASheepF
        {
            get
            {
                return this.resetResultDNASheepF;
            }
            set
            {
                this.resetResultDNASheepF = value;
            }
        }

        public DelegateCommand ResetResultDNAHenF
        {
            get
            {
                return this.resetResultDNAHenF;
            }
            set
            {
                this.resetResultDNAHenF = value;
            }
        }

        public DelegateCommand ResetResultDNAHorseF
        {
            get
            {
                return this.resetResultDNAHorseF;
            }
            set
            {
                this.resetResultDNAHorseF = value;
            }
        }

        public DelegateCommand ResetResultDNATurkeyF
        {
            get
            {
                return this.resetResultDNATurkeyF;
            }
            set
            {
                this.resetResultDNATurkeyF = value;
            }
        }

        public DelegateCommand ResetResultDNADogF
        {
            get
            {
                return this.resetResultDNADogF;
            }
            set
            {
                this.resetResultDNADogF = value;
            }
        }

        public DelegateCommand ResetResultDNACatF
        {
            get
            {
                return this.resetResultDNACatF;
            }
            set
            {
                this.resetResultDNACatF = value;
            }
        }

        public DelegateCommand ResetExecutorF
        {
            get
            {
                return this.resetExecutorF;
            }
            set
            {
                this.resetExecutorF = value;
            }
        }

        public DelegateCommand ResetAuthorizationF
        {
            get
            {
                return this.resetAuthorizationF;
            }
            set
            {
                this.resetAuthorizationF = value;
            }
        }

        public DelegateCommand ResetNoteF
        {
            get
            {
                return this.resetNoteF;
            }
            set
            {
                this.resetNoteF = value;
            }
        }

        public DelegateCommand ResetRatingChBF
        {
            get
            {
                return this.resetRatingChBF;
            }
            set
            {
                this.resetRatingChBF = value;
            }
        }

        public DelegateCommand ResetRatingTXTF
        {
            get
            {
                return this.resetRatingTXTF;
            }
            set
            {
                this.resetRatingTXTF = value;
            }
        }

        public DelegateCommand ResetRatingF
        {
            get
            {
                return this.resetRatingF;
            }
            set
            {
                this.resetRatingF = value;
            }
        }

        /// <summary>
        /// Exposes ResetAllFilter for binding.
        /// </summary>
        public DelegateCommand ResetAll
        {
            get
            {
                return this.resetAll;
            }
            set
            {
                this.resetAll = value;
            }
        }


        /// <summary>
        /// Assigns through the property rather than the field so the change is announced and
        /// Refresh runs.
        /// </summary>
        private void ResetZleceniodawcaFFilter()
        {
            this.ZleceniodawcaF = "";
        }

        private void ResetSampleIdFFilter()
        {
            this.SampleIdF = "";
        }

        private void ResetCustomerIdFFilter()
        {
            this.CustomerIdF = "";
        }

        private void ResetAcceptanceDateFEqualFilter()
        {
            this.AcceptanceDateFEqual = "";
        }

        /// <summary>
        /// A range is two bounds; clearing both together avoids leaving a half-open range active.
        /// Each assignment triggers its own Refresh.
        /// </summary>
        private void ResetAcceptanceDateFRangeFilter()
        {
            this.AcceptanceDateFGreater = "";
            this.AcceptanceDateFLess = "";
        }

        private void ResetLabTestDateFEqualFilter()
        {
            this.LabTestDateFEqual = "";
        }

        private void ResetLabTestDateFRangeFilter()
        {
            this.LabTestDateFGreater = "";
            this.LabTestDateFLess = "";
        }

        private void ResetIssuedDateFEqualFilter()
        {
            this.IssuedDateFEqual = "";
        }

        private void ResetIssuedDateFRangeFilter()
        {
            this.IssuedDateFGreater = "";
            this.IssuedDateFLess = "";
        }

        private void ResetResultDNACattleFFilter()
        {
            this.ResultDNACattleF = "";
        }

        private void ResetResultDNAPigFFilter()
        {
            this.ResultDNAPigF = "";
        }

        private void ResetResultDNASheepFFilter()
        {
            this.ResultDNASheepF = "";
        }

        private void ResetResultDNAHenFFilter()
        {
            this.ResultDNAHenF = "";
        }

        private void ResetResultDNAHorseFFilter()
        {
            this.ResultDNAHorseF = "";
        }

        private void ResetResultDNATurkeyFFilter()
        {
            this.ResultDNATurkeyF = "";
        }

        private void ResetResultDNADogFFilter()
        {
            this.ResultDNADogF = "";
        }

        private void ResetResultDNACatFFilter()
        {
            this.ResultDNACatF = "";
        }

        private void ResetExecutorFFilter()
        {
            this.ExecutorF = "";
        }

        private void ResetAuthorizationFFilter()
        {
            this.AuthorizationF = "";
        }

        private void ResetNoteFFilter()
        {
            this.NoteF = "";
        }

        private void ResetRatingChBFFilter()
        {
            this.RatingChBF = "";
        }

        private void ResetRatingTXTFFilter()
        {
            this.RatingTXTF = "";
        }

        private void ResetRatingFFilter()
        {
            this.RatingF = "";
        }


        /// <summary>
        /// Because every property setter calls Refresh, this triggers twenty-nine refreshes in a
        /// row, one per assignment.
        /// </summary>
        private void ResetAllFilter()
        {
            this.ZleceniodawcaF = "";
            this.SampleIdF = "";
            this.CustomerIdF = "";
            // The plain date strings are never set by the constructor, so they hold null until
            // this method or a binding assigns them.
            this.AcceptanceDateF = "";
            this.AcceptanceDateFEqual = "";
            this.AcceptanceDateFGreater = "";
            this.AcceptanceDateFLess = "";
            this.LabTestDateF = "";
            this.LabTestDateFEqual = "";
            this.LabTestDateFGreater = "";
            this.LabTestDateFLess = "";
            this.IssuedDateF = "";
            this.IssuedDateFEqual = "";
            this.IssuedDateFGreater = "";
            this.IssuedDateFLess = "";
            this.ResultDNACattleF= "";
            this.ResultDNAPigF= "";
            this.ResultDNASheepF= "";
            this.ResultDNAHenF= "";
            this.ResultDNAHorseF= "";
            this.ResultDNATurkeyF="";
            this.ResultDNADogF="";
            this.ResultDNACatF="";
            this.ExecutorF="";
            this.AuthorizationF="";
            this.NoteF="";
            this.RatingChBF="";
            this.RatingTXTF="";
            this.RatingF="";
        }

        /// <summary>
        /// Pattern shared by all criterion properties: store and notify via SetProperty, then
        /// re-filter.
        /// </summary>
        public String ZleceniodawcaF
        {
            get
            {
                return this.zleceniodawcaf;
            }
            set
            {
                // SetProperty comes from the base class and raises change notification for
                // bindings.
                this.SetProperty(ref zleceniodawcaf, value);
                // Refresh runs after every assignment, even if the new value equals the old one,
                // because the result of SetProperty is not checked.
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String SampleIdF
        {
            get
            {
                return this.sampleidf;
            }
            set
            {
                this.SetProperty(ref sampleidf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String CustomerIdF
        {
            get
            {
                return this.customeridf;
            }
            set
            {
                this.SetProperty(ref customeridf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Stored and cleared like the others, but Filter reads only the Equal, Greater and Less
        /// variants.
        /// </summary>
        public String AcceptanceDateF
        {
            get
            {
                return this.acceptancedatef;
            }
            set
            {
                this.SetProperty(ref acceptancedatef, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Passed to FilterDate as the Equal argument for the acceptance date.
        /// </summary>
        public String AcceptanceDateFEqual
        {
            get
            {
                return this.acceptancedatefEqual;
            }
            set
            {
                this.SetProperty(ref acceptancedatefEqual, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Passed to FilterDate after the Less value; the argument order there is Equal, Less,
        /// Greater.
        /// </summary>
        public String AcceptanceDateFGreater
        {
            get
            {
                return this.acceptancedatefGreater;
            }
            set
            {
                this.SetProperty(ref acceptancedatefGreater, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String AcceptanceDateFLess
        {
            get
            {
                return this.acceptancedatefLess;
            }
            set
            {
                this.SetProperty(ref acceptancedatefLess, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String LabTestDateF
        {
            get
            {
                return this.labtestdatef;
            }
            set
            {
                this.SetProperty(ref labtestdatef, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String LabTestDateFEqual
        {
            get
            {
                return this.labtestdatefEqual;
            }
            set
            {
                this.SetProperty(ref labtestdatefEqual, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String LabTestDateFGreater
        {
            get
            {
                return this.labtestdatefGreater;
            }
            set
            {
                this.SetProperty(ref labtestdatefGreater, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String LabTestDateFLess
        {
            get
            {
                return this.labtestdatefLess;
            }
            set
            {
                this.SetProperty(ref labtestdatefLess, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String IssuedDateF
        {
            get
            {
                return this.issueddatef;
            }
            set
            {
                this.SetProperty(ref issueddatef, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String IssuedDateFEqual
        {
            get
            {
                return this.issueddatefEqual;
            }
            set
            {
                this.SetProperty(ref issueddatefEqual, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String IssuedDateFGreater
        {
            get
            {
                return this.issueddatefGreater;
            }
            set
            {
                this.SetProperty(ref issueddatefGreater, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String IssuedDateFLess
        {
            get
            {
                return this.issueddatefLess;
            }
            set
            {
                this.SetProperty(ref issueddatefLess, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Matched against the text form of ResultDNA.Cattle; samples with no expertise or a null
        /// value pass regardless.
        /// </summary>
        public String ResultDNACattleF
        {
            get
            {
                return this.resultdnacattlef;
            }
            set
            {
                this.SetProperty(ref resultdnacattlef, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String ResultDNAPigF
        {
            get
            {
                return this.resultdnapigf;
            }
            set
            {
                this.SetProperty(ref resultdnapigf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String ResultDNASheepF
        {
            get
            {
                return this.resultdnasheepf;
            }
            set
            {
                this.SetProperty(ref resultdnasheepf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String ResultDNAHenF
        {
            get
            {
                return this.resultdnahenf;
            }
            set
            {
                this.SetProperty(ref resultdnahenf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String ResultDNAHorseF
        {
            get
            {
                return this.resultdnahorsef;
            }
            set
            {
                this.SetProperty(ref resultdnahorsef, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String ResultDNATurkeyF
        {
            get
            {
                return this.resultdnaturkeyf;
            }
            set
            {
                this.SetProperty(ref resultdnaturkeyf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String ResultDNADogF
        {
            get
            {
                return this.resultdnadogf;
            }
            set
            {
                this.SetProperty(ref resultdnadogf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String ResultDNACatF
        {
            get
            {
                return this.resultdnacatf;
            }
            set
            {
                this.SetProperty(ref resultdnacatf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Unlike most criteria, a non-blank value here excludes samples that have no expertise or
        /// no executor.
        /// </summary>
        public String ExecutorF
        {
            get
            {
                return this.executorf;
            }
            set
            {
                this.SetProperty(ref executorf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String AuthorizationF
        {
            get
            {
                return this.authorizationf;
            }
            set
            {
                this.SetProperty(ref authorizationf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Matched against the expertise note text; any missing link in that chain lets the sample
        /// pass.
        /// </summary>
        public String NoteF
        {
            get
            {
                return this.notef;
            }
            set
            {
                this.SetProperty(ref notef, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Matched against the text form of the nullable Rating when it has a value.
        /// </summary>
        public String RatingChBF
        {
            get
            {
                return this.ratingchbf;
            }
            set
            {
                this.SetProperty(ref ratingchbf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        public String RatingTXTF
        {
            get
            {
                return this.ratingtxtf;
            }
            set
            {
                this.SetProperty(ref ratingtxtf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Checked against the same RatingText as RatingTXTF, so a sample must satisfy both.
        /// </summary>
        public String RatingF
        {
            get
            {
                return this.ratingf;
            }
            set
            {
                this.SetProperty(ref ratingf, value);
                if (this.Refresh != null)
                    this.Refresh();
            }
        }
        
        /// <summary>
        /// Returns true only when the sample passes every criterion. Missing sample data passes
        /// most checks, but executor and authorization are stricter. Any exception is reported in a
        /// message box and the item is rejected.
        /// </summary>
        public bool Filter(object obj)
        {
            try
            {
                // A non-Sample object throws here and ends in the catch below.
                Sample sample = (Sample)obj;

                // A null Zleceniodawca passes. Otherwise a substring match applies, so criterion
                // "ab" matches "Labs" but not "AB", because Contains is case-sensitive.
                bool filterZleceniodawca = sample.Zleceniodawca != null ? sample.Zleceniodawca.Contains(this.ZleceniodawcaF) : true;
                // SampleId is compared by its text form with no null check; for example, 1234
                // matches criterion "23".
                bool filterSampleId = sample.SampleId.ToString().Contains(this.SampleIdF);
                // A null CustomerId passes; otherwise a substring match applies.
                bool filterCustomerId = sample.CustomerId !=null ? sample.CustomerId.Contains(this.CustomerIdF) : true;
                bool filter01, filter04, filter07;
                // FilterDate returns three flags for one date kind, and all three must be true for
                // the sample to pass.
                FilterDate(sample.AcceptanceDate, AcceptanceDateFEqual, AcceptanceDateFLess, AcceptanceDateFGreater, out filter01, out filter04, out filter07);
                bool filter02, filter05, filter08;
                FilterDate(sample.LabTestDate, LabTestDateFEqual, LabTestDateFLess, LabTestDateFGreater, out filter02, out filter05, out filter08);
                bool filter03, filter06, filter09;
                // The null-conditional gives FilterDate a null issued date when the sample has no
                // expertise.
                FilterDate(sample.Expertise?.IssuedDate, IssuedDateFEqual, IssuedDateFLess, IssuedDateFGreater, out filter03, out filter06, out filter09);
                // The null-conditional short-circuits the whole chain, so a sample without
                // expertise yields null and passes. ResultDNA itself is read without a check, so a
                // sample with expertise is expected to carry one; otherwise the catch decides.
                bool filterResultDNACattle = sample.Expertise?.ResultDNA.Cattle != null ? sample.Expertise.ResultDNA.Cattle.ToString().Contains(this.ResultDNACattleF) : true;
                bool filterResultDNAPig = sample.Expertise?.ResultDNA.Pig != null ? sample.Expertise.ResultDNA.Pig.ToString().Contains(this.ResultDNAPigF) : true;
                bool filterResultDNASheep = sample.Expertise?.ResultDNA.Sheep != null ? sample.Expertise.ResultDNA.Sheep.ToString().Contains(this.ResultDNASheepF) : true;
                bool filterResultDNAHen = sample.Expertise?.ResultDNA.Hen != null ? sample.Expertise.ResultDNA.Hen.ToString().Contains(this.ResultDNAHenF) : true;
                bool filterResultDNAHorse = sample.Expertise?.ResultDNA.Horse != null ? sample.Expertise.ResultDNA.Horse.ToString().Contains(this.ResultDNAHorseF) : true;
                bool filterResultDNATurkey = sample.Expertise?.ResultDNA.Turkey != null ? sample.Expertise.ResultDNA.Turkey.ToString().Contains(this.ResultDNATurkeyF) : true;
                bool filterResultDNADog = sample.Expertise?.ResultDNA.Dog != null ? sample.Expertise.ResultDNA.Dog.ToString().Contains(this.ResultDNADogF) : true;
                // All eight species checks follow the same rule: no value passes, and a value must
                // contain the criterion in its text form.
                bool filterResultDNACat = sample.Expertise?.ResultDNA.Cat != null ? sample.Expertise.ResultDNA.Cat.ToString().Contains(this.ResultDNACatF) : true;
                // A null, empty or whitespace-only executor criterion disables this check
                // entirely.
                bool filterExecutor = String.IsNullOrWhiteSpace(this.ExecutorF) ? true : false;
                bool emptyTest = sample.Expertise == null ? true : false;
                // When a criterion is given and expertise is missing, filterExecutor stays false.
                // For example, criterion "Kow" on a sample without expertise hides it.
                if (!filterExecutor & !emptyTest)
                {
                    // A null Executor also fails here, unlike the null-passes rule used by the
                    // other fields.
                    filterExecutor = sample.Expertise.Executor != null ? sample.Expertise.Executor.ToString().Contains(this.ExecutorF) : false;
                }
                // Same rule as the executor check: a blank criterion passes everything, and
                // otherwise missing expertise or a null Authorized value fails.
                bool filterAuthorized = String.IsNullOrWhiteSpace(this.AuthorizationF) ? true : false;
                bool testExpertise = sample.Expertise == null ? true : false;
                if (!filterAuthorized & !testExpertise)
                {
                    // Authorized is compared through its text form, so the criterion must appear
                    // in whatever ToString returns for it.
                    filterAuthorized = sample.Expertise.Authorized != null ? sample.Expertise.Authorized.ToString().Contains(this.AuthorizationF) : false;
                }

                // Starts as passing and is tightened only when expertise, its note and the note
                // text all exist.
                bool filterNote = true;
                bool emptyTest1 = sample.Expertise == null ? true : false;
                if (!emptyTest1)
                {
                    bool emptyTest2 = sample.Expertise.Note == null ? true : false;
                    if (!emptyTest2)
                    {
                        // NoteF has no blank test; an empty criterion still passes because
                        // Contains("") is true.
                        filterNote = sample.Expertise.Note.Text != null ? sample.Expertise.Note.Text.Contains(NoteF) : true;
                    }
                }

                // Rating.ToString() on the nullable gives the text of the underlying value; with
                // no value the sample passes.
                bool filterRatingChB = sample.Rating.HasValue ? sample.Rating.ToString().Contains(this.RatingChBF) : true;
                // RatingText is already a string, so ToString returns its own value; a null
                // RatingText passes.
                bool filterRatingTXT = sample.RatingText != null ? sample.RatingText.ToString().Contains(this.RatingTXTF) : true;
                // Second test on RatingText. With RatingTXTF "x" and RatingF "y", RatingText "xy"
                // passes and "x" fails.
                bool filterRating = sample.RatingText != null ? sample.RatingText.Contains(this.RatingF) : true;


                // A single failing flag rejects the sample. All flags are computed before this
                // line, so an exception in any of them rejects the sample through the catch.
                return filterZleceniodawca && filterSampleId && filterCustomerId && filter01 && filter04 && filter07 &&
                    filter02 && filter05 && filter08 && filter03 && filter06 && filter09 && filterResultDNACattle &&
                    filterResultDNAPig && filterResultDNASheep && filterResultDNAHen && filterResultDNAHorse &&
                    filterResultDNATurkey && filterResultDNADog && filterResultDNACat && filterExecutor &&
                    filterAuthorized && filterNote && filterRatingChB && filterRatingTXT && filterRating;
            }
            catch (Exception e)
            {
                // Shows a message box for every call that throws, so a failure affecting many
                // items shows many boxes during one refresh.
                System.Windows.MessageBox.Show(e.ToString());
            }
            // Reached only after an exception; the successful path returns above.
            return false;
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
