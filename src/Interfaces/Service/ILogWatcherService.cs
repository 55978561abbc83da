/*
 * Contract exposing log text and an Updated event for change listeners.
 */
using System;

namespace VELRATOR.Interfaces.Service
{
    public interface ILogWatcherService
    {
        string LogContent { get; set; }
        event EventHandler Updated;
    }
}
