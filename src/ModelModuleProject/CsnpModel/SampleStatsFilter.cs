/*
 * Holds the criteria for narrowing a list of SampleStats records, all typed as text, and decides
 * for each record on its own whether it passes. The criteria are 70 string properties. Each setter
 * stores its value through SetProperty and then calls the Refresh callback, if one has been
 * assigned. Filter casts the item to SampleStats and matches the text columns by substring. It
 * hands each numeric column, with its Equal, Less and Greater criteria, to FilterInt,
 * FilterDecimal or FilterDouble, and passes the record only when every resulting flag is true.
 * DelegateCommand properties built in the constructor clear one criterion, a Greater and Less
 * pair, or everything at once.
 */
using Prism.Commands;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CsnpModel
{
    /// <summary>
    /// Keeps only criteria and no records, so the verdict for one record never depends on any other
    /// record.
    /// </summary>
    public class SampleStatsFilter : AFilter, IFilter
    {
        #region Fields

        /// <summary>
        /// Sample id criteria have no reset command of their own. Only the full reset clears them;
        /// otherwise they keep their values until a binding changes them.
        /// </summary>
        private string sampleidEqual;
        private string sampleidGreater;
        private string sampleidLess;
        /// <summary>
        /// Text criteria such as this one are matched with String.Contains against a record column,
        /// so any substring counts, and the constructor starts them at an empty string, which every
        /// non-null value contains.
        /// </summary>
        private string samplename;
        private string polishname;
        /// <summary>
        /// Each numeric column has four fields: a single value, then Equal, Greater and Less. A
        /// Range reset command clears the Greater and Less pair together, and an Equal command
        /// clears Equal alone.
        /// </summary>
        private string heterozygosityx;
        private string heterozygosityxEqual;
        private string heterozygosityxGreater;
        private string heterozygosityxLess;
        /// <summary>
        /// The HzygosityXAccuracy criteria are checked against the record's wiarygodnoscX column,
        /// and the HeterozygosityX ones against heterozygotycznoscX.
        /// </summary>
        private string hzygosityxaccuracy;
        private string hzygosityxaccuracyEqual;
        private string hzygosityxaccuracyGreater;
        private string hzygosityxaccuracyLess;
        private string callrate;
        private string callrateEqual;
        private string callrateGreater;
        private string callrateLess;
        private string callratef;
        private string callratefEqual;
        private string callratefGreater;
        private string callratefLess;
        private string inputrate;
        private string inputrateEqual;
        private string inputrateGreater;
        private string inputrateLess;
        private string inputratef;
        private string inputratefEqual;
        private string inputratefGreater;
        private string inputratefLess;
        /// <summary>
        /// These criteria meet a count column that Filter turns into a double before comparing, so
        /// a stored count of 54000 arrives as 54000.0.
        /// </summary>
        private string numberofgenetypedsnp;
        private string numberofgenetypedsnpEqual;
        private string numberofgenetypedsnpGreater;
        private string numberofgenetypedsnpLess;
        /// <summary>
        /// The three father text criteria match sire_id_int, sire_id_pol and sire_name. The two
        /// mother text criteria further down match dam_id_int and dam_name.
        /// </summary>
        private string internationalfatherid;
        private string polishfatherid;
        private string fathername;
        private string numberofsnpsconflictstofatherrealdata;
        private string numberofsnpsconflictstofatherrealdataEqual;
        private string numberofsnpsconflictstofatherrealdataGreater;
        private string numberofsnpsconflictstofatherrealdataLess;
        /// <summary>
        /// The father compliance criteria go through FilterDouble after a float-to-double step. The
        /// mother compliance criteria go through FilterDecimal with no conversion, so the two
        /// parents' compliance values are handled by different helpers.
        /// </summary>
        private string percentagesnpscompliancetofatherrealdata;
        private string percentagesnpscompliancetofatherrealdataEqual;
        private string percentagesnpscompliancetofatherrealdataGreater;
        private string percentagesnpscompliancetofatherrealdataLess;
        private string internationalmotherid;
        private string mothername;
        private string numberofsnpsconflictstomotherrealdata;
        private string numberofsnpsconflictstomotherrealdataEqual;
        private string numberofsnpsconflictstomotherrealdataGreater;
        private string numberofsnpsconflictstomotherrealdataLess;
        private string percentagesnpscompliancetomotherrealdata;
        private string percentagesnpscompliancetomotherrealdataEqual;
        private string percentagesnpscompliancetomotherrealdataGreater;
        private string percentagesnpscompliancetomotherrealdataLess;
        /// <summary>
        /// The four frequency groups, AA, BB, NN and minor, are all checked with FilterDecimal
        /// against AA_freq, BB_freq, NN_freq and Minor_freq.
        /// </summary>
        private string aafreq;
        private string aafreqEqual;
        private string aafreqGreater;
        private string aafreqLess;
        private string bbfreq;
        private string bbfreqEqual;
        private string bbfreqGreater;
        private string bbfreqLess;
        private string nnfreq;
        private string nnfreqEqual;
        private string nnfreqGreater;
        private string nnfreqLess;
        private string minorfreq;
        private string minorfreqEqual;
        private string minorfreqGreater;
        private string minorfreqLess;

        #endregion

        #region Granted Upon Constructing New SampleStatsFilter

        /// <summary>
        /// Only the seven text criteria are set here. The numeric criteria stay null until a
        /// binding or a reset writes them, and a reset writes an empty string, not null. Refresh is
        /// still unassigned while these setters run, because an object initializer can only assign
        /// it after the constructor returns, so they store values without calling anything.
        /// </summary>
        public SampleStatsFilter ()
        {
            // Starting text criteria at an empty string matters because Filter calls Contains with
            // them. "Bella".Contains("") is true, so a fresh filter lets every record through its
            // text checks.
            SampleName = "";
            PolishName = "";
            InternationalFatherId = "";
            PolishFatherId = "";
            FatherName = "";
            InternationalMotherId = "";
            MotherName = "";

            // Each command wraps a private method that assigns through the public setters, so a
            // reset takes the same SetProperty and Refresh path as a user edit. There are 37
            // commands for single criteria or ranges, plus ResetAll.
            ResetSampleName = new DelegateCommand (ResetSampleNameFilter);
            ResetPolishName = new DelegateCommand (ResetPolishNameFilter);
            ResetHeterozygosityXEqual = new DelegateCommand (ResetHeterozygosityXEqualFilter);
            ResetHeterozygosityXRange = new DelegateCommand (ResetHeterozygosityXRangeFilter);
            ResetHzygosityXAccuracyEqual = new DelegateCommand (ResetHzygosityXAccuracyEqualFilter);
            ResetHzygosityXAccuracyRange = new DelegateCommand (ResetHzygosityXAccuracyRangeFilter);
            ResetCallRateEqual = new DelegateCommand (ResetCallRateEqualFilter);
            ResetCallRateRange = new DelegateCommand (ResetCallRateRangeFilter);
            ResetCallRateFEqual = new DelegateCommand (ResetCallRateFEqualFilter);
            ResetCallRateFRange = new DelegateCommand (ResetCallRateFRangeFilter);
            ResetInputRateEqual = new DelegateCommand (ResetInputRateEqualFilter);
            ResetInputRateRange = new DelegateCommand (ResetInputRateRangeFilter);
            ResetInputRateFEqual = new DelegateCommand (ResetInputRateFEqualFilter);
            ResetInputRateFRange = new DelegateCommand (ResetInputRateFRangeFilter);
            ResetNumberOfGenetypedSnpEqual = new DelegateCommand (ResetNumberOfGenetypedSnpEqualFilter);
            ResetNumberOfGenetypedSnpRange = new DelegateCommand (ResetNumberOfGenetypedSnpRangeFilter);
            ResetInternationalFatherId = new DelegateCommand (ResetInternationalFatherIdFilter);
            ResetPolishFatherId = new DelegateCommand (ResetPolishFatherIdFilter);
            ResetFatherName = new DelegateCommand (ResetFatherNameFilter);
            ResetNumberOfSnpsConflictsToFatherRealDataEqual = new DelegateCommand (ResetNumberOfSnpsConflictsToFatherRealDataEqualFilter);
            ResetNumberOfSnpsConflictsToFatherRealDataRange = new DelegateCommand (ResetNumberOfSnpsConflictsToFatherRealDataRangeFilter);
            ResetPercentageSnpsComplianceToFatherRealDataEqual = new DelegateCommand (ResetPercentageSnpsComplianceToFatherRealDataEqualFilter);
            ResetPercentageSnpsComplianceToFatherRealDataRange = new DelegateCommand (ResetPercentageSnpsComplianceToFatherRealDataRangeFilter);
            ResetInternationalMotherId = new DelegateCommand (ResetInternationalMotherIdFilter);
            ResetMotherName = new DelegateCommand (ResetMotherNameFilter);
            ResetNumberOfSnpsConflictsToMotherRealDataEqual = new DelegateCommand (ResetNumberOfSnpsConflictsToMotherRealDataEqualFilter);
            ResetNumberOfSnpsConflictsToMotherRealDataRange = new DelegateCommand (ResetNumberOfSnpsConflictsToMotherRealDataRangeFilter);
            ResetPercentageSnpsComplianceToMotherRealDataEqual = new DelegateCommand (ResetPercentageSnpsComplianceToMotherRealDataEqualFilter);
            ResetPercentageSnpsComplianceToMotherRealDataRange = new DelegateCommand (ResetPercentageSnpsComplianceToMotherRealDataRangeFilter);
            ResetAaFreqEqual = new DelegateCommand (ResetAaFreqEqualFilter);
            ResetAaFreqRange = new DelegateCommand (ResetAaFreqRangeFilter);
            ResetBbFreqEqual = new DelegateCommand (ResetBbFreqEqualFilter);
            ResetBbFreqRange = new DelegateCommand (ResetBbFreqRangeFilter);
            ResetNnFreqEqual = new DelegateCommand (ResetNnFreqEqualFilter);
            ResetNnFreqRange = new DelegateCommand (ResetNnFreqRangeFilter);
            ResetMinorFreqEqual = new DelegateCommand (ResetMinorFreqEqualFilter);
            ResetMinorFreqRange = new DelegateCommand (ResetMinorFreqRangeFilter);
            ResetAll = new DelegateCommand (ResetAllFilter);
        }

        #endregion

        #region Events

        /// <summary>
        /// The callback the owner assigns. Every setter calls it right after storing its value,
        /// whether or not the value changed. While it is null, edits only store the value.
        /// </summary>
        public Action Refresh { get; set; }

        #endregion

        #region Reset Commands

        /// <summary>
        /// All 38 command properties are filled in the constructor. Each is settable from outside,
        /// and a caller reading the property gets whatever was assigned last.
        /// </summary>
        public DelegateCommand ResetSampleName { get; set; }
        public DelegateCommand ResetPolishName { get; set; }
        /// <summary>
        /// Equal commands clear only the Equal criterion of a column and leave its Greater and Less
        /// range untouched.
        /// </summary>
        public DelegateCommand ResetHeterozygosityXEqual { get; set; }
        /// <summary>
        /// Range commands clear both Greater and Less of a column in one go and leave Equal as it
        /// is.
        /// </summary>
        public DelegateCommand ResetHeterozygosityXRange { get; set; }
        public DelegateCommand ResetHzygosityXAccuracyEqual { get; set; }
        public DelegateCommand ResetHzygosityXAccuracyRange { get; set; }
        public DelegateCommand ResetCallRateEqual { get; set; }
        public DelegateCommand ResetCallRateRange { get; set; }
        public DelegateCommand ResetCallRateFEqual { get; set; }
        public DelegateCommand ResetCallRateFRange { get; set; }
        public DelegateCommand ResetInputRateEqual { get; set; }
        public DelegateCommand ResetInputRateRange { get; set; }
        public DelegateCommand ResetInputRateFEqual { get; set; }
        public DelegateCommand ResetInputRateFRange { get; set; }
        public DelegateCommand ResetNumberOfGenetypedSnpEqual { get; set; }
        public DelegateCommand ResetNumberOfGenetypedSnpRange { get; set; }
        /// <summary>
        /// Text columns have a single command each because they have one criterion and no range.
        /// </summary>
        public DelegateCommand ResetInternationalFatherId { get; set; }
        public DelegateCommand ResetPolishFatherId { get; set; }
        public DelegateCommand ResetFatherName { get; set; }
        public DelegateCommand ResetNumberOfSnpsConflictsToFatherRealDataEqual { get; set; }
        public DelegateCommand ResetNumberOfSnpsConflictsToFatherRealDataRange { get; set; }
        public DelegateCommand ResetPercentageSnpsComplianceToFatherRealDataEqual { get; set; }
        public DelegateCommand ResetPercentageSnpsComplianceToFatherRealDataRange { get; set; }
        public DelegateCommand ResetInternationalMotherId { get; set; }
        public DelegateCommand ResetMotherName { get; set; }
        public DelegateCommand ResetNumberOfSnpsConflictsToMotherRealDataEqual { get; set; }
        public DelegateCommand ResetNumberOfSnpsConflictsToMotherRealDataRange { get; set; }
        public DelegateCommand ResetPercentageSnpsComplianceToMotherRealDataEqual { get; set; }
        public DelegateCommand ResetPercentageSnpsComplianceToMotherRealDataRange { get; set; }
        public DelegateCommand ResetAaFreqEqual { get; set; }
        public DelegateCommand ResetAaFreqRange { get; set; }
        public DelegateCommand ResetBbFreqEqual { get; set; }
        public DelegateCommand ResetBbFreqRange { get; set; }
        public DelegateCommand ResetNnFreqEqual { get; set; }
        public DelegateCommand ResetNnFreqRange { get; set; }
        public DelegateCommand ResetMinorFreqEqual { get; set; }
        public DelegateCommand ResetMinorFreqRange { get; set; }
        /// <summary>
        /// Bound to ResetAllFilter, which walks all 70 criteria rather than only the 37 that have a
        /// command of their own.
        /// </summary>
        public DelegateCommand ResetAll { get; set; }

        #endregion

        #region Methods

        #region Reset Commands

        /// <summary>
        /// Each reset assigns through the public property, never the field. Writing the field
        /// directly would skip both SetProperty and the Refresh call.
        /// </summary>
        private void ResetSampleNameFilter () { SampleName = ""; }
        private void ResetPolishNameFilter () { PolishName = ""; }
        private void ResetHeterozygosityXEqualFilter () { HeterozygosityXEqual = ""; }
        /// <summary>
        /// Two assignments mean two Refresh calls. After the first, Greater is empty but Less still
        /// holds its old value, so anything triggered in between sees a range bounded by Less
        /// alone. For example, with Greater 0.2 and Less 0.8, the intermediate state has only the
        /// 0.8 bound.
        /// </summary>
        private void ResetHeterozygosityXRangeFilter () { HeterozygosityXGreater = ""; HeterozygosityXLess = ""; }
        private void ResetHzygosityXAccuracyEqualFilter () { HzygosityXAccuracyEqual = ""; }
        private void ResetHzygosityXAccuracyRangeFilter () { HzygosityXAccuracyGreater = ""; HzygosityXAccuracyLess = ""; }
        private void ResetCallRateEqualFilter () { CallRateEqual = ""; }
        private void ResetCallRateRangeFilter () { CallRateGreater = ""; CallRateLess = ""; }
        private void ResetCallRateFEqualFilter () { CallRateFEqual = ""; }
        private void ResetCallRateFRangeFilter () { CallRateFGreater = ""; CallRateFLess = ""; }
        private void ResetInputRateEqualFilter () { InputRateEqual = ""; }
        private void ResetInputRateRangeFilter () { InputRateGreater = ""; InputRateLess = ""; }
        private void ResetInputRateFEqualFilter () { InputRateFEqual = ""; }
        private void ResetInputRateFRangeFilter () { InputRateFGreater = ""; InputRateFLess = ""; }
        private void ResetNumberOfGenetypedSnpEqualFilter () { NumberOfGenetypedSnpEqual = ""; }
        /// <summary>
        /// Clears both bounds of the genotyped count. The Equal criterion for the same column
        /// survives, so a record can still be excluded by it afterwards.
        /// </summary>
        private void ResetNumberOfGenetypedSnpRangeFilter () { NumberOfGenetypedSnpGreater = ""; NumberOfGenetypedSnpLess = ""; }
        /// <summary>
        /// Sets the criterion to an empty string rather than null, which keeps the Contains call in
        /// Filter matching every non-null sire_id_int.
        /// </summary>
        private void ResetInternationalFatherIdFilter () { InternationalFatherId = ""; }
        private void ResetPolishFatherIdFilter () { PolishFatherId = ""; }
        private void ResetFatherNameFilter () { FatherName = ""; }
        private void ResetNumberOfSnpsConflictsToFatherRealDataEqualFilter () { NumberOfSnpsConflictsToFatherRealDataEqual = ""; }
        private void ResetNumberOfSnpsConflictsToFatherRealDataRangeFilter () { NumberOfSnpsConflictsToFatherRealDataGreater = ""; NumberOfSnpsConflictsToFatherRealDataLess = ""; }
        private void ResetPercentageSnpsComplianceToFatherRealDataEqualFilter () { PercentageSnpsComplianceToFatherRealDataEqual = ""; }
        private void ResetPercentageSnpsComplianceToFatherRealDataRangeFilter () { PercentageSnpsComplianceToFatherRealDataGreater = ""; PercentageSnpsComplianceToFatherRealDataLess = ""; }
        private void ResetInternationalMotherIdFilter () { InternationalMotherId = ""; }
        private void ResetMotherNameFilter () { MotherName = ""; }
        private void ResetNumberOfSnpsConflictsToMotherRealDataEqualFilter () { NumberOfSnpsConflictsToMotherRealDataEqual = ""; }
        private void ResetNumberOfSnpsConflictsToMotherRealDataRangeFilter () { NumberOfSnpsConflictsToMotherRealDataGreater = ""; NumberOfSnpsConflictsToMotherRealDataLess = ""; }
        private void ResetPercentageSnpsComplianceToMotherRealDataEqualFilter () { PercentageSnpsComplianceToMotherRealDataEqual = ""; }
        private void ResetPercentageSnpsComplianceToMotherRealDataRangeFilter () { PercentageSnpsComplianceToMotherRealDataGreater = ""; PercentageSnpsComplianceToMotherRealDataLess = ""; }
        private void ResetAaFreqEqualFilter () { AaFreqEqual = ""; }
        private void ResetAaFreqRangeFilter () { AaFreqGreater = ""; AaFreqLess = ""; }
        private void ResetBbFreqEqualFilter () { BbFreqEqual = ""; }
        private void ResetBbFreqRangeFilter () { BbFreqGreater = ""; BbFreqLess = ""; }
        private void ResetNnFreqEqualFilter () { NnFreqEqual = ""; }
        private void ResetNnFreqRangeFilter () { NnFreqGreater = ""; NnFreqLess = ""; }
        private void ResetMinorFreqEqualFilter () { MinorFreqEqual = ""; }
        /// <summary>
        /// This and the other helpers are also called from ResetAllFilter, which reuses them for
        /// every numeric column instead of repeating their assignments.
        /// </summary>
        private void ResetMinorFreqRangeFilter () { MinorFreqGreater = ""; MinorFreqLess = ""; }
        /// <summary>
        /// Each assignment below goes through its setter, so a full reset raises a PropertyChanged
        /// notification and runs Refresh for every cleared value. The list is re-filtered after
        /// each one.
        /// </summary>
        private void ResetAllFilter ()
        {
            // Sample id criteria are assigned directly here because there is no reset helper for
            // them. The final state does not depend on order, as every criterion ends empty, but
            // each assignment triggers a Refresh while the later criteria still hold their old
            // values.
            SampleIdEqual = "";
            SampleIdGreater = "";
            SampleIdLess = "";
            SampleName = "";
            PolishName = "";
            // These assignments set the single-value properties, such as HeterozygosityX, and the
            // reset helpers clear the Equal, Greater and Less properties that Filter reads.
            HeterozygosityX = "";
            // Calling the helpers keeps ResetAll in step with the individual commands. For each
            // numeric column this is four setter calls: the single value, then Equal, Greater and
            // Less.
            ResetHeterozygosityXEqualFilter (); ResetHeterozygosityXRangeFilter ();
            HzygosityXAccuracy = "";
            ResetHzygosityXAccuracyEqualFilter (); ResetHzygosityXAccuracyRangeFilter ();
            CallRate = "";
            ResetCallRateEqualFilter (); ResetCallRateRangeFilter ();
            CallRateF = "";
            ResetCallRateFEqualFilter (); ResetCallRateFRangeFilter ();
            InputRate = "";
            ResetInputRateEqualFilter (); ResetInputRateRangeFilter ();
            InputRateF = "";
            ResetInputRateFEqualFilter (); ResetInputRateFRangeFilter ();
            NumberOfGenetypedSnp = "";
            ResetNumberOfGenetypedSnpEqualFilter (); ResetNumberOfGenetypedSnpRangeFilter ();
            // Text criteria are reset to an empty string, the same value the constructor gives
            // them, so after ResetAll they behave exactly as on a fresh instance.
            InternationalFatherId = "";
            PolishFatherId = "";
            FatherName = "";
            NumberOfSnpsConflictsToFatherRealData = "";
            ResetNumberOfSnpsConflictsToFatherRealDataEqualFilter (); ResetNumberOfSnpsConflictsToFatherRealDataRangeFilter ();
            PercentageSnpsComplianceToFatherRealData = "";
            ResetPercentageSnpsComplianceToFatherRealDataEqualFilter (); ResetPercentageSnpsComplianceToFatherRealDataRangeFilter ();
            InternationalMotherId = "";
            MotherName = "";
            NumberOfSnpsConflictsToMotherRealData = "";
            ResetNumberOfSnpsConflictsToMotherRealDataEqualFilter (); ResetNumberOfSnpsConflictsToMotherRealDataRangeFilter ();
            PercentageSnpsComplianceToMotherRealData = "";
            ResetPercentageSnpsComplianceToMotherRealDataEqualFilter (); ResetPercentageSnpsComplianceToMotherRealDataRangeFilter ();
            AaFreq = "";
            ResetAaFreqEqualFilter (); ResetAaFreqRangeFilter ();
            BbFreq = "";
            ResetBbFreqEqualFilter (); ResetBbFreqRangeFilter ();
            NnFreq = "";
            ResetNnFreqEqualFilter (); ResetNnFreqRangeFilter ();
            // By the end, 70 setters have run, so Refresh has run 70 times: 3 for the sample id, 2
            // for the name columns, 60 for 15 numeric columns of 4 each, and 5 for the parent text
            // criteria.
            MinorFreq = "";
            ResetMinorFreqEqualFilter (); ResetMinorFreqRangeFilter ();
        }
        #endregion

        #region String Filtering Setters
        /// <summary>
        /// Sample id criteria are the only ones passed to FilterInt. The other numeric columns go
        /// to FilterDecimal or FilterDouble.
        /// </summary>
        public string SampleIdEqual
        {
            get
            {
                return sampleidEqual;
            }
            set
            {
                // Using nameof ties the name passed to SetProperty to the property itself, so
                // renaming the property keeps the two in step.
                SetProperty (ref sampleidEqual, value, nameof (SampleIdEqual));
                // Refresh runs after SetProperty has stored the value, so anything Refresh
                // triggers that reads this getter sees the new criterion. Calling it first would
                // expose the old one.
                if (Refresh != null) Refresh ();
            }
        }
        public string SampleIdGreater
        {
            get
            {
                return sampleidGreater;
            }
            set
            {
                SetProperty (ref sampleidGreater, value, nameof (SampleIdGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string SampleIdLess
        {
            get
            {
                return sampleidLess;
            }
            set
            {
                SetProperty (ref sampleidLess, value, nameof (SampleIdLess));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// Matched case-sensitively, since String.Contains with a string argument compares
        /// ordinally. A criterion "bel" passes "Isabel" but not "Bella".
        /// </summary>
        public string SampleName
        {
            get
            {
                return samplename;
            }
            set
            {
                SetProperty (ref samplename, value, nameof (SampleName));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// Matched against the record's id_pol column, not a name column. A record whose id_pol is
        /// null passes whatever is typed here.
        /// </summary>
        public string PolishName
        {
            get
            {
                return polishname;
            }
            set
            {
                SetProperty (ref polishname, value, nameof (PolishName));
                if (Refresh != null) Refresh ();
            }
        }
        public string HeterozygosityX
        {
            get
            {
                return heterozygosityx;
            }
            set
            {
                SetProperty (ref heterozygosityx, value, nameof (HeterozygosityX));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// Passed to FilterDecimal together with the record's heterozygotycznoscX value. Equal,
        /// Less and Greater each yield their own flag, and all three must be true for the record to
        /// pass.
        /// </summary>
        public string HeterozygosityXEqual
        {
            get
            {
                return heterozygosityxEqual;
            }
            set
            {
                SetProperty (ref heterozygosityxEqual, value, nameof (HeterozygosityXEqual));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// In Filter the helper arguments come in the order Equal, Less, Greater, which differs
        /// from the field order Equal, Greater, Less. A new column must follow the call order.
        /// </summary>
        public string HeterozygosityXGreater
        {
            get
            {
                return heterozygosityxGreater;
            }
            set
            {
                SetProperty (ref heterozygosityxGreater, value, nameof (HeterozygosityXGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string HeterozygosityXLess
        {
            get
            {
                return heterozygosityxLess;
            }
            set
            {
                SetProperty (ref heterozygosityxLess, value, nameof (HeterozygosityXLess));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// The properties use the HzygosityXAccuracy spelling while the flags in Filter are named
        /// heterozygosityXAccuracy, so a search under either spelling finds only part of the uses.
        /// </summary>
        public string HzygosityXAccuracy
        {
            get
            {
                return hzygosityxaccuracy;
            }
            set
            {
                SetProperty (ref hzygosityxaccuracy, value, nameof (HzygosityXAccuracy));
                if (Refresh != null) Refresh ();
            }
        }
        public string HzygosityXAccuracyEqual
        {
            get
            {
                return hzygosityxaccuracyEqual;
            }
            set
            {
                SetProperty (ref hzygosityxaccuracyEqual, value, nameof (HzygosityXAccuracyEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string HzygosityXAccuracyGreater
        {
            get
            {
                return hzygosityxaccuracyGreater;
            }
            set
            {
                SetProperty (ref hzygosityxaccuracyGreater, value, nameof (HzygosityXAccuracyGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string HzygosityXAccuracyLess
        {
            get
            {
                return hzygosityxaccuracyLess;
            }
            set
            {
                SetProperty (ref hzygosityxaccuracyLess, value, nameof (HzygosityXAccuracyLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string CallRate
        {
            get
            {
                return callrate;
            }
            set
            {
                SetProperty (ref callrate, value, nameof (CallRate));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// Call_rate and CallRateF are separate columns with separate criteria. Setting
        /// CallRateEqual never constrains the CallRateF column, and the reverse holds too.
        /// </summary>
        public string CallRateEqual
        {
            get
            {
                return callrateEqual;
            }
            set
            {
                SetProperty (ref callrateEqual, value, nameof (CallRateEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string CallRateGreater
        {
            get
            {
                return callrateGreater;
            }
            set
            {
                SetProperty (ref callrateGreater, value, nameof (CallRateGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string CallRateLess
        {
            get
            {
                return callrateLess;
            }
            set
            {
                SetProperty (ref callrateLess, value, nameof (CallRateLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string CallRateF
        {
            get
            {
                return callratef;
            }
            set
            {
                SetProperty (ref callratef, value, nameof (CallRateF));
                if (Refresh != null) Refresh ();
            }
        }
        public string CallRateFEqual
        {
            get
            {
                return callratefEqual;
            }
            set
            {
                SetProperty (ref callratefEqual, value, nameof (CallRateFEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string CallRateFGreater
        {
            get
            {
                return callratefGreater;
            }
            set
            {
                SetProperty (ref callratefGreater, value, nameof (CallRateFGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string CallRateFLess
        {
            get
            {
                return callratefLess;
            }
            set
            {
                SetProperty (ref callratefLess, value, nameof (CallRateFLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string InputRate
        {
            get
            {
                return inputrate;
            }
            set
            {
                SetProperty (ref inputrate, value, nameof (InputRate));
                if (Refresh != null) Refresh ();
            }
        }
        public string InputRateEqual
        {
            get
            {
                return inputrateEqual;
            }
            set
            {
                SetProperty (ref inputrateEqual, value, nameof (InputRateEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string InputRateGreater
        {
            get
            {
                return inputrateGreater;
            }
            set
            {
                SetProperty (ref inputrateGreater, value, nameof (InputRateGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string InputRateLess
        {
            get
            {
                return inputrateLess;
            }
            set
            {
                SetProperty (ref inputrateLess, value, nameof (InputRateLess));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// InputRateF criteria are compared in Filter with the ImputeRateF column, just as the
        /// InputRate ones meet Impute_rate.
        /// </summary>
        public string InputRateF
        {
            get
            {
                return inputratef;
            }
            set
            {
                SetProperty (ref inputratef, value, nameof (InputRateF));
                if (Refresh != null) Refresh ();
            }
        }
        public string InputRateFEqual
        {
            get
            {
                return inputratefEqual;
            }
            set
            {
                SetProperty (ref inputratefEqual, value, nameof (InputRateFEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string InputRateFGreater
        {
            get
            {
                return inputratefGreater;
            }
            set
            {
                SetProperty (ref inputratefGreater, value, nameof (InputRateFGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string InputRateFLess
        {
            get
            {
                return inputratefLess;
            }
            set
            {
                SetProperty (ref inputratefLess, value, nameof (InputRateFLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfGenetypedSnp
        {
            get
            {
                return numberofgenetypedsnp;
            }
            set
            {
                SetProperty (ref numberofgenetypedsnp, value, nameof (NumberOfGenetypedSnp));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfGenetypedSnpEqual
        {
            get
            {
                return numberofgenetypedsnpEqual;
            }
            set
            {
                SetProperty (ref numberofgenetypedsnpEqual, value, nameof (NumberOfGenetypedSnpEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfGenetypedSnpGreater
        {
            get
            {
                return numberofgenetypedsnpGreater;
            }
            set
            {
                SetProperty (ref numberofgenetypedsnpGreater, value, nameof (NumberOfGenetypedSnpGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfGenetypedSnpLess
        {
            get
            {
                return numberofgenetypedsnpLess;
            }
            set
            {
                SetProperty (ref numberofgenetypedsnpLess, value, nameof (NumberOfGenetypedSnpLess));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// A substring match: "12" passes the sire_id_int values "PL123" and "9120" alike, so
        /// typing a full id still lets through longer ids that contain it.
        /// </summary>
        public string InternationalFatherId
        {
            get
            {
                return internationalfatherid;
            }
            set
            {
                SetProperty (ref internationalfatherid, value, nameof (InternationalFatherId));
                if (Refresh != null) Refresh ();
            }
        }
        public string PolishFatherId
        {
            get
            {
                return polishfatherid;
            }
            set
            {
                SetProperty (ref polishfatherid, value, nameof (PolishFatherId));
                if (Refresh != null) Refresh ();
            }
        }
        public string FatherName
        {
            get
            {
                return fathername;
            }
            set
            {
                SetProperty (ref fathername, value, nameof (FatherName));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfSnpsConflictsToFatherRealData
        {
            get
            {
                return numberofsnpsconflictstofatherrealdata;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstofatherrealdata, value, nameof (NumberOfSnpsConflictsToFatherRealData));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// Compared through FilterDouble against a count cast first to int and then to double?, so
        /// a conflict count of 3 arrives as 3.0.
        /// </summary>
        public string NumberOfSnpsConflictsToFatherRealDataEqual
        {
            get
            {
                return numberofsnpsconflictstofatherrealdataEqual;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstofatherrealdataEqual, value, nameof (NumberOfSnpsConflictsToFatherRealDataEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfSnpsConflictsToFatherRealDataGreater
        {
            get
            {
                return numberofsnpsconflictstofatherrealdataGreater;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstofatherrealdataGreater, value, nameof (NumberOfSnpsConflictsToFatherRealDataGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfSnpsConflictsToFatherRealDataLess
        {
            get
            {
                return numberofsnpsconflictstofatherrealdataLess;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstofatherrealdataLess, value, nameof (NumberOfSnpsConflictsToFatherRealDataLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string PercentageSnpsComplianceToFatherRealData
        {
            get
            {
                return percentagesnpscompliancetofatherrealdata;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetofatherrealdata, value, nameof (PercentageSnpsComplianceToFatherRealData));
                if (Refresh != null) Refresh ();
            }
        }
        public string PercentageSnpsComplianceToFatherRealDataEqual
        {
            get
            {
                return percentagesnpscompliancetofatherrealdataEqual;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetofatherrealdataEqual, value, nameof (PercentageSnpsComplianceToFatherRealDataEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string PercentageSnpsComplianceToFatherRealDataGreater
        {
            get
            {
                return percentagesnpscompliancetofatherrealdataGreater;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetofatherrealdataGreater, value, nameof (PercentageSnpsComplianceToFatherRealDataGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string PercentageSnpsComplianceToFatherRealDataLess
        {
            get
            {
                return percentagesnpscompliancetofatherrealdataLess;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetofatherrealdataLess, value, nameof (PercentageSnpsComplianceToFatherRealDataLess));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// The mother has no Polish id criterion. Only dam_id_int and dam_name are matched as text.
        /// </summary>
        public string InternationalMotherId
        {
            get
            {
                return internationalmotherid;
            }
            set
            {
                SetProperty (ref internationalmotherid, value, nameof (InternationalMotherId));
                if (Refresh != null) Refresh ();
            }
        }
        public string MotherName
        {
            get
            {
                return mothername;
            }
            set
            {
                SetProperty (ref mothername, value, nameof (MotherName));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfSnpsConflictsToMotherRealData
        {
            get
            {
                return numberofsnpsconflictstomotherrealdata;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstomotherrealdata, value, nameof (NumberOfSnpsConflictsToMotherRealData));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfSnpsConflictsToMotherRealDataEqual
        {
            get
            {
                return numberofsnpsconflictstomotherrealdataEqual;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstomotherrealdataEqual, value, nameof (NumberOfSnpsConflictsToMotherRealDataEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfSnpsConflictsToMotherRealDataGreater
        {
            get
            {
                return numberofsnpsconflictstomotherrealdataGreater;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstomotherrealdataGreater, value, nameof (NumberOfSnpsConflictsToMotherRealDataGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string NumberOfSnpsConflictsToMotherRealDataLess
        {
            get
            {
                return numberofsnpsconflictstomotherrealdataLess;
            }
            set
            {
                SetProperty (ref numberofsnpsconflictstomotherrealdataLess, value, nameof (NumberOfSnpsConflictsToMotherRealDataLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string PercentageSnpsComplianceToMotherRealData
        {
            get
            {
                return percentagesnpscompliancetomotherrealdata;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetomotherrealdata, value, nameof (PercentageSnpsComplianceToMotherRealData));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// Goes to FilterDecimal with percentage_snps_compliance_to_mother_real_data as it is
        /// stored, with no cast in between.
        /// </summary>
        public string PercentageSnpsComplianceToMotherRealDataEqual
        {
            get
            {
                return percentagesnpscompliancetomotherrealdataEqual;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetomotherrealdataEqual, value, nameof (PercentageSnpsComplianceToMotherRealDataEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string PercentageSnpsComplianceToMotherRealDataGreater
        {
            get
            {
                return percentagesnpscompliancetomotherrealdataGreater;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetomotherrealdataGreater, value, nameof (PercentageSnpsComplianceToMotherRealDataGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string PercentageSnpsComplianceToMotherRealDataLess
        {
            get
            {
                return percentagesnpscompliancetomotherrealdataLess;
            }
            set
            {
                SetProperty (ref percentagesnpscompliancetomotherrealdataLess, value, nameof (PercentageSnpsComplianceToMotherRealDataLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string AaFreq
        {
            get
            {
                return aafreq;
            }
            set
            {
                SetProperty (ref aafreq, value, nameof (AaFreq));
                if (Refresh != null) Refresh ();
            }
        }
        public string AaFreqEqual
        {
            get
            {
                return aafreqEqual;
            }
            set
            {
                SetProperty (ref aafreqEqual, value, nameof (AaFreqEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string AaFreqGreater
        {
            get
            {
                return aafreqGreater;
            }
            set
            {
                SetProperty (ref aafreqGreater, value, nameof (AaFreqGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string AaFreqLess
        {
            get
            {
                return aafreqLess;
            }
            set
            {
                SetProperty (ref aafreqLess, value, nameof (AaFreqLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string BbFreq
        {
            get
            {
                return bbfreq;
            }
            set
            {
                SetProperty (ref bbfreq, value, nameof (BbFreq));
                if (Refresh != null) Refresh ();
            }
        }
        public string BbFreqEqual
        {
            get
            {
                return bbfreqEqual;
            }
            set
            {
                SetProperty (ref bbfreqEqual, value, nameof (BbFreqEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string BbFreqGreater
        {
            get
            {
                return bbfreqGreater;
            }
            set
            {
                SetProperty (ref bbfreqGreater, value, nameof (BbFreqGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string BbFreqLess
        {
            get
            {
                return bbfreqLess;
            }
            set
            {
                SetProperty (ref bbfreqLess, value, nameof (BbFreqLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string NnFreq
        {
            get
            {
                return nnfreq;
            }
            set
            {
                SetProperty (ref nnfreq, value, nameof (NnFreq));
                if (Refresh != null) Refresh ();
            }
        }
        public string NnFreqEqual
        {
            get
            {
                return nnfreqEqual;
            }
            set
            {
                SetProperty (ref nnfreqEqual, value, nameof (NnFreqEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string NnFreqGreater
        {
            get
            {
                return nnfreqGreater;
            }
            set
            {
                SetProperty (ref nnfreqGreater, value, nameof (NnFreqGreater));
                if (Refresh != null) Refresh ();
            }
        }
        public string NnFreqLess
        {
            get
            {
                return nnfreqLess;
            }
            set
            {
                SetProperty (ref nnfreqLess, value, nameof (NnFreqLess));
                if (Refresh != null) Refresh ();
            }
        }
        public string MinorFreq
        {
            get
            {
                return minorfreq;
            }
            set
            {
                SetProperty (ref minorfreq, value, nameof (MinorFreq));
                if (Refresh != null) Refresh ();
            }
        }
        public string MinorFreqEqual
        {
            get
            {
                return minorfreqEqual;
            }
            set
            {
                SetProperty (ref minorfreqEqual, value, nameof (MinorFreqEqual));
                if (Refresh != null) Refresh ();
            }
        }
        public string MinorFreqGreater
        {
            get
            {
                return minorfreqGreater;
            }
            set
            {
                SetProperty (ref minorfreqGreater, value, nameof (MinorFreqGreater));
                if (Refresh != null) Refresh ();
            }
        }
        /// <summary>
        /// Last of the 70 criteria. A new criterion needs a field, a property with the same
        /// SetProperty and Refresh pair, a place in ResetAllFilter, and a flag added to the return
        /// expression in Filter.
        /// </summary>
        public string MinorFreqLess
        {
            get
            {
                return minorfreqLess;
            }
            set
            {
                SetProperty (ref minorfreqLess, value, nameof (MinorFreqLess));
                if (Refresh != null) Refresh ();
            }
        }
        #endregion

        #region Filter

        /// <summary>
        /// Returns true when the item passes every criterion. All checks are evaluated first and
        /// combined at the end, so each helper runs for every record even when an earlier check has
        /// already failed.
        /// </summary>
        public bool Filter (object obj)
        {
            // The try covers the cast and every helper call, so an exception from any of them ends
            // as a message box and a passing result.
            try
            {
                // A direct cast, so an item of any other type throws InvalidCastException, which
                // the catch below handles.
                SampleStats sampleStats = (SampleStats)obj;

                bool sampleIdEqualFilter, sampleIdLessFilter, sampleIdGreaterFilter;
                // Results come back through out parameters, one per criterion, and the return
                // expression needs all three for the sample id.
                FilterInt (sampleStats.sample_id, SampleIdEqual, SampleIdLess, SampleIdGreater, out sampleIdEqualFilter, out sampleIdLessFilter, out sampleIdGreaterFilter);

                // A null name passes whatever SampleName holds, so a record without a name is
                // never hidden by this check. For example, name "Bella" with SampleName "ell"
                // gives true, and with "x" gives false.
                bool sampleName = (sampleStats.name != null) ? sampleStats.name.Contains (SampleName) : true;

                bool polishName = (sampleStats.id_pol != null) ? sampleStats.id_pol.Contains (PolishName) : true;

                bool heterozygosityXEqualFilter, heterozygosityXLessFilter, heterozygosityXGreaterFilter;
                // Decimal columns are passed as they are. The helper receives the record value and
                // the three text criteria and sets one flag per criterion.
                FilterDecimal (sampleStats.heterozygotycznoscX, HeterozygosityXEqual, HeterozygosityXLess, HeterozygosityXGreater,
                    out heterozygosityXEqualFilter, out heterozygosityXLessFilter, out heterozygosityXGreaterFilter);

                bool heterozygosityXAccuracyEqualFilter, heterozygosityXAccuracyLessFilter, heterozygosityXAccuracyGreaterFilter;
                FilterDecimal (sampleStats.wiarygodnoscX, HzygosityXAccuracyEqual, HzygosityXAccuracyLess, HzygosityXAccuracyGreater,
                    out heterozygosityXAccuracyEqualFilter, out heterozygosityXAccuracyLessFilter, out heterozygosityXAccuracyGreaterFilter);

                bool callRateEqualFilter, callRateLessFilter, callRateGreaterFilter;
                // Both rate columns follow the same decimal route. Only the column and the
                // criteria named after it differ.
                FilterDecimal (sampleStats.Call_rate, CallRateEqual, CallRateLess, CallRateGreater,
                    out callRateEqualFilter, out callRateLessFilter, out callRateGreaterFilter);

                bool callRateFEqualFilter, callRateFLessFilter, callRateFGreaterFilter;
                FilterDecimal (sampleStats.CallRateF, CallRateFEqual, CallRateFLess, CallRateFGreater,
                    out callRateFEqualFilter, out callRateFLessFilter, out callRateFGreaterFilter);

                bool inputRateEqualFilter, inputRateLessFilter, inputRateGreaterFilter;
                // The InputRate criteria meet the Impute_rate column, so the property names and
                // the column names differ in spelling.
                FilterDecimal (sampleStats.Impute_rate, InputRateEqual, InputRateLess, InputRateGreater,
                    out inputRateEqualFilter, out inputRateLessFilter, out inputRateGreaterFilter);

                bool inputRateFEqualFilter, inputRateFLessFilter, inputRateFGreaterFilter;
                FilterDecimal (sampleStats.ImputeRateF, InputRateFEqual, InputRateFLess, InputRateFGreater,
                    out inputRateFEqualFilter, out inputRateFLessFilter, out inputRateFGreaterFilter);

                bool numberOfGenetypedSnpEqualFilter, numberOfGenetypedSnpLessFilter, numberOfGenetypedSnpGreaterFilter;
                // The count is cast to int and then to double? so that FilterDouble can take it.
                // When the column is null, the cast is skipped and null is passed on, because
                // casting a null to int would throw.
                double? sampleStatsNumberOfGenetypedSnp = (sampleStats.number_of_genotyped_snps != null) ? (double?)(int)sampleStats.number_of_genotyped_snps : null;
                FilterDouble (sampleStatsNumberOfGenetypedSnp, NumberOfGenetypedSnpEqual, NumberOfGenetypedSnpLess, NumberOfGenetypedSnpGreater,
                    out numberOfGenetypedSnpEqualFilter, out numberOfGenetypedSnpLessFilter, out numberOfGenetypedSnpGreaterFilter);

                // Father text checks follow the name rule: a null column passes, and otherwise the
                // result is a case-sensitive substring match against the matching criterion.
                bool internationalFatherId = (sampleStats.sire_id_int != null) ? sampleStats.sire_id_int.Contains (InternationalFatherId) : true;

                bool polishFatherId = (sampleStats.sire_id_pol != null) ? sampleStats.sire_id_pol.Contains (PolishFatherId) : true;

                bool fatherName = (sampleStats.sire_name != null) ? sampleStats.sire_name.Contains (FatherName) : true;

                bool numberOfSnpsConflictsToFatherRealDataEqualFilter, numberOfSnpsConflictsToFatherRealDataLessFilter, numberOfSnpsConflictsToFatherRealDataGreaterFilter;
                // Same int-then-double route as the genotyped count, applied to the father
                // conflict count.
                double? sampleStatsNumberOfSnpsConflictsToFatherRealData = (sampleStats.number_of_snps_conflicts_to_father_real_data != null) ? (double?)(int)sampleStats.number_of_snps_conflicts_to_father_real_data : null;
                FilterDouble (sampleStatsNumberOfSnpsConflictsToFatherRealData,
                    NumberOfSnpsConflictsToFatherRealDataEqual, NumberOfSnpsConflictsToFatherRealDataLess, NumberOfSnpsConflictsToFatherRealDataGreater,
                    out numberOfSnpsConflictsToFatherRealDataEqualFilter, out numberOfSnpsConflictsToFatherRealDataLessFilter, out numberOfSnpsConflictsToFatherRealDataGreaterFilter);

                bool percentageSnpsComplianceToFatherRealDataEqualFilter, percentageSnpsComplianceToFatherRealDataLessFilter, percentageSnpsComplianceToFatherRealDataGreaterFilter;
                // Widening through float keeps the float's binary value, so a stored 0.1f reaches
                // FilterDouble as 0.10000000149011612, not 0.1. Any equality test there sees that
                // value.
                double? sampleStatsPercentageSnpsComplianceToFatherRealData = (sampleStats.percentage_snps_compliance_to_father_real_data != null) ? (double?)(float)sampleStats.percentage_snps_compliance_to_father_real_data : null;
                FilterDouble (sampleStatsPercentageSnpsComplianceToFatherRealData,
                    PercentageSnpsComplianceToFatherRealDataEqual, PercentageSnpsComplianceToFatherRealDataLess, PercentageSnpsComplianceToFatherRealDataGreater,
                    out percentageSnpsComplianceToFatherRealDataEqualFilter, out percentageSnpsComplianceToFatherRealDataLessFilter, out percentageSnpsComplianceToFatherRealDataGreaterFilter);

                bool internationalMotherId = (sampleStats.dam_id_int != null) ? sampleStats.dam_id_int.Contains (InternationalMotherId) : true;

                bool motherName = (sampleStats.dam_name != null) ? sampleStats.dam_name.Contains (MotherName) : true;

                bool numberOfSnpsConflictsToMotherRealDataEqualFilter, numberOfSnpsConflictsToMotherRealDataLessFilter, numberOfSnpsConflictsToMotherRealDataGreaterFilter;
                // The mother conflict count takes the same int-then-double route as the father's,
                // with a null column passed on as null.
                double? sampleStatsNumberOfSnpsConflictsToMotherRealData = (sampleStats.number_of_snps_conflicts_to_mother_real_data != null) ? (double?)(int)sampleStats.number_of_snps_conflicts_to_mother_real_data : null;
                FilterDouble (sampleStatsNumberOfSnpsConflictsToMotherRealData,
                    NumberOfSnpsConflictsToMotherRealDataEqual, NumberOfSnpsConflictsToMotherRealDataLess, NumberOfSnpsConflictsToMotherRealDataGreater,
                    out numberOfSnpsConflictsToMotherRealDataEqualFilter, out numberOfSnpsConflictsToMotherRealDataLessFilter, out numberOfSnpsConflictsToMotherRealDataGreaterFilter);

                bool percentageSnpsComplianceToMotherRealDataEqualFilter, percentageSnpsComplianceToMotherRealDataLessFilter, percentageSnpsComplianceToMotherRealDataGreaterFilter;
                // The mother compliance value goes straight to FilterDecimal, without the float
                // step used for the father.
                FilterDecimal (sampleStats.percentage_snps_compliance_to_mother_real_data,
                    PercentageSnpsComplianceToMotherRealDataEqual, PercentageSnpsComplianceToMotherRealDataLess, PercentageSnpsComplianceToMotherRealDataGreater,
                    out percentageSnpsComplianceToMotherRealDataEqualFilter, out percentageSnpsComplianceToMotherRealDataLessFilter, out percentageSnpsComplianceToMotherRealDataGreaterFilter);

                bool aaFreqEqualFilter, aaFreqLessFilter, aaFreqGreaterFilter;
                // The four frequency checks share one shape: the column, its Equal, Less and
                // Greater criteria, and three out flags.
                FilterDecimal (sampleStats.AA_freq, AaFreqEqual, AaFreqLess, AaFreqGreater,
                    out aaFreqEqualFilter, out aaFreqLessFilter, out aaFreqGreaterFilter);

                bool bbFreqEqualFilter, bbFreqLessFilter, bbFreqGreaterFilter;
                FilterDecimal (sampleStats.BB_freq, BbFreqEqual, BbFreqLess, BbFreqGreater,
                    out bbFreqEqualFilter, out bbFreqLessFilter, out bbFreqGreaterFilter);

                bool nnFreqEqualFilter, nnFreqLessFilter, nnFreqGreaterFilter;
                FilterDecimal (sampleStats.NN_freq, NnFreqEqual, NnFreqLess, NnFreqGreater,
                    out nnFreqEqualFilter, out nnFreqLessFilter, out nnFreqGreaterFilter);

                bool minorFreqEqualFilter, minorFreqLessFilter, minorFreqGreaterFilter;
                FilterDecimal (sampleStats.Minor_freq, MinorFreqEqual, MinorFreqLess, MinorFreqGreater,
                    out minorFreqEqualFilter, out minorFreqLessFilter, out minorFreqGreaterFilter);

                // Comparing a bool with != false yields the bool itself, so every term is a plain
                // AND. There are 55 flags in all: three for each of 16 numeric columns, plus seven
                // text checks. Short-circuiting only stops the combining, since every flag is
                // already computed.
                return
                    sampleIdEqualFilter &&
                    sampleIdLessFilter != false &&
                    sampleIdGreaterFilter != false &&
                    sampleName &&
                    polishName &&
                    heterozygosityXEqualFilter != false &&
                    heterozygosityXLessFilter != false &&
                    heterozygosityXGreaterFilter != false &&
                    heterozygosityXAccuracyEqualFilter != false &&
                    heterozygosityXAccuracyLessFilter != false &&
                    heterozygosityXAccuracyGreaterFilter != false &&
                    callRateEqualFilter != false &&
                    callRateLessFilter != false &&
                    callRateGreaterFilter != false &&
                    callRateFEqualFilter != false &&
                    callRateFLessFilter != false &&
                    callRateFGreaterFilter != false &&
                    inputRateEqualFilter != false &&
                    inputRateLessFilter != false &&
                    inputRateGreaterFilter != false &&
                    inputRateFEqualFilter != false &&
                    inputRateFLessFilter != false &&
                    inputRateFGreaterFilter != false &&
                    numberOfGenetypedSnpEqualFilter != false &&
                    numberOfGenetypedSnpLessFilter != false &&
                    numberOfGenetypedSnpGreaterFilter != false &&
                    internationalFatherId &&
                    polishFatherId &&
                    fatherName &&
                    numberOfSnpsConflictsToFatherRealDataEqualFilter != false &&
                    numberOfSnpsConflictsToFatherRealDataLessFilter != false &&
                    numberOfSnpsConflictsToFatherRealDataGreaterFilter != false &&
                    percentageSnpsComplianceToFatherRealDataEqualFilter != false &&
                    percentageSnpsComplianceToFatherRealDataLessFilter != false &&
                    percentageSnpsComplianceToFatherRealDataGreaterFilter != false &&
                    internationalMotherId &&
                    motherName &&
                    numberOfSnpsConflictsToMotherRealDataEqualFilter != false &&
                    numberOfSnpsConflictsToMotherRealDataLessFilter != false &&
                    numberOfSnpsConflictsToMotherRealDataGreaterFilter != false &&
                    percentageSnpsComplianceToMotherRealDataEqualFilter != false &&
                    percentageSnpsComplianceToMotherRealDataLessFilter != false &&
                    percentageSnpsComplianceToMotherRealDataGreaterFilter != false &&
                    aaFreqEqualFilter != false &&
                    aaFreqLessFilter != false &&
                    aaFreqGreaterFilter != false &&
                    bbFreqEqualFilter != false &&
                    bbFreqLessFilter != false &&
                    bbFreqGreaterFilter != false &&
                    nnFreqEqualFilter != false &&
                    nnFreqLessFilter != false &&
                    nnFreqGreaterFilter != false &&
                    minorFreqEqualFilter != false &&
                    minorFreqLessFilter != false &&
                    minorFreqGreaterFilter != false;
            }
            catch (Exception e)
            {
                // Shows the full exception text, stack trace included, in a modal box. A failure
                // that repeats for every record shows one box per record.
                MessageBox.Show (e.ToString ());
                // Returning true keeps the record that caused the exception in the result, even if
                // it would have failed one of the criteria.
                return true;
            }
        }
        #endregion

        #endregion

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
