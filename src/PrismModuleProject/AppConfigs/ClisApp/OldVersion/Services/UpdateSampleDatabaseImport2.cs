/*
 * Sets up a sample import variant that pairs the usual NewSampleRecord new-record action with
 * UpdateSampleInDbStep2 as the update action. Both are assigned on the base UpdateSampleDatabase
 * in the constructor.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateSampleDatabaseImport2 : UpdateSampleDatabase
    {
        public UpdateSampleDatabaseImport2(IUnityContainer container, IStatusService statusService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService) : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
            NewAction = NewSampleRecord;
            UpdateAction = UpdateSampleInDbStep2; 
        }
    }
}
