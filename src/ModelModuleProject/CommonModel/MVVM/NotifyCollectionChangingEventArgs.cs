/*
 * Carries the details of a collection change that has not yet been applied: the kind of change,
 * the old and new items, and their starting positions. It also has a Cancel flag that handlers can
 * set. The action and item lists can be set only through the constructors. Cancel and both indices
 * stay writable after construction. The shorter constructor is for cases where the positions are
 * not known.
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.CommonModel.MVVM
{
    public class NotifyCollectionChangingEventArgs<T> : EventArgs
    {
        private NotifyCollectionChangingAction _action;
        private bool _cancel;
        private IList<T> _newItems;
        private int _newStartingIndex;
        private IList<T> _oldItems;
        private int _oldStartingIndex;

        public NotifyCollectionChangingEventArgs(
            NotifyCollectionChangingAction action,
            IList<T> oldItems,
            IList<T> newItems,
            int oldStartingIndex,
            int newStartingIndex)
        {
            Action = action;
            OldItems = oldItems;
            NewItems = newItems;
            OldStartingIndex = oldStartingIndex;
            NewStartingIndex = newStartingIndex;
            // Starts false, so the change is not cancelled unless a handler sets the flag.
            Cancel = false;
        }

        public NotifyCollectionChangingEventArgs(
            NotifyCollectionChangingAction action,
            IList<T> oldItems,
            IList<T> newItems)
        {
            Action = action;
            OldItems = oldItems;
            NewItems = newItems;
            // -1 marks that no position is given, since it can never be a valid list index.
            OldStartingIndex = -1;
            NewStartingIndex = -1;
            Cancel = false;
        }

        public NotifyCollectionChangingAction Action
        {
            get => _action;
            private set => _action = value;
        }

        /// <summary>
        /// The one flag a handler sets to report back to the code that raised the event.
        /// </summary>
        public bool Cancel
        {
            get => _cancel;
            set => _cancel = value;
        }

        public IList<T> NewItems
        {
            get => _newItems;
            private set => _newItems = value;
        }

        public int NewStartingIndex
        {
            get => _newStartingIndex;
            set => _newStartingIndex = value;
        }

        public IList<T> OldItems
        {
            get => _oldItems;
            private set => _oldItems = value;
        }

        public int OldStartingIndex
        {
            get => _oldStartingIndex;
            set => _oldStartingIndex = value;
        }
    }
}
