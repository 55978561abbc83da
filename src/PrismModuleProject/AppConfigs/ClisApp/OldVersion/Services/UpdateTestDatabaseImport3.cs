/*
 * Sets up a test import variant that keeps NewTestRecord for new records and adds
 * UpdateTestInDbStep3 as the update action. Both are assigned on the base UpdateTestDatabase in
 * the constructor.
 */
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateTestDatabaseImport3 : UpdateTestDatabase
    {
        public UpdateTestDatabaseImport3(IUnityContainer container, IStatusService statusService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService) : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
            NewAction = NewTestRecord;
            UpdateAction = UpdateTestInDbStep3;
        }
    }
}
