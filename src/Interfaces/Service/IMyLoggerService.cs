/*
 * Logger that adds a settable LogDestination to Prism's ILoggerFacade.
 */
using Prism.Logging;

namespace VELRATOR.Interfaces.Service
{
    public interface IMyLoggerService : ILoggerFacade
    {
        string LogDestination { get; set; }
    }
}
