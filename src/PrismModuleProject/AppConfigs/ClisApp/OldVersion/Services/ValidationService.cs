/*
 * Judges an imported animal record by its Error property alone: no error means valid. When an
 * error is set, it builds a log entry naming the entity type, the one-based row, the Id if present
 * and the error text, and logs it at Info level with Medium priority. It then returns false,
 * matching the log text that says the record will be omitted.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System;
using System.Linq;
using Unity;
using Prism.Events;
using VELRATOR.ModelModuleProject.ClisModel;
using Prism.Interactivity.InteractionRequest;
using System.Windows;
using Prism.Logging;
using System.Text;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class ValidationService : IValidationService
    {
        private readonly IUnityContainer container;
        private readonly ILoggerFacade logger;
        private readonly IEventAggregator eventAggregator;

        public ValidationService(IUnityContainer container, IEventAggregator eventAggregator, ILoggerFacade loggerFacade)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            logger = loggerFacade;
        }

        /// <summary>
        /// The animal must not be null because Error is read at once; readIndex is zero-based, and
        /// animalType is only used as text in the message.
        /// </summary>
        public bool ValidateAnimal(Animal animal, int readIndex = 0, string animalType = "")
        {
            if (animal.Error == null)
            {
                return true;
            }
            else
            {
                // The message is built only on the error path, so valid records cost no string
                // work.
                StringBuilder logMessage = BuildLogMessage(animal, readIndex, animalType);
                logger.Log(logMessage.ToString(), Category.Info, Priority.Medium);
                return false;
            }
        }

        private void ValidationMessageBox(string message)
        {
            var eventParameter = eventAggregator.GetEvent<ShowCustomMessageBox2>();
            var tNot = new Confirmation { Title = "Error: ", Content = message };
            eventParameter.Publish(tNot);
        }

        /// <summary>
        /// Builds the log text in a fixed order: a row sentence, an omission notice, an optional Id
        /// sentence, then the error and a newline.
        /// </summary>
        private static StringBuilder BuildLogMessage(Animal animal, int readIndex, string animalType)
        {
            StringBuilder logMessage = new StringBuilder();
            // The row is shown one-based; for example, animalType "Animal" with readIndex 4 gives
            // "Error reading Animal in row 5. ".
            logMessage.Append(string.Format("Error reading {0} in row {1}. ", animalType, readIndex + 1));
            logMessage.Append("Record will be omitted, check file for errors in data please. ");
            // The Id sentence is added only when IdStr is neither null nor empty, so records
            // without an Id still produce a complete message.
            var hasIdStr = !(string.IsNullOrEmpty(animal.IdStr));
            if (hasIdStr)
            {
                logMessage.Append(string.Format("Id is {0}. ", animal.IdStr));
            }
            logMessage.Append(animal.Error + System.Environment.NewLine);
            return logMessage;
        }

        private static StringBuilder BuildMessageBoxMessage(Animal animal, int readIndex, string animalType)
        {
            StringBuilder messageBoxMessage = new StringBuilder();
            messageBoxMessage.Append(string.Format("Error reading {0} in row {1}, ", animalType, readIndex + 1) + System.Environment.NewLine);
            messageBoxMessage.Append("Record will be omitted, check file for errors in data please." + System.Environment.NewLine);
            var hasIdStr = !(string.IsNullOrEmpty(animal.IdStr));
            if (hasIdStr)
            {
                messageBoxMessage.Append(string.Format("Id is {0}", animal.IdStr) + System.Environment.NewLine);
            }
            messageBoxMessage.Append(animal.Error + System.Environment.NewLine);
            return messageBoxMessage;
        }
    }
}
