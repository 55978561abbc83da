/*
 * Formats the current local time with a caller-given .NET format string.
 */
using System;

namespace VELRATOR.ServicesModuleProject
{
    public class DateService : IDateService
    {
        public string FormatNow(string format)
        {
            return DateTime.Now.ToString(format);
        }
    }
}
