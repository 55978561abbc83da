/*
 * Updates stored records from an argument of any type, and throwIfNotInDb defaults to false.
 */
using System;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IUpdateDatabaseService
    {
        void UpdateRecords(Object records, bool throwIfNotInDb = false);
    }
}
