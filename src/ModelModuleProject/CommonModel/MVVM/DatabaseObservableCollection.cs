using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.ModelModuleProject.CommonModel.MVVM
{
    /// <summary>
    /// An ObservableCollection that mirrors each add, remove, replace and clear into an
    /// IRepository, after CollectionChanging subscribers have had the chance to cancel the change.
    /// </summary>
    public class DatabaseObservableCollection<T> : ObservableCollection<T> where T : class
    {
        public IRepository<T> m_Repository;
        public event CollectionChangingEventHandler<T> CollectionChanging;

        public DatabaseObservableCollection(IEnumerable<T> items, IRepository<T> repository)
            : base(items ?? new T[] { })
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            m_Repository = repository;
        }

        public DatabaseObservableCollection(IRepository<T> repository)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");

            m_Repository = repository;
        }

        /// <summary>
        /// Leaves m_Repository null, so only Add, Insert and Clear(false) tolerate it; removal,
        /// Clear() and the repository helpers will throw.
        /// </summary>
        public DatabaseObservableCollection()
        {
        }

        #region Overriden methods

        /// <summary>
        /// Base Add and Insert of ObservableCollection land here, so a change raises
        /// CollectionChanging once and reaches the repository once.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            List<T> newItems = new List<T>(new T[] { item });
            bool cancel = RaiseCollectionChangingEvent(NotifyCollectionChangingAction.Add, null, newItems);
            if (cancel)
                return;
            // The insert and the repository add run on the application dispatcher, which needs a
            // running WPF Application; other overrides run on the caller's thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                base.InsertItem(index, item);
                if (m_Repository != null)
                    m_Repository.Add(item);
            });
        }

        protected override void RemoveItem(int index)
        {
            T itemToRemove = this[index];
            List<T> oldItems = new List<T>(new T[] { itemToRemove });
            bool cancel = RaiseCollectionChangingEvent(NotifyCollectionChangingAction.Remove, oldItems, null);
            if (cancel)
                return;

            base.RemoveItem(index);

            // Deleted only after the list has changed, so a throwing repository leaves the item
            // already gone from the list.
            m_Repository.Delete(itemToRemove);
        }

        /// <summary>
        /// Raises a single Remove event holding every item rather than one event per item;
        /// cancelling keeps the list and the store unchanged.
        /// </summary>
        protected override void ClearItems()
        {
            // Snapshot taken before clearing because the items are needed afterwards to delete
            // them from the repository.
            T[] array = this.ToArray();
            List<T> oldItems = new List<T>(array);
            bool cancel = RaiseCollectionChangingEvent(NotifyCollectionChangingAction.Remove, oldItems, null);
            if (cancel)
                return;
            base.ClearItems();

            foreach (var t in array)
                m_Repository.Delete(t);
        }

        protected override void SetItem(int index, T newItem)
        {
            T itemToRemove = this[index];
            List<T> oldItems = new List<T>(new T[] { itemToRemove });
            List<T> newItems = new List<T>(new T[] { newItem });
            bool cancel = RaiseCollectionChangingEvent(NotifyCollectionChangingAction.Replace, oldItems, newItems);
            if (cancel)
                return;

            base.SetItem(index, newItem);
            // A replace is a delete of the old item followed by an add of the new one; both run
            // even when they are the same reference.
            m_Repository.Delete(itemToRemove);
            m_Repository.Add(newItem);
        }

        #endregion Overriden methods

        #region Own methods

        /// <summary>
        /// Adds the item to the collection and to the repository.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            // Collection.Add reaches the overridden InsertItem, which raises the event and adds
            // the item to the repository, each once for one call.
            base.Add(item);
        }

        /// <summary>
        /// Clears both observable collection and object in database.
        /// </summary>
        public void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// Clears the observable collection and optional object in database.
        /// </summary>
        /// <param name="clearFromDataStore">if set to <c>true</c> clear from database.</param>
        public void Clear(bool clearFromDataStore)
        {
            T[] array = this.ToArray();
            List<T> oldItems = new List<T>(array);
            bool cancel = RaiseCollectionChangingEvent(NotifyCollectionChangingAction.Remove, oldItems, null);
            if (cancel)
                return;
            // Calls the base ClearItems directly, so the event is raised once and the repository
            // is touched only when clearFromDataStore is true.
            base.ClearItems();

            if (!clearFromDataStore)
                return;

            foreach (var t in array)
                m_Repository.Delete(t);
        }

        /// <summary>
        /// Inserts the specified item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void Insert(int index, T item)
        {
            // Collection.Insert reaches the overridden InsertItem as well, so the event and the
            // repository add run once, as in Add.
            base.Insert(index, item);
        }

        /// <summary>
        /// Saves all changes to the data store.
        /// </summary>
        public void PersistToDataStore()
        {
            // Only here do the queued adds, deletes and state changes reach the data store.
            m_Repository.SaveChanges();
        }

        /// <summary>
        /// Removes the item from the collection and from the repository.
        /// </summary>
        /// <param name="itemToRemove">The item to remove.</param>
        public new void Remove(T itemToRemove)
        {
            List<T> oldItems = new List<T>(new T[] { itemToRemove });
            bool cancel = RaiseCollectionChangingEvent(NotifyCollectionChangingAction.Remove, oldItems, null);
            if (cancel)
                return;
            // Calls the base RemoveItem directly, so the event is raised once and the item is
            // deleted from the repository once, only when it is in the collection.
            int index = IndexOf(itemToRemove);
            if (index < 0)
                return;
            base.RemoveItem(index);

            m_Repository.Delete(itemToRemove);
        }

        public void Atach(T itemToAtach)
        {
            m_Repository.Attach(itemToAtach);
        }

        /// <summary>
        /// Marks the item as modified in the repository.
        /// </summary>
        /// <param name="item">The item.</param>
        public void EntryStateModified(T item)
        {
            m_Repository.EntryStateModified(item);
        }

        /// <summary>
        /// Marks the item as deleted in the repository.
        /// </summary>
        /// <param name="item">The item.</param>
        public void EntryStateDeleted(T item)
        {
            m_Repository.EntryStateDeleted(item);
        }

        #endregion Own methods

        #region Private methods

        /// <summary>
        /// Returns false when no one subscribes; otherwise the last value any handler left in
        /// Cancel decides.
        /// </summary>
        private bool RaiseCollectionChangingEvent(NotifyCollectionChangingAction action, IList<T> oldItems, IList<T> newItems)
        {
            if (CollectionChanging == null)
                return false;

            NotifyCollectionChangingEventArgs<T> args = new NotifyCollectionChangingEventArgs<T>(action, oldItems, newItems);
            CollectionChanging(this, args);
            return args.Cancel;
        }

        #endregion Private methods
    }
}
