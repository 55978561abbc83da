/*
 * Sorts a BindingList on any number of properties in a single pass by chaining LINQ orderings, one
 * for each sort description. It then writes the result back into the list and raises a single
 * Reset. The first description is what the single-sort properties report. Removing the sort
 * forgets the descriptions, but the items keep their current order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace IZPackage
{
    /// <summary>
    /// A BindingList that sorts on several properties at once, so a BindingSource over it takes a
    /// sort such as "Name asc, Number desc". Equal keys keep their order.
    /// </summary>
    public class MultipleSortableBindingListView<T> : BindingList<T>, IBindingListView
    {
        private ListSortDescriptionCollection sortDescriptions;

        public bool SupportsAdvancedSorting => true;
        public bool SupportsFiltering => false;
        /// <summary>
        /// Kept but not applied: the list offers no filtering (SupportsFiltering).
        /// </summary>
        public string Filter { get; set; }
        public ListSortDescriptionCollection SortDescriptions => sortDescriptions;

        protected override bool SupportsSortingCore => true;
        protected override bool IsSortedCore => sortDescriptions != null;
        protected override PropertyDescriptor SortPropertyCore => sortDescriptions?[0].PropertyDescriptor;
        protected override ListSortDirection SortDirectionCore => sortDescriptions?[0].SortDirection ?? ListSortDirection.Ascending;

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            // Every item gets the same key here, so the order is unchanged; this only supplies an
            // IOrderedEnumerable for each description to extend with ThenBy. Because LINQ ordering
            // is stable, items with equal keys keep their relative order.
            IOrderedEnumerable<T> ordered = this.OrderBy(item => 0);
            foreach (ListSortDescription sort in sorts)
            {
                // Each loop pass has its own sort variable, so every key reads the property of its
                // own description. For "Name asc, Number desc" this chains ThenBy on Name and then
                // ThenByDescending on Number.
                Func<T, object> key = item => sort.PropertyDescriptor.GetValue(item);
                ordered = sort.SortDirection == ListSortDirection.Ascending
                    ? ordered.ThenBy(key, Comparer<object>.Default)
                    : ordered.ThenByDescending(key, Comparer<object>.Default);
            }
            // The ordering is evaluated lazily over this list. It has to be fully copied out
            // before any item is overwritten.
            List<T> sorted = ordered.ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                // Writing to Items replaces each slot without raising a change event per item. The
                // single Reset that follows tells bound views to reload.
                Items[i] = sorted[i];
            }
            sortDescriptions = sorts;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // A single-column sort is run as a collection with one description, so both paths
            // share the same ordering and bookkeeping.
            ApplySort(new ListSortDescriptionCollection(new[] { new ListSortDescription(prop, direction) }));
        }

        protected override void RemoveSortCore()
        {
            sortDescriptions = null;
        }

        public void RemoveFilter()
        {
            Filter = null;
        }
    }
}
