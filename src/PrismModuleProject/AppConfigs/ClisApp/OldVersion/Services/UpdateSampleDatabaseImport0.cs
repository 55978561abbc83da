/*
 * Sets up a sample import variant that uses NewSampleRecord0 instead of NewSampleRecord as its
 * new-record action. Like the default sample import, it sets the update action of
 * UpdateSampleDatabase to null.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateSampleDatabaseImport0 : UpdateSampleDatabase
    {
        public UpdateSampleDatabaseImport0(IUnityContainer container, IStatusService statusService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService) : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
            NewAction = NewSampleRecord0;
            UpdateAction = null;
        }
    }
}
