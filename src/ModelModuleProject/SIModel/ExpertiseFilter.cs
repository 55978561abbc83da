/*
 * Holds the user's criteria for filtering expertise records and decides, record by record, whether
 * each one stays visible. Every criterion is a string property whose setter stores the value
 * through SetProperty and then calls the Refresh callback if one is set, so the owner can filter
 * again after each edit. The number criteria also pass through StrStrConverter into parallel
 * fields, and Filter reads those converted fields rather than the typed text. Reset commands,
 * built in the constructor, clear one criterion or a pair of them through the same setters, so
 * they trigger the same refresh path. Filter combines date, number and text checks and reports any
 * exception in a message box.
 */
using System;
using System.Linq;
using System.Text;
using Prism.Mvvm;
using Prism.Commands;
using System.Windows;
using VELRATOR.GraphicsModuleProject.Wpf.Filtering;
using System.Globalization;

namespace VELRATOR.ModelModuleProject.SIModel
{
    /// <summary>
    /// Implements IFilter on top of AFilter; SetProperty, FilterDate and FilterLong, called
    /// unqualified below, come from that base class.
    /// </summary>
    public class ExpertiseFilter : CommonModel.AFilter, Interfaces.TypeBehavior.IFilter
    {
        private String nrf;
        /// <summary>
        /// Fields ending in 2 hold the converter output for the matching typed number text; Filter
        /// passes these, not the typed text, to FilterLong.
        /// </summary>
        private String nrfEqual2;
        private String nrfEqual;
        private String nrfGreater2;
        private String nrfGreater;
        private String nrfLess2;
        private String nrfLess;
        private String orderdatef;
        private String orderdatefEqual;
        private String orderdatefGreater;
        private String orderdatefLess;
        private String issueddatef;
        private String issueddatefEqual;
        private String issueddatefGreater;
        private String issueddatefLess;
        private String maxtimespanf;
        private String customerf;
        private String customerif;
        private String executorf;
        private String authorizationf;
        private String formf;
        private String notef;

        /// <summary>
        /// Callback the owner sets to filter again; while it is null, setters only store the value
        /// and raise the change notification.
        /// </summary>
        private Action refresh;

        private DelegateCommand resetNrF;
        private DelegateCommand resetNrFEqual;
        private DelegateCommand resetNrFRange;
        private DelegateCommand resetOrderDateFEqual;
        private DelegateCommand resetOrderDateFRange;
        private DelegateCommand resetIssuedDateFEqual;
        private DelegateCommand resetIssuedDateFRange;
        private DelegateCommand resetMaxTimeSpanF;
        private DelegateCommand resetCustomerF;
        private DelegateCommand resetCustomerIF;
        private DelegateCommand resetExecutorF;
        private DelegateCommand resetAuthorizationF;
        private DelegateCommand resetFormF;
        private DelegateCommand resetNoteF;
        private DelegateCommand resetAll;

