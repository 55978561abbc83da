/*
 * Classifies status messages about records, from column mapping through database lookups, inserts,
 * conflicts, updates and deletes; MappedAs is first, so it is the default.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Windows;
using System.Windows.Controls;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public enum MessageType
    {
        MappedAs,
        NotFoundInDB,
        NewInDb,
        ConflictInDb,
        UpdatedInDb,
        DeletedFromDb
    }
}
