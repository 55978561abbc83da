/*
 * Holds the text criteria a user types to narrow a set of Sample objects, and decides for each
 * object whether it stays visible. Every criterion setter stores its value and then invokes the
 * Refresh callback, so the owner must assign Refresh before edits re-run the filtering. The Reset
 * commands clear criteria through those same setters. The LGMF Equal, Greater and Less texts are
 * also converted as they are set, into shadow fields that Filter hands to FilterLong. The date
 * criteria go to FilterDate as typed, and the remaining criteria are substring matches.
 */
namespace VELRATOR.ModelModuleProject.SIModel
{
    using Prism.Commands;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;

    using VELRATOR.GraphicsModuleProject.Wpf.Filtering;
    using VELRATOR.ModelModuleProject.CommonModel;
    using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
    using VELRATOR.ModelModuleProject.SpeciesIdentification;

    /// <summary>
    /// sample filter
    /// </summary>
    public partial class SampleFilter : AFilter, IFilter
    {
        /// <summary>
        /// Substring criterion matched against the sample's LGM in Filter; it starts empty, which
        /// matches any non-null LGM.
        /// </summary>
        private string lgmf;
        /// <summary>
        /// Converted form of lgmfEqual, produced by StrStrConverter in the LGMFEqual setter; Filter
        /// passes this value, not the raw text, to FilterLong.
        /// </summary>
        private string lgmfEqual2;
        /// <summary>
        /// Raw LGMF equality text as typed; Filter reads lgmfEqual2 instead.
        /// </summary>
        private string lgmfEqual;
        /// <summary>
        /// Converted counterpart of lgmfGreater, as lgmfLess2 is of lgmfLess; only the property
        /// setters keep the pairs in step, so writing lgmfGreater directly leaves this value
        /// unchanged.
        /// </summary>
        private string lgmfGreater2;
        private string lgmfGreater;
        private string lgmfLess2;
        private string lgmfLess;

        /// <summary>
        /// Backs AcceptanceDateF, which Filter never reads; only the Equal, Greater and Less
        /// criteria of this group reach FilterDate.
        /// </summary>
        private string acceptancedatef;
        /// <summary>
        /// Date criteria stay null until first set, because the constructor assigns none of them,
        /// and they reach FilterDate unconverted.
        /// </summary>
        private string acceptancedatefEqual;
        private string acceptancedatefGreater;
        private string acceptancedatefLess;

        /// <summary>
        /// As with the acceptance date, only the Equal, Greater and Less parts of this group are
        /// used by Filter.
        /// </summary>
        private string preparationdatef;
        private string preparationdatefEqual;
        private string preparationdatefGreater;
        private string preparationdatefLess;

        /// <summary>
        /// Same arrangement as the two date groups above, for the lab test date.
        /// </summary>
        private string labtestdatef;
        private string labtestdatefEqual;
        private string labtestdatefGreater;
        private string labtestdatefLess;

        /// <summary>
        /// Matched in Filter against the sample's CustomerId.
        /// </summary>
        private string customernotesf;

        private string protocolnrf;

        /// <summary>
        /// Matched against State.ToString() with a case-sensitive Contains; for example, a State of
        /// true prints "True", so "Tru" matches it but "true" does not.
        /// </summary>
        private string statef;

        /// <summary>
        /// Same text match as StateF, against IsMeat.ToString().
        /// </summary>
        private string ismeatf;

        /// <summary>
        /// Same text match as StateF, against IsFodder.ToString().
        /// </summary>
        private string isfodderf;

        /// <summary>
        /// Substring criterion for the name of the sample's Norm.
        /// </summary>
        private string normf;

        /// <summary>
        /// assigning reference to method
        /// which will read data again after filter change.
        /// </summary>
        private Action refresh;
        /// <summary>
        /// Latches after the first fault in Filter, so later faults still return false but open no
        /// further dialog.
        /// </summary>
        private bool filterErrorShown;

