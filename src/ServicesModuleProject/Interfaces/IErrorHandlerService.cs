using System;
using Prism.Logging;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    /// <summary>
    /// record exceptions, share them
    /// </summary>
    public interface IErrorHandlerService
    {
        /// <summary>
        /// One overload takes an exception and one a plain message, so both kinds of error reach
        /// the same handler.
        /// </summary>
        void HandleErrors(Exception error);

        void HandleErrors(string error);
    }
}
