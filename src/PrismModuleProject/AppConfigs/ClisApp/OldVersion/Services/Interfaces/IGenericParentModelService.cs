/*
 * Generic model service over an observable collection of T: it loads records through a
 * caller-supplied DbContext query, synchronously or as a task, saves and deletes entities, and
 * copies records from the database into UI collections. The copy methods take a predicate to find
 * the UI item, the collection, an id string and a by-id query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IGenericParentModelService<T> : ISharedModelService<T>
        where T : class 
    {
        ObservableCollection<T> Collection { get; set; }

        void GetAllRecords(Func<DbContext, List<T>> query);

        Task GetAllRecords3(Func<DbContext, Task<List<T>>> query);

        void Save(T entry);

        T QueryFirst(DbContext ctx, string idStr);

        /// <summary>
        /// These methods declare their own T, which hides the interface's T, so their collection
        /// type may differ from Collection's.
        /// </summary>
        void UpdateEditedEntityDbToUI<T>(Func<T, bool> recordUIPredicate, ObservableCollection<T> uiCollection, string recordIdStr, Func<DbContext, string, T> recordInDb) where T : class;

        void AddNewFromDbToModel<T>(Func<T, bool> recordUIPredicate, ObservableCollection<T> uiCollection, string recordIdStr, Func<DbContext, string, T> recordInDb) where T : class;

        C AddNewChildFromDbToModel<P, C>(Func<P, bool> parentPredicate, ObservableCollection<P> parentCollection, string childIdStr, Func<DbContext, string, C> childIQuery) where P : class where C : class;

        void DeleteEntity(T record);

        List<T> QueryAll(DbContext arg);

        Task<List<T>> QueryAllAsync(DbContext arg);
    }
}