        /// <summary>
        /// Initializes a new instance of the SampleFilter class.
        /// </summary>
        public SampleFilter()
        {
            // The text criteria start as empty strings because Filter passes them to
            // string.Contains, which throws on null and returns true for an empty string. Refresh
            // is still null here, so these assignments start no reload.
            LGMF = string.Empty;
            CustomerNotesF = string.Empty;
            ProtocolNrF = string.Empty;
            StateF = string.Empty;
            IsMeatF = string.Empty;
            IsFodderF = string.Empty;
            NormF = string.Empty;

            // Each command wraps one private reset method; the Range commands clear both bounds of
            // their pair.
            ResetLGMF = new DelegateCommand(ResetLGMFFilter);
            ResetLGMFEqual = new DelegateCommand(ResetLGMFEqualFilter);
            ResetLGMFRange = new DelegateCommand(ResetLGMFRangeFilter);

            ResetAcceptanceDateFEqual = new DelegateCommand(ResetAcceptanceDateFEqualFilter);
            ResetAcceptanceDateFRange = new DelegateCommand(ResetAcceptanceDateFRangeFilter);

            ResetPreparationDateFEqual = new DelegateCommand(ResetPreparationDateFEqualFilter);
            ResetPreparationDateFRange = new DelegateCommand(ResetPreparationDateFRangeFilter);

            ResetLabTestDateFEqual = new DelegateCommand(ResetLabTestDateFEqualFilter);
            ResetLabTestDateFRange = new DelegateCommand(ResetLabTestDateFRangeFilter);

            ResetCustomerNotesF = new DelegateCommand(ResetCustomerNotesFFilter);

            ResetProtocolNrF = new DelegateCommand(ResetProtocolNrFFilter);

            ResetStateF = new DelegateCommand(ResetStateFFilter);

            ResetIsMeatF = new DelegateCommand(ResetIsMeatFFilter);

            ResetIsFodderF = new DelegateCommand(ResetIsFodderFFilter);

            ResetNormF = new DelegateCommand(ResetNormFFilter);

            // ResetAll also clears the plain date fields, which have no command of their own.
            ResetAll = new DelegateCommand(ResetAllFilter);
        }

        /// <summary>
        /// method responsible for refreshing data during filter change.
        /// </summary>
        public Action Refresh
        {
            // Every criterion setter reads this after storing its value, so replacing the delegate
            // redirects all later reloads.
            get => refresh;
            set => refresh = value;
        }

        public DelegateCommand ResetLGMF { get; set; }

        public DelegateCommand ResetLGMFEqual { get; set; }

        public DelegateCommand ResetLGMFRange { get; set; }

        public DelegateCommand ResetAcceptanceDateFEqual { get; set; }

        public DelegateCommand ResetAcceptanceDateFRange { get; set; }

        public DelegateCommand ResetPreparationDateFEqual { get; set; }

        public DelegateCommand ResetPreparationDateFRange { get; set; }

        public DelegateCommand ResetLabTestDateFEqual { get; set; }

        public DelegateCommand ResetLabTestDateFRange { get; set; }

        public DelegateCommand ResetCustomerNotesF { get; set; }

        public DelegateCommand ResetProtocolNrF { get; set; }

        public DelegateCommand ResetStateF { get; set; }

        public DelegateCommand ResetIsMeatF { get; set; }

        public DelegateCommand ResetIsFodderF { get; set; }

        public DelegateCommand ResetNormF { get; set; }

        public DelegateCommand ResetAll { get; set; }

        /// <summary>
        /// Resetting through the property rather than the field keeps the store-then-Refresh path,
        /// so the list reloads as if the user had erased the text.
        /// </summary>
        private void ResetLGMFFilter()
        {
            LGMF = string.Empty;
        }

        private void ResetLGMFEqualFilter()
        {
            LGMFEqual = string.Empty;
        }

        private void ResetLGMFRangeFilter()
        {
            // Two assignments, so clearing a range refreshes twice, once per bound.
            LGMFGreater = string.Empty;
            LGMFLess = string.Empty;
        }

        private void ResetAcceptanceDateFEqualFilter()
        {
            AcceptanceDateFEqual = string.Empty;
        }

