/*
 * An AbstractTemplete specialized for Animal entries. Every constructor dependency goes straight
 * to the base class, and the overrides supply the animal-specific steps. On selection, the chosen
 * animal is passed to the animal refresher with the flag set to true. Logging reports the entry
 * with the NewInDb message type. Edit has an empty body, so an edit call leaves both arguments as
 * they are.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
    {public class NewAnimalTemplete : AbstractTemplete<Animal>
        {
        public NewAnimalTemplete(IUnityContainer container, IDictionariesService dictionariesService, ILoggerFacade service, ISelectionGenericNonGenericBridge selection, IErrorHandlerService errorHandler, ISharedScaffoldingService sharedScaffoldingService) 
            : base( container, dictionariesService, service, selection, errorHandler, sharedScaffoldingService )
            {
            }

        public override void Edit(Animal entry, Animal edited)
            {
            }

        protected override void OnSelection(Animal entry)
            {
            // animalRefresher is a base-class member that this class uses without assigning.
            animalRefresher.RefreshModels( entry, true );
            }

        protected override void LogInfo(Animal entry)
            {
            Reporting.Report( MessageType.NewInDb, entry );
            }
        }
    }