        /// <summary>
        /// Text criteria start as empty strings, which Filter treats as no restriction. The number
        /// equal and range criteria and all date criteria are not assigned here and start null.
        /// Refresh is still null during construction, so these assignments cause no callback.
        /// </summary>
        public ExpertiseFilter() : base()
        {
            NrF = "";
            MaxTimeSpanF = "";
            CustomerF = "";
            CustomerIF = "";
            ExecutorF = "";
            AuthorizationF = "";
            FormF = "";
            NoteF = "";
            // Each command wraps one private reset method and is exposed through the public
            // properties below.
            ResetNrF = new DelegateCommand(ResetNrFFilter);
            ResetNrFEqual = new DelegateCommand(ResetNrFEqualFilter);
            ResetNrFRange = new DelegateCommand(ResetNrFRangeFilter);
            ResetOrderDateFEqual = new DelegateCommand(ResetOrderDateFEqualFilter);
            ResetOrderDateFRange = new DelegateCommand(ResetOrderDateFRangeFilter);
            ResetIssuedDateFEqual = new DelegateCommand(ResetIssuedDateFEqualFilter);
            ResetIssuedDateFRange = new DelegateCommand(ResetIssuedDateFRangeFilter);
            ResetMaxTimeSpanF = new DelegateCommand(ResetMaxTimeSpanFFilter);
            ResetCustomerF = new DelegateCommand(ResetCustomerFFilter);
            ResetCustomerIF = new DelegateCommand(ResetCustomerIFFilter);
            ResetExecutorF = new DelegateCommand(ResetExecutorFFilter);
            ResetAuthorizationF = new DelegateCommand(ResetAuthorizationFFilter);
            ResetFormF = new DelegateCommand(ResetFormFFilter);
            ResetNoteF = new DelegateCommand(ResetNoteFFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }

        /// <summary>
        /// Every criterion setter calls this after storing its value, even when SetProperty found
        /// the value unchanged, because the call does not depend on SetProperty's result.
        /// </summary>
        public Action Refresh
        {
            get { return refresh; }
            set { refresh = value; }
        }

        public DelegateCommand ResetNrF
        {
            get { return resetNrF; }
            set { resetNrF = value; }
        }

        public DelegateCommand ResetNrFEqual
        {
            get { return resetNrFEqual; }
            set { resetNrFEqual = value; }
        }

        public DelegateCommand ResetNrFRange
        {
            get { return resetNrFRange; }
            set { resetNrFRange = value; }
        }

        public DelegateCommand ResetOrderDateFEqual
        {
            get { return resetOrderDateFEqual; }
            set { resetOrderDateFEqual = value; }
        }

        public DelegateCommand ResetOrderDateFRange
        {
            get { return resetOrderDateFRange; }
            set { resetOrderDateFRange = value; }
        }

        public DelegateCommand ResetIssuedDateFEqual
        {
            get { return resetIssuedDateFEqual; }
            set { resetIssuedDateFEqual = value; }
        }

        public DelegateCommand ResetIssuedDateFRange
        {
            get { return resetIssuedDateFRange; }
            set { resetIssuedDateFRange = value; }
        }

        public DelegateCommand ResetMaxTimeSpanF
        {
            get { return resetMaxTimeSpanF; }
            set { resetMaxTimeSpanF = value; }
        }

        public DelegateCommand ResetCustomerF
        {
            get { return resetCustomerF; }
            set { resetCustomerF = value; }
        }


        public DelegateCommand ResetCustomerIF
        {
            get { return resetCustomerIF; }
            set { resetCustomerIF = value; }
        }

        public DelegateCommand ResetExecutorF
        {
            get { return resetExecutorF; }
            set { resetExecutorF = value; }
        }

        public DelegateCommand ResetAuthorizationF
        {
            get { return resetAuthorizationF; }
            set { resetAuthorizationF = value; }
        }

        public DelegateCommand ResetFormF
        {
            get { return resetFormF; }
            set { resetFormF = value; }
        }

        public DelegateCommand ResetNoteF
        {
            get { return resetNoteF; }
            set { resetNoteF = value; }
        }
        public DelegateCommand ResetAll
        {
            get { return resetAll; }
            set { resetAll = value; }
        }

        /// <summary>
        /// Each reset assigns through the public setter, not the backing field, so the change
        /// notification and Refresh still run.
        /// </summary>
        private void ResetNrFFilter()
        {
            NrF = "";
        }

        private void ResetNrFEqualFilter()
        {
            NrFEqual = "";
        }

        /// <summary>
        /// Clears both bounds of the number range, which runs two setters and so calls Refresh
        /// twice.
        /// </summary>
        private void ResetNrFRangeFilter()
        {
            NrFGreater = "";
            NrFLess = "";
        }

        private void ResetOrderDateFEqualFilter()
        {
            OrderDateFEqual = "";
        }

        /// <summary>
        /// Clears both order date bounds, one setter and one Refresh call for each.
        /// </summary>
        private void ResetOrderDateFRangeFilter()
        {
            OrderDateFGreater = "";
            OrderDateFLess = "";
        }

        private void ResetIssuedDateFEqualFilter()
        {
            IssuedDateFEqual = "";
        }

        private void ResetIssuedDateFRangeFilter()
        {
            IssuedDateFGreater = "";
            IssuedDateFLess = "";
        }

        private void ResetMaxTimeSpanFFilter()
        {
            MaxTimeSpanF = "";
        }

        private void ResetCustomerFFilter()
        {
            CustomerF = "";
        }

        private void ResetCustomerIFFilter()
        {
            CustomerIF = "";
        }

        private void ResetExecutorFFilter()
        {
            ExecutorF = "";
        }

        private void ResetAuthorizationFFilter()
        {
            AuthorizationF = "";
        }

        private void ResetFormFFilter()
        {
            FormF = "";
        }

        private void ResetNoteFFilter()
        {
            NoteF = "";
        }

        /// <summary>
        /// Clears sixteen criteria one after another, and each assignment calls Refresh, so a full
        /// reset makes the owner filter again sixteen times when a callback is set.
        /// </summary>
        private void ResetAllFilter()
        {
            NrF = "";
            OrderDateF = "";
            OrderDateFEqual = "";
            OrderDateFGreater = "";
            OrderDateFLess = "";
            IssuedDateF = "";
            IssuedDateFEqual = "";
            IssuedDateFGreater = "";
            IssuedDateFLess = "";
            MaxTimeSpanF = "";
            CustomerF = "";
            CustomerIF = "";
            ExecutorF = "";
            AuthorizationF = "";
            FormF = "";
            NoteF = "";
        }

        /// <summary>
        /// Stored and refreshed like every criterion, but Filter compares the number only through
        /// the converted equal and range fields.
        /// </summary>
        public String NrF
        {
            get { return nrf; }
            set { SetProperty(ref nrf, value); if (refresh != null) refresh(); }
        }

        /// <summary>
        /// The converter runs before SetProperty so that nrfEqual2 already holds the new converted
        /// value when the change notification and Refresh cause Filter to run again. With the order
        /// swapped, that pass would compare against the previous value. The converter gets a null
        /// target type and 0 as its parameter.
        /// </summary>
        public String NrFEqual
        {
            get { return nrfEqual; }
            set
            {
                StrStrConverter c = new StrStrConverter();
                nrfEqual2 = (String)c.Convert(value, null, 0, CultureInfo.InvariantCulture);
                SetProperty(ref nrfEqual, value); if (refresh != null) refresh();
            }
        }

        /// <summary>
        /// Same convert-then-store order as NrFEqual, here filling nrfGreater2 before the refresh.
        /// </summary>
        public String NrFGreater
        {
            get { return nrfGreater; }
            set
            {
                StrStrConverter c = new StrStrConverter();
                nrfGreater2 = (String)c.Convert(value, null, 0, CultureInfo.InvariantCulture); SetProperty(ref nrfGreater, value); if (refresh != null) refresh();
            }
        }

        /// <summary>
        /// Same convert-then-store order, filling nrfLess2, which Filter passes as the less-than
        /// criterion.
        /// </summary>
        public String NrFLess
        {
            get { return nrfLess; }
            set
            {
                StrStrConverter c = new StrStrConverter();
                nrfLess2 = (String)c.Convert(value, null, 0, CultureInfo.InvariantCulture); SetProperty(ref nrfLess, value); if (refresh != null) refresh();
            }
        }

        public String OrderDateF
        {
            get { return orderdatef; }
            set { SetProperty(ref orderdatef, value); if (refresh != null) refresh(); }
        }

        /// <summary>
        /// Date text is stored as typed and handed unchanged to FilterDate; no conversion happens
        /// in this class.
        /// </summary>
        public String OrderDateFEqual
        {
            get { return orderdatefEqual; }
            set { SetProperty(ref orderdatefEqual, value); if (refresh != null) refresh(); }
        }

        public String OrderDateFGreater
        {
            get { return orderdatefGreater; }
            set { SetProperty(ref orderdatefGreater, value); if (refresh != null) refresh(); }
        }

        public String OrderDateFLess
        {
            get { return orderdatefLess; }
            set { SetProperty(ref orderdatefLess, value); if (refresh != null) refresh(); }
        }


        public String IssuedDateF
        {
            get { return issueddatef; }
            set { SetProperty(ref issueddatef, value); if (refresh != null) refresh(); }
        }

        public String IssuedDateFEqual
        {
            get { return issueddatefEqual; }
            set { SetProperty(ref issueddatefEqual, value); if (refresh != null) refresh(); }
        }

        public String IssuedDateFGreater
        {
            get { return issueddatefGreater; }
            set { SetProperty(ref issueddatefGreater, value); if (refresh != null) refresh(); }
        }

        public String IssuedDateFLess
        {
            get { return issueddatefLess; }
            set { SetProperty(ref issueddatefLess, value); if (refresh != null) refresh(); }
        }



        /// <summary>
        /// Matched as a substring of the record's MaxTimeSpan name in Filter.
        /// </summary>
        public String MaxTimeSpanF
        {
            get { return maxtimespanf; }
            set { SetProperty(ref maxtimespanf, value); if (refresh != null) refresh(); }
        }

        public String CustomerF
        {
            get { return customerf; }
            set { SetProperty(ref customerf, value); if (refresh != null) refresh(); }
        }

        /// <summary>
        /// Matched against the institution's NamePL in Filter, not against the customer.
        /// </summary>
        public String CustomerIF
        {
            get { return customerif; }
            set { SetProperty(ref customerif, value); if (refresh != null) refresh(); }
        }

        public String ExecutorF
        {
            get { return executorf; }
            set { SetProperty(ref executorf, value); if (refresh != null) refresh(); }
        }

        public String AuthorizationF
        {
            get { return authorizationf; }
            set { SetProperty(ref authorizationf, value); if (refresh != null) refresh(); }
        }

        public String FormF
        {
            get { return formf; }
            set { SetProperty(ref formf, value); if (refresh != null) refresh(); }
        }

        public String NoteF
        {
            get { return notef; }
            set { SetProperty(ref notef, value); if (refresh != null) refresh(); }
        }

        /// <summary>
        /// Returns true only when the record passes every criterion. The cast throws for any object
        /// that is not an Expertise, and so can FilterDate or FilterLong; the catch then reports
        /// the error and the item is excluded.
        /// </summary>
        public bool Filter(object obj)
        {
            try
            {
                SpeciesIdentification.Expertise e = (SpeciesIdentification.Expertise)obj;

                bool oEq, oLT, oGT;
                // FilterDate fills three flags from the equal, less and greater criteria; all
                // three must come out true for the record to pass, and the issued date is checked
                // the same way on the next line.
                FilterDate(e.OrderDate, OrderDateFEqual, OrderDateFLess, OrderDateFGreater, out oEq, out oLT, out oGT);
                bool iEq, iLT, iGT;
                FilterDate(e.IssuedDate, IssuedDateFEqual, IssuedDateFLess, IssuedDateFGreater, out iEq, out iLT, out iGT);
                // The number (Nr ekspertyzy) is the SampleId, compared with the converted criteria.
                bool nEq, nLT, nGT;
                FilterLong(e.SampleId, nrfEqual2, nrfLess2, nrfGreater2, out nEq, out nLT, out nGT);

                // A null, empty or whitespace criterion leaves the flag true, meaning no
                // restriction. When a criterion is given but the related object is null, the
                // substring test is skipped and the flag stays false, so the record is hidden. For
                // example, MaxTimeSpanF "12" with e.MaxTimeSpan null gives false.
                bool maxTimeSpanF = String.IsNullOrWhiteSpace(MaxTimeSpanF);
                bool maxTimeSpanFNull = e.MaxTimeSpan == null;

                if (!maxTimeSpanF && !maxTimeSpanFNull)
                {
                    // A null Name counts as no match. string.Contains with a string argument is an
                    // ordinal, case-sensitive test, so a name of "12 months" matches "12" but not
                    // "Months".
                    maxTimeSpanF = e.MaxTimeSpan.Name != null ? e.MaxTimeSpan.Name.Contains(MaxTimeSpanF) : false;
                }

                bool customerF = String.IsNullOrWhiteSpace(CustomerF);
                bool customerFNull = e.Customer == null;

                if (!customerF && !customerFNull)
                {
                    // Same three-way rule: blank criterion passes, missing customer or null name
                    // fails, otherwise the substring decides.
                    customerF = e.Customer.Name != null ? e.Customer.Name.Contains(CustomerF) : false;
                }

                bool customerIF = String.IsNullOrWhiteSpace(CustomerIF);
                bool customerIFNull = e.Institution == null;

                if (!customerIF && !customerIFNull)
                {
                    // The institution criterion is tested against NamePL only.
                    customerIF = e.Institution.NamePL != null ? e.Institution.NamePL.Contains(CustomerIF) : false;
                }

                bool executorF = String.IsNullOrWhiteSpace(ExecutorF);
                bool executorFNull = e.Executor == null;

                if (!executorF && !executorFNull)
                {
                    // Executor, authorization, form and note below follow the same pattern, each
                    // testing the Name of its related object.
                    executorF = e.Executor.Name != null ? e.Executor.Name.Contains(ExecutorF) : false;
                }

                bool authorizationF = String.IsNullOrWhiteSpace(AuthorizationF);
                bool authorizationFNull = e.Authorized == null;

                if (!authorizationF && !authorizationFNull)
                {
                    authorizationF = e.Authorized.Name != null ? e.Authorized.Name.Contains(AuthorizationF) : false;
                }

                bool formF = String.IsNullOrWhiteSpace(FormF);
                bool formFNull = e.Form == null;

                if (!formF && !formFNull)
                {
                    formF = e.Form.Name != null ? e.Form.Name.Contains(FormF) : false;
                }

                bool noteF = String.IsNullOrWhiteSpace(NoteF);
                bool noteFNull = e.Note == null;

                if (!noteF && !noteFNull)
                {
                    noteF = e.Note.Name != null ? e.Note.Name.Contains(NoteF) : false;
                }

                // A record is kept only when every one of the sixteen flags is true, so any
                // single failing criterion hides it. For example, a customer match with an
                // executor mismatch gives executorF false, so resF is true and the method returns
                // false.
                bool resF = (!oEq || !oLT || !oGT || !iEq || !iLT || !iGT || !nEq || !nLT || !nGT || !maxTimeSpanF || !customerF || !customerIF || !executorF || !authorizationF || !formF || !noteF);

                return !resF;
            }
            catch (Exception e)
            {
                // One message box appears for each call that throws, so a collection with many bad
                // items produces one box for each of them; returning false hides the item.
                MessageBox.Show(e.ToString());
                return false;
            }
        }

        public Interfaces.TypeBehavior.IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
