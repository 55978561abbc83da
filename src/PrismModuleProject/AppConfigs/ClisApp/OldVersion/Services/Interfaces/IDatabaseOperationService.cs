/*
 * Saves, edits, updates, inserts and deletes entries of a reference type T; the edit forms take
 * the original entry and the edited one.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IDatabaseOperationService<T> where T : class
    {
        void Save(T entry);

        void Edit(T entry, T edited);

        void UpdateRecord(T entry, T edited);

        void SaveRecord(T entry);

        void DeleteRecord(T entry);
    }
}