        private void ResetAcceptanceDateFRangeFilter()
        {
            AcceptanceDateFGreater = string.Empty;
            AcceptanceDateFLess = string.Empty;
        }

        private void ResetPreparationDateFEqualFilter()
        {
            PreparationDateFEqual = string.Empty;
        }

        private void ResetPreparationDateFRangeFilter()
        {
            PreparationDateFGreater = string.Empty;
            PreparationDateFLess = string.Empty;
        }

        private void ResetLabTestDateFEqualFilter()
        {
            LabTestDateFEqual = string.Empty;
        }

        private void ResetLabTestDateFRangeFilter()
        {
            LabTestDateFGreater = string.Empty;
            LabTestDateFLess = string.Empty;
        }

        private void ResetCustomerNotesFFilter()
        {
            CustomerNotesF = string.Empty;
        }

        private void ResetProtocolNrFFilter()
        {
            ProtocolNrF = string.Empty;
        }

        private void ResetStateFFilter()
        {
            StateF = string.Empty;
        }

        private void ResetIsMeatFFilter()
        {
            IsMeatF = string.Empty;
        }

        private void ResetIsFodderFFilter()
        {
            IsFodderF = string.Empty;
        }

        private void ResetNormFFilter()
        {
            NormF = string.Empty;
        }

        /// <summary>
        /// Resets the plain fields and the Equal, Greater and Less date and LGMF fields; each
        /// assignment triggers its own refresh.
        /// </summary>
        private void ResetAllFilter()
        {
            LGMF = string.Empty;
            ResetLGMFEqualFilter();
            ResetLGMFRangeFilter();
            // The plain date fields are cleared only here.
            AcceptanceDateF = string.Empty;
            ResetAcceptanceDateFEqualFilter();
            ResetAcceptanceDateFRangeFilter();
            PreparationDateF = string.Empty;
            ResetPreparationDateFEqualFilter();
            ResetPreparationDateFRangeFilter();
            LabTestDateF = string.Empty;
            ResetLabTestDateFEqualFilter();
            ResetLabTestDateFRangeFilter();
            // The text criteria return to the empty state the constructor sets, so each again
            // matches any non-null value.
            CustomerNotesF = string.Empty;
            ProtocolNrF = string.Empty;
            StateF = string.Empty;
            IsMeatF = string.Empty;
            IsFodderF = string.Empty;
            NormF = string.Empty;
        }

        public string LGMF
        {
            get
            {
                return lgmf;
            }

            set
            {
                // Store first, then refresh, so the reload that Refresh starts already sees the
                // new value.
                SetProperty(ref lgmf, value);
                if (null != Refresh) Refresh();
            }
        }

        public string LGMFEqual
        {
            get
            {
                return lgmfEqual;
            }

            set
            {
                // The conversion runs before SetProperty and Refresh, so lgmfEqual2 is current
                // when the reload calls Filter; a new converter is built on every set.
                VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrStrConverter converter = new VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                lgmfEqual2 = (string)converter.Convert(value, null, 0, CultureInfo.InvariantCulture);

                SetProperty(ref lgmfEqual, value);
                if (null != Refresh) Refresh();
            }
        }

        public string LGMFGreater
        {
            get
            {
                return lgmfGreater;
            }

            set
            {
                VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrStrConverter converter = new VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                // Same convert, store, refresh order as LGMFEqual, feeding lgmfGreater2.
                lgmfGreater2 = (string)converter.Convert(value, null, 0, CultureInfo.InvariantCulture);

                SetProperty(ref lgmfGreater, value);
                if (null != Refresh) Refresh();
            }
        }

        public string LGMFLess
        {
            get
            {
                return lgmfLess;
            }
            set
            {
                VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrStrConverter converter = new VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                // Same convert, store, refresh order, feeding lgmfLess2.
                lgmfLess2 = (string)converter.Convert(value, null, 0, CultureInfo.InvariantCulture);

                SetProperty(ref lgmfLess, value);
                if (null != Refresh) Refresh();
            }
        }

