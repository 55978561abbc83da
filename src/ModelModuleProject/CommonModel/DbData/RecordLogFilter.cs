/*
 * Filters log records by date criteria and by four text criteria. Each setter stores its value and
 * calls Refresh so the owning view can re-run the filter, and every reset command works only by
 * assigning empty strings through those setters. Filter passes the date criteria to FilterDate and
 * combines its three results with the text checks using a logical AND.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Linq;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class RecordLogFilter : AFilter, IFilter
    {
        private string logdatef;
        public string LogDateF { get => logdatef; set { SetProperty(ref logdatef, value); Refresh?.Invoke(); } }

        private string logdatefEqual;
        /// <summary>
        /// The constructor leaves the date criteria null, unlike the text criteria, until a reset
        /// command or the view assigns them; FilterDate receives whatever they hold.
        /// </summary>
        public string LogDateFEqual { get => logdatefEqual; set { SetProperty(ref logdatefEqual, value); Refresh?.Invoke(); } }

        private string logdatefGreater;
        public string LogDateFGreater { get => logdatefGreater; set { SetProperty(ref logdatefGreater, value); Refresh?.Invoke(); } }

        private string logdatefLess;
        public string LogDateFLess { get => logdatefLess; set { SetProperty(ref logdatefLess, value); Refresh?.Invoke(); } }

        private string userf;
        public string UserF { get => userf; set { SetProperty(ref userf, value); Refresh?.Invoke(); } }

        private string groupf;
        public string GroupF { get => groupf; set { SetProperty(ref groupf, value); Refresh?.Invoke(); } }

        private string logoperationf;
        public string LogOperationF { get => logoperationf; set { SetProperty(ref logoperationf, value); Refresh?.Invoke(); } }

        private string logentryf;
        public string LogEntryF { get => logentryf; set { SetProperty(ref logentryf, value); Refresh?.Invoke(); } }


        public RecordLogFilter()
        {
            // Text criteria start empty so every record passes them, because Contains("") is true;
            // assigning null would make Filter throw and reject every record.
            UserF = "";
            GroupF = "";
            LogOperationF = "";
            LogEntryF = "";

            ResetLogDateFEqual = new Prism.Commands.DelegateCommand(ResetLogDateFEqualFilter); ;
            // A single command clears both range bounds, so the range is always reset as a pair.
            ResetLogDateFRange = new Prism.Commands.DelegateCommand(ResetLogDateFRangeFilter);
            ResetUserF = new Prism.Commands.DelegateCommand(ResetUserFFilter);
            ResetGroupF = new Prism.Commands.DelegateCommand(ResetGroupFFilter);
            ResetLogOperationF = new Prism.Commands.DelegateCommand(ResetLogOperationFFilter);
            ResetLogEntryF = new Prism.Commands.DelegateCommand(ResetLogEntryFFilter);
            ResetAll = new Prism.Commands.DelegateCommand(ResetAllFilter);
        }

        /// <summary>
        /// The owner sets this after construction; every setter invokes it after storing, even when
        /// the value did not change.
        /// </summary>
        public Action Refresh { get; set; }

        public Prism.Commands.DelegateCommand ResetLogDateFEqual { get; set; }
        private void ResetLogDateFEqualFilter()
        {
            LogDateFEqual = "";
        }

        public Prism.Commands.DelegateCommand ResetLogDateFRange { get; set; }
        private void ResetLogDateFRangeFilter()
        {
            LogDateFGreater = "";            
            LogDateFLess = "";
        }

        public Prism.Commands.DelegateCommand ResetUserF { get; set; }
        private void ResetUserFFilter()
        {
            UserF = "";
        }

        public Prism.Commands.DelegateCommand ResetGroupF { get; set; }
        private void ResetGroupFFilter()
        {
            GroupF = "";
        }

        public Prism.Commands.DelegateCommand ResetLogOperationF { get; set; }
        private void ResetLogOperationFFilter()
        {
            LogOperationF = "";
        }

        public Prism.Commands.DelegateCommand ResetLogEntryF { get; set; }
        private void ResetLogEntryFFilter()
        {
            LogEntryF = "";
        }

        public Prism.Commands.DelegateCommand ResetAll { get; set; }
        /// <summary>
        /// Clears LogDateF together with LogDateFEqual, LogDateFGreater and LogDateFLess, which
        /// Filter reads.
        /// </summary>
        private void ResetAllFilter()
        {
            LogDateF = "";
            LogDateFEqual = "";
            LogDateFGreater = "";
            LogDateFLess = "";
            UserF = "";
            GroupF = "";
            LogOperationF = "";
            LogEntryF = "";
        }
        

        public bool Filter(object obj)
        {
            try
            {
                RecordLog si = (RecordLog)obj;

                // ckeck date
                bool dateOk_Equal;
                bool dateOk_Greater;
                bool dateOk_Less;
                // Less comes before Greater both among the criteria and among the out flags; keep
                // the two orders aligned if either changes.
                FilterDate(si.LogDate, LogDateFEqual, LogDateFLess, LogDateFGreater, out dateOk_Equal, out dateOk_Less, out dateOk_Greater);
                
                // These are case-sensitive substring tests, and a record whose field is null
                // passes that check whatever the criterion. Example: UserF "adm" keeps User
                // "admin" and drops "Admin".
                bool userOk = si.User != null ? si.User.Contains(UserF) : true;

                bool groupOk = si.Group != null ? si.Group.Contains(GroupF) : true;

                bool logOperationOk = si.LogOperation != null ? si.LogOperation.Contains(LogOperationF) : true;

                bool logEntryOk = si.LogEntry != null ? si.LogEntry.Contains(LogEntryF) : true;

                // and...
                return dateOk_Equal && dateOk_Greater && dateOk_Less && userOk && groupOk && logOperationOk && logEntryOk;
            }
            catch (Exception ex)
            {
                // Any exception, including obj not being a RecordLog or an error raised inside
                // FilterDate, is shown in a message box, and the record is rejected.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Always throws NotSupportedException; this filter does not create further filters.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            throw new NotSupportedException();
        }
    }
}
