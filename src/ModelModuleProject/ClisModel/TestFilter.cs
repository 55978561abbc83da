/*
 * Holds the text criteria for filtering rows of Test and decides, row by row, whether each one
 * passes. Every criterion setter stores its value through SetProperty and then calls the Refresh
 * action, so the owner can reapply the filter after any change. The reset commands clear one
 * criterion, or all of them, by going through those same setters. Filter casts the row to Test and
 * checks substring matches, then the equal, less and greater conditions given to the base class
 * helpers. A row passes only when every check holds.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using System;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestFilter : AFilter, IFilter
    {
        /// <summary>
        /// testidEqual2, testidGreater2 and testidLess2 hold converted copies of the test id
        /// conditions; Filter hands these copies, not the raw text, to FilterLong.
        /// </summary>
        private string testid, testidEqual2, testidEqual, testidGreater2, testidGreater, testidLess2, testidLess, sampleid, animalid, testdate, testdateEqual, testdateGreater, testdateLess, chiptype, validation, callrate, callrateEqual, callrateGreater, callrateLess, plate, well, sentrix, sentrixposition, send, note;
        /// <summary>
        /// Supplied by the owner; it may stay null, because every setter calls it through ?.
        /// </summary>
        private Action refresh;
        /// <summary>
        /// Set on the first exception in Filter and never cleared, so each filter instance shows at
        /// most one error dialog.
        /// </summary>
        private bool filterErrorShown;
        private DelegateCommand resetTestId, resetTestIdEqual, resetTestIdRange, resetSampleId, resetAnimalId, resetTestDateEqual, resetTestDateRange, resetChipType, resetValidation, resetCallRateEqual, resetCallRateRange, resetPlate, resetWell,
            resetSentrix, resetSentrixPosition, resetSend, resetNote, resetAll;

        /// <summary>
        /// The plain substring criteria start as the empty string, which every non-null string
        /// contains, so a new filter lets those columns through. The equal and range criteria start
        /// as null.
        /// </summary>
        public TestFilter()
        {
            // Refresh is still null here, so these assignments trigger no refresh.
            TestId = "";
            SampleId = "";
            AnimalId = "";
            ChipType = "";
            Validation = "";
            Plate = "";
            Well = "";
            Sentrix = "";
            SentrixPosition = "";
            Send = "";
            Note = "";

            // Each command runs a private reset method that writes through the public setter, so a
            // reset also raises change notification and calls Refresh.
            ResetTestId = new DelegateCommand(ResetTestIdFilter);
            ResetTestIdEqual = new DelegateCommand(ResetTestIdEqualFilter);
            ResetTestIdRange = new DelegateCommand(ResetTestIdRangeFilter);
            ResetSampleId = new DelegateCommand(ResetSampleIdFilter);
            ResetAnimalId = new DelegateCommand(ResetAnimalIdFilter);
            ResetTestDateEqual = new DelegateCommand(ResetTestDateEqualFilter);
            ResetTestDateRange = new DelegateCommand(ResetTestDateRangeFilter);
            ResetChipType = new DelegateCommand(ResetChipTypeFilter);
            ResetValidation = new DelegateCommand(ResetValidationFilter);
            ResetCallRateEqual = new DelegateCommand(ResetCallRateEqualFilter);
            ResetCallRateRange = new DelegateCommand(ResetCallRateRangeFilter);
            ResetPlate = new DelegateCommand(ResetPlateFilter);
            ResetWell = new DelegateCommand(ResetWellFilter);
            ResetSentrix = new DelegateCommand(ResetSentrixFilter);
            ResetSentrixPosition = new DelegateCommand(ResetSentrixPositionFilter);
            ResetSend = new DelegateCommand(ResetSendFilter);
            ResetNote = new DelegateCommand(ResetNoteFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }

        /// <summary>
        /// The callback every criterion setter invokes after storing its new value.
        /// </summary>
        public Action Refresh { get => refresh; set => refresh = value; }

        public DelegateCommand ResetTestId { get => resetTestId; set => resetTestId = value; }
        public DelegateCommand ResetTestIdEqual { get => resetTestIdEqual; set => resetTestIdEqual = value; }
        public DelegateCommand ResetTestIdRange { get => resetTestIdRange; set => resetTestIdRange = value; }
        public DelegateCommand ResetSampleId { get => resetSampleId; set => resetSampleId = value; }
        public DelegateCommand ResetAnimalId { get => resetAnimalId; set => resetAnimalId = value; }
        public DelegateCommand ResetTestDateEqual { get => resetTestDateEqual; set => resetTestDateEqual = value; }
        public DelegateCommand ResetTestDateRange { get => resetTestDateRange; set => resetTestDateRange = value; }
        public DelegateCommand ResetChipType { get => resetChipType; set => resetChipType = value; }
        public DelegateCommand ResetValidation { get => resetValidation; set => resetValidation = value; }
        public DelegateCommand ResetCallRateEqual { get => resetCallRateEqual; set => resetCallRateEqual = value; }
        public DelegateCommand ResetCallRateRange { get => resetCallRateRange; set => resetCallRateRange = value; }
        public DelegateCommand ResetPlate { get => resetPlate; set => resetPlate = value; }
        public DelegateCommand ResetWell { get => resetWell; set => resetWell = value; }
        public DelegateCommand ResetSentrix { get => resetSentrix; set => resetSentrix = value; }
        public DelegateCommand ResetSentrixPosition { get => resetSentrixPosition; set => resetSentrixPosition = value; }
        public DelegateCommand ResetSend { get => resetSend; set => resetSend = value; }
        public DelegateCommand ResetNote { get => resetNote; set => resetNote = value; }
        public DelegateCommand ResetAll { get => resetAll; set => resetAll = value; }

        private void ResetTestIdFilter()
        {
            TestId = "";
        }
        private void ResetTestIdEqualFilter()
        {
            TestIdEqual = "";
        }
        /// <summary>
        /// Both bounds go through their setters, so one range reset calls Refresh twice.
        /// </summary>
        private void ResetTestIdRangeFilter()
        {
            TestIdGreater = "";
            TestIdLess = "";
        }
        private void ResetSampleIdFilter()
        {
            SampleId = "";
        }
        private void ResetAnimalIdFilter()
        {
            AnimalId = "";
        }
        private void ResetTestDateEqualFilter()
        {
            TestDateEqual = "";
        }
        private void ResetTestDateRangeFilter()
        {
            TestDateGreater = "";
            TestDateLess = "";
        }
        private void ResetChipTypeFilter()
        {
            ChipType = "";
        }
        private void ResetValidationFilter()
        {
            Validation = "";
        }
        private void ResetCallRateEqualFilter()
        {
            CallRateEqual = "";
        }
        private void ResetCallRateRangeFilter()
        {
            CallRateGreater = "";
            CallRateLess = "";
        }
        private void ResetPlateFilter()
        {
            Plate = "";
        }
        private void ResetWellFilter()
        {
            Well = "";
        }
        private void ResetSentrixFilter()
        {
            Sentrix = "";
        }
        private void ResetSentrixPositionFilter()
        {
            SentrixPosition = "";
        }
        private void ResetSendFilter()
        {
            Send = "";
        }
        private void ResetNoteFilter()
        {
            Note = "";
        }
        /// <summary>
        /// Every criterion goes through its setter, so Refresh fires once per assignment,
        /// twenty-two times in all. Unlike the constructor, this leaves the equal, range, TestDate
        /// and CallRate criteria as empty strings rather than null.
        /// </summary>
        private void ResetAllFilter()
        {
            TestId = "";
            SampleId = "";
            AnimalId = "";
            TestDate = "";
            TestIdEqual = "";
            TestIdGreater = "";
            TestIdLess = "";
            TestDateEqual = "";
            TestDateGreater = "";
            TestDateLess = "";
            ChipType = "";
            Validation = "";
            CallRate = "";
            CallRateEqual = "";
            CallRateGreater = "";
            CallRateLess = "";
            Plate = "";
            Well = "";
            Sentrix = "";
            SentrixPosition = "";
            Send = "";
            Note = "";
        }





        /// <summary>
        /// SetProperty's result is ignored, so Refresh runs even when the new value equals the old
        /// one.
        /// </summary>
        public string TestId
        {
            get
            { return testid; }
            set
            {

                SetProperty(ref testid, value);
                Refresh?.Invoke();
            }
        }
        /// <summary>
        /// The raw text stays bindable, while a StrStrConverter copy, made with parameter 1 and the
        /// invariant culture, goes to testidEqual2. The copy is written before SetProperty and
        /// Refresh, so a filter pass started by this change already sees it.
        /// </summary>
        public string TestIdEqual
        {
            get
            { return testidEqual; }
            set
            {
                GraphicsModuleProject.Wpf.Filtering.StrStrConverter converter = new GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                testidEqual2 = (string)converter.Convert(value, null, 1, System.Globalization.CultureInfo.InvariantCulture);

                SetProperty(ref testidEqual, value);
                Refresh?.Invoke();
            }
        }
        /// <summary>
        /// Same pairing as TestIdEqual; testidGreater2 is what Filter passes as FilterLong's
        /// greater argument.
        /// </summary>
        public string TestIdGreater
        {
            get
            { return testidGreater; }
            set
            {
                GraphicsModuleProject.Wpf.Filtering.StrStrConverter converter = new GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                testidGreater2 = (string)converter.Convert(value, null, 1, System.Globalization.CultureInfo.InvariantCulture);
                SetProperty(ref testidGreater, value);
                Refresh?.Invoke();
            }
        }
        /// <summary>
        /// Same pairing as TestIdEqual; testidLess2 is what Filter passes as FilterLong's less
        /// argument.
        /// </summary>
        public string TestIdLess
        {
            get
            { return testidLess; }
            set
            {
                GraphicsModuleProject.Wpf.Filtering.StrStrConverter converter = new GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                testidLess2 = (string)converter.Convert(value, null, 1, System.Globalization.CultureInfo.InvariantCulture);
                SetProperty(ref testidLess, value);
                Refresh?.Invoke();
            }
        }
        public string SampleId
        {
            get
            { return sampleid; }
            set
            {
                SetProperty(ref sampleid, value);
                Refresh?.Invoke();
            }
        }
        public string AnimalId
        {
            get
            { return animalid; }
            set
            {
                SetProperty(ref animalid, value);
                Refresh?.Invoke();
            }
        }
        public string TestDate
        {
            get
            { return testdate; }
            set
            {
                SetProperty(ref testdate, value);
                Refresh?.Invoke();
            }
        }
        /// <summary>
        /// Unlike the test id conditions, the three date conditions reach FilterDate as raw text,
        /// without a converted copy.
        /// </summary>
        public string TestDateEqual
        {
            get
            { return testdateEqual; }
            set
            {
                SetProperty(ref testdateEqual, value);
                Refresh?.Invoke();
            }
        }
        public string TestDateGreater
        {
            get
            { return testdateGreater; }
            set
            {
                SetProperty(ref testdateGreater, value);
                Refresh?.Invoke();
            }
        }
        public string TestDateLess
        {
            get
            { return testdateLess; }
            set
            {
                SetProperty(ref testdateLess, value);
                Refresh?.Invoke();
            }
        }
        public string ChipType
        {
            get
            { return chiptype; }
            set
            {
                SetProperty(ref chiptype, value);
                Refresh?.Invoke();
            }
        }
        public string Validation
        {
            get
            { return validation; }
            set
            {
                SetProperty(ref validation, value);
                Refresh?.Invoke();
            }
        }
        public string CallRate
        {
            get
            { return callrate; }
            set
            {
                SetProperty(ref callrate, value);
                Refresh?.Invoke();
            }
        }
        /// <summary>
        /// CallRateEqual, CallRateLess and CallRateGreater reach FilterDouble as raw text.
        /// </summary>
        public string CallRateEqual
        {
            get
            { return callrateEqual; }
            set
            {
                SetProperty(ref callrateEqual, value);
                Refresh?.Invoke();
            }
        }
        public string CallRateGreater
        {
            get
            { return callrateGreater; }
            set
            {
                SetProperty(ref callrateGreater, value);
                Refresh?.Invoke();
            }
        }
        public string CallRateLess
        {
            get
            { return callrateLess; }
            set
            {
                SetProperty(ref callrateLess, value);
                Refresh?.Invoke();
            }
        }

        public string Plate
        {
            get
            { return plate; }
            set
            {
                SetProperty(ref plate, value);
                Refresh?.Invoke();
            }
        }
        public string Well
        {
            get
            { return well; }
            set
            {
                SetProperty(ref well, value);
                Refresh?.Invoke();
            }
        }
        public string Sentrix
        {
            get
            { return sentrix; }
            set
            {
                SetProperty(ref sentrix, value);
                Refresh?.Invoke();
            }
        }
        public string SentrixPosition
        {
            get
            { return sentrixposition; }
            set
            {
                SetProperty(ref sentrixposition, value);
                Refresh?.Invoke();
            }
        }
        public string Send
        {
            get
            { return send; }
            set
            {
                SetProperty(ref send, value);
                Refresh?.Invoke();
            }
        }
        public string Note
        {
            get
            { return note; }
            set
            {
                SetProperty(ref note, value);
                Refresh?.Invoke();
            }
        }



        /// <summary>
        /// Returns true only when the row meets every criterion. A non-Test row throws
        /// InvalidCastException, which the catch turns into false.
        /// </summary>
        public bool Filter(object obj)
        {
            try
            {
                Test dn = (Test)obj;

                // An empty TestId criterion matches every id, and a row whose TestId is null
                // passes this check.
                bool testId = dn.TestId !=null ? dn.TestId.Contains(TestId) : true;

                bool a, b, c;
                GraphicsModuleProject.Wpf.Filtering.StrIntConverter converter = new GraphicsModuleProject.Wpf.Filtering.StrIntConverter();
                // The row's id is also converted to long, so FilterLong can compare it with the
                // converted equal, less and greater texts. It writes one flag each into a, b and
                // c.
                long testId2 = (long)converter.Convert(dn.TestId, null, 1, System.Globalization.CultureInfo.InvariantCulture);
                FilterLong(testId2, testidEqual2, testidLess2, testidGreater2, out a, out b, out c);

                // dn.Sample and dn.Sample.Animal are used without a null check, so a null there
                // throws and the catch rejects the row.
                bool sampleId = dn.Sample.LabNr != null ? dn.Sample.LabNr.Contains(SampleId) : true;	
                bool animalId = dn.Sample.Animal.IdStr != null ? dn.Sample.Animal.IdStr.Contains(AnimalId) : true;	

                bool a2, b2, c2;
                FilterDate(dn.Date, TestDateEqual, TestDateLess, TestDateGreater, out a2, out b2, out c2);

                // Chip type works the other way round. With a blank or whitespace-only criterion
                // every row passes. Once a criterion is set, a row with no ChipType, or with a
                // null name, fails.
                bool chiptype = String.IsNullOrWhiteSpace(ChipType) ? true : false;
                if (dn.ChipType != null && !String.IsNullOrWhiteSpace(ChipType))
                {
                    chiptype = dn.ChipType.Name !=null ? dn.ChipType.Name.Contains(ChipType) : false;
                }

                // IsOk and IsSend are matched by their ToString text with a case-sensitive
                // Contains, and a null value passes.
                bool validaiton = dn.IsOk != null ? dn.IsOk.ToString().Contains(Validation) : true;

                bool a3, b3, c3;
                FilterDouble(dn.CallRate, CallRateEqual, CallRateLess, CallRateGreater, out a3, out b3, out c3);

                // The remaining text columns follow the TestId rule: an empty criterion matches
                // anything, and a null column passes.
                bool plate = dn.WGPlate != null ? dn.WGPlate.Contains(Plate) : true;
                bool well = dn.PlatePosition != null ? dn.PlatePosition.Contains(Well) : true;

                bool sentrix = dn.Sentrix != null ? dn.Sentrix.Contains(Sentrix) : true;
                bool sentrixposition = dn.SentrixPosition != null ? dn.SentrixPosition.Contains(SentrixPosition) : true;
                bool send = dn.IsSend != null ? dn.IsSend.ToString().Contains(Send) : true;
                bool note = dn.Note != null ? dn.Note.Contains(Note) : true;

                // Besides the substring checks, all nine flags from FilterLong, FilterDate and
                // FilterDouble must be true.
                bool all = testId && a != false && b != false && c != false && sampleId && animalId && a2 != false && b2 != false && c2 != false && chiptype && validaiton && a3 != false && b3 != false && c3 != false &&
                    plate && well && sentrix && sentrixposition && send && note;
                return all;
            } catch (Exception ex)
            {
                // The filter runs once per row, so only the first fault is shown in a dialog.
                if (!filterErrorShown)
                {
                    filterErrorShown = true;
                    MessageBox.Show(ex.ToString());
                }
                // Any exception rejects the row instead of propagating to the caller.
                return false;
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, so IFilter callers must not use this on a
        /// TestFilter.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            throw new NotSupportedException();
        }
    }   
}
