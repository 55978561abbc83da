using System;
using System.Windows;
using Prism.Logging;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    /// <summary>
    /// Writes each error to the program's log and shows it to the user.
    /// </summary>
    public class ErrorHandlerService : IErrorHandlerService
    {
        private readonly ILoggerFacade logger;

        public ErrorHandlerService(ILoggerFacade logger)
        {
            this.logger = logger;
        }

        public void HandleErrors(Exception error)
        {
            HandleErrors(error.ToString());
        }

        public void HandleErrors(string error)
        {
            logger.Log(error, Category.Exception, Priority.High);
            MessageBox.Show(error, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
