/*
 * Sets up the default sample import by assigning NewSampleRecord as the new-record action of the
 * base UpdateSampleDatabase. The update action is set to null, so this variant supplies no update
 * step.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateSampleDatabaseDefaultImport : UpdateSampleDatabase
    {
        public UpdateSampleDatabaseDefaultImport(IUnityContainer container, IStatusService statusService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService) : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
            NewAction = NewSampleRecord;
            UpdateAction = null;
        }
    }
}