        public string AcceptanceDateF
        {
            get
            {
                return acceptancedatef;
            }

            set
            {
                // Stored but unused by Filter; setting it still triggers a reload.
                SetProperty(ref acceptancedatef, value);
                if (null != Refresh) Refresh();
            }
        }

        public string AcceptanceDateFEqual
        {
            get
            {
                return acceptancedatefEqual;
            }

            set
            {
                // Passed unconverted to FilterDate together with its Less and Greater siblings.
                SetProperty(ref acceptancedatefEqual, value);
                if (null != Refresh) Refresh();
            }
        }

        public string AcceptanceDateFGreater
        {
            get
            {
                return acceptancedatefGreater;
            }

            set
            {
                SetProperty(ref acceptancedatefGreater, value);
                if (null != Refresh) Refresh();
            }
        }

        public string AcceptanceDateFLess
        {
            get
            {
                return acceptancedatefLess;
            }
            set
            {
                SetProperty(ref acceptancedatefLess, value);
                if (null != Refresh) Refresh();
            }
        }

        public string PreparationDateF
        {
            get
            {
                return preparationdatef;
            }

            set
            {
                SetProperty(ref preparationdatef, value);
                if (null != Refresh) Refresh();
            }
        }

        public string PreparationDateFEqual
        {
            get
            {
                return preparationdatefEqual;
            }

            set
            {
                SetProperty(ref preparationdatefEqual, value);
                if (null != Refresh) Refresh();
            }
        }

        public string PreparationDateFGreater
        {
            get
            {
                return preparationdatefGreater;
            }

            set
            {
                SetProperty(ref preparationdatefGreater, value);
                if (null != Refresh) Refresh();
            }
        }

        public string PreparationDateFLess
        {
            get
            {
                return preparationdatefLess;
            }
            set
            {
                SetProperty(ref preparationdatefLess, value);
                if (null != Refresh) Refresh();
            }
        }

        public string LabTestDateF
        {
            get
            {
                return labtestdatef;
            }

            set
            {
                SetProperty(ref labtestdatef, value);
                if (null != Refresh) Refresh();
            }
        }

        public string LabTestDateFEqual
        {
            get
            {
                return labtestdatefEqual;
            }

            set
            {
                SetProperty(ref labtestdatefEqual, value);
                if (null != Refresh) Refresh();
            }
        }

        public string LabTestDateFGreater
        {
            get
            {
                return labtestdatefGreater;
            }

            set
            {
                SetProperty(ref labtestdatefGreater, value);
                if (null != Refresh) Refresh();
            }
        }

        public string LabTestDateFLess
        {
            get
            {
                return labtestdatefLess;
            }
            set
            {
                SetProperty(ref labtestdatefLess, value);
                if (null != Refresh) Refresh();
            }
        }

        public string CustomerNotesF
        {
            get
            {
                return customernotesf;
            }

            set
            {
                SetProperty(ref customernotesf, value);
                if (null != Refresh) Refresh();
            }
        }

        public string ProtocolNrF
        {
            get
            {
                return protocolnrf;
            }

            set
            {
                SetProperty(ref protocolnrf, value);
                if (null != Refresh) Refresh();
            }
        }

        public string StateF
        {
            get
            {
                return statef;
            }

            set
            {
                SetProperty(ref statef, value);
                if (null != Refresh) Refresh();
            }
        }

        public string IsMeatF
        {
            get
            {
                return ismeatf;
            }

            set
            {
                SetProperty(ref ismeatf, value);
                if (null != Refresh) Refresh();
            }
        }

        public string IsFodderF
        {
            get
            {
                return isfodderf;
            }

            set
            {
                SetProperty(ref isfodderf, value);
                if (null != Refresh) Refresh();
            }
        }

        public string NormF
        {
            get
            {
                return normf;
            }

            set
            {
                SetProperty(ref normf, value);
                if (null != Refresh) Refresh();
            }
        }

