/*
 * Sets up the default animal import by plugging NewAnimalInDb and UpdateAnimalInDb into the
 * new-record and update actions of the base UpdateAnimalDatabase. Both are assigned in the
 * constructor, so they are in place before the instance is used.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateAnimalDatabaseDefaultImport : UpdateAnimalDatabase
    {
        public UpdateAnimalDatabaseDefaultImport(IUnityContainer container, IStatusService statusService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService) : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
            NewAction = NewAnimalInDb;
            UpdateAction = UpdateAnimalInDb;
        }
    }
}
