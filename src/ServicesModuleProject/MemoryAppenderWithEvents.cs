/*
 * Extends log4net's in-memory appender so that each logged event is stored first and then
 * announced through Updated.
 */
using log4net.Core;
using System;
using log4net.Appender;

namespace VELRATOR.ServicesModuleProject
{
    public class MemoryAppenderWithEvents : MemoryAppender
    {
        public event EventHandler Updated;

        protected override void Append(LoggingEvent loggingEvent)
        {
            base.Append(loggingEvent);
            // The local copy keeps the delegate from turning null between the check and the call.
            EventHandler handler = Updated;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
    }
}
