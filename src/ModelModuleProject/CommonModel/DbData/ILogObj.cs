/*
 * Contract for a log record: nullable date, user, group, operation and entry text.
 */
using System;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public interface ILogObj
    {
        DateTime? LogDate { get; set; }

        
        string User { get; set; }


        string Group { get; set; }


        string LogOperation { get; set; }


        string LogEntry { get; set; }
    }
}