        /// <summary>
        /// Method that returns the result of filtering an object.
        /// </summary>
        /// <param name="obj">object being tested</param>
        /// <returns>false if the object is to be filtered</returns>
        public bool Filter(object obj)
        {
            try
            {
                // A non-Sample object makes this cast throw, and the catch block then turns that
                // into false.
                Sample sample = (Sample)obj;

                bool lfi1set, lfi1setok, lfi2toset;
                long lgmfufilter = 0;
                // The LGMF Equal, Greater and Less criteria are tested against SampleId converted
                // to a long, whereas the plain LGMF criterion is matched against sample.LGM.
                VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrIntConverter converter = new VELRATOR.GraphicsModuleProject.Wpf.Filtering.StrIntConverter();
                lgmfufilter = (long)converter.Convert(sample.SampleId, null, 0, CultureInfo.InvariantCulture);

                // The LGMF results lfi1set, lfi2toset and lfi1setok are combined into idok below.
                FilterLong(lgmfufilter, lgmfEqual2, lgmfLess2, lgmfGreater2,
                            out lfi1set, out lfi2toset, out lfi1setok);
                bool adfi1set, adfi2toset, adfi2toset2;
                // Each FilterDate call yields three flags for one date column, and all three must
                // be true for the sample to pass.
                FilterDate(sample.AcceptanceDate,
                            AcceptanceDateFEqual, AcceptanceDateFLess, AcceptanceDateFGreater,
                            out adfi1set, out adfi2toset, out adfi2toset2);

                bool pdfi1set, pdfi2toset, pdfi2toset2;
                FilterDate(sample.PreparationDate,
                            PreparationDateFEqual, PreparationDateFLess, PreparationDateFGreater,
                            out pdfi1set, out pdfi2toset, out pdfi2toset2);

                bool ltdfi1set, ltdfi2toset, ltdfi2toset2;
                FilterDate(sample.LabTestDate,
                            LabTestDateFEqual, LabTestDateFLess, LabTestDateFGreater,
                            out ltdfi1set, out ltdfi2toset, out ltdfi2toset2);

                // Each text check passes when the sample's value is null and otherwise uses a
                // case-sensitive Contains. For example, with ProtocolNrF set to "12", a ProtocolNr
                // of "A-125" passes and "A-13" fails; an empty criterion passes every value.
                bool pnok = sample.ProtocolNr != null ? sample.ProtocolNr.Contains(ProtocolNrF) : true;
                bool lok = sample.LGM != null ? sample.LGM.Contains(LGMF) : true;
                // The customer notes criterion is matched against the customer's marking, CustomerId.
                bool cnok = sample.CustomerId != null ? sample.CustomerId.Contains(CustomerNotesF) : true;
                bool sok = sample.State != null ? sample.State.ToString().Contains(StateF) : true;
                bool imok = sample.IsMeat != null ? sample.IsMeat.ToString().Contains(IsMeatF) : true;
                bool ifok = sample.IsFodder != null ? sample.IsFodder.ToString().Contains(IsFodderF) : true;
                // Only Norm.Name is null-checked here; a null Norm throws, lands in the catch
                // block, and the sample is rejected.
                bool nok = sample.Norm.Name != null ? sample.Norm.Name.Contains(NormF) : true;

                // All checks are ANDed, so one failing criterion hides the sample; every check has
                // already been evaluated by this point, even when an earlier one failed.
                bool idok = lfi1set && lfi2toset && lfi1setok &&
                            adfi1set && adfi2toset && adfi2toset2 &&
                            pdfi1set && pdfi2toset && pdfi2toset2 &&
                            ltdfi1set && ltdfi2toset && ltdfi2toset2 &&
                            pnok &&
                            lok &&
                            cnok &&
                            sok &&
                            imok &&
                            ifok &&
                            nok;

                return idok;
            }
            catch (Exception e)
            {
                // The filter runs once per row, so only the first fault is shown in a dialog.
                if (!filterErrorShown)
                {
                    // Set before the dialog opens, so later faults in the same pass do not open
                    // more dialogs.
                    filterErrorShown = true;
                    MessageBox.Show(e.ToString());
                }
                // A fault hides the object instead of propagating to the caller.
                return false;
            }
        }

        public IFilter RegisterNewFilter()
        {
            throw new System.NotImplementedException();
        }
    }
}
