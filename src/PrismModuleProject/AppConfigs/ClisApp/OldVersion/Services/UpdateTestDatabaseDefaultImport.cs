/*
 * Sets up the default test import by assigning NewTestRecord as the new-record action of the base
 * UpdateTestDatabase. The update action is set to null, so only the new-record step is configured.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateTestDatabaseDefaultImport : UpdateTestDatabase
    {
        public UpdateTestDatabaseDefaultImport(IUnityContainer container, IStatusService statusService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService) : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
            NewAction = NewTestRecord;
            UpdateAction = null;
        }
    }
}
