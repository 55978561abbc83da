/*
 * Extends ComboBox so typed text filters the items in its drop-down. A change of ItemsSource
 * attaches FilterPredicate to the new source's default collection view and detaches it from the
 * old one; the key handlers refresh that view when the text changes, keeping items whose text
 * contains the typed text, ignoring case. The key handlers and the predicate share state:
 * oldFilter holds the text before a key, currentFilter the text after the last key-up, and
 * showAllItems briefly turns filtering off while ClearFilter refreshes. Other code can set the
 * text and refilter by publishing RefreshFilteredComboBox with this control's filterId.
 */
using Unity;
using Prism.Events;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox
{
    public class FilteredComboBox : System.Windows.Controls.ComboBox
    {
        /// <summary>
        /// Compared with the filterId of each published RefreshFilteredComboBox payload; only equal
        /// ids act on this control.
        /// </summary>
        private string filterId;

        /// <summary>
        /// Text as it stood after OnPreviewKeyDown; OnKeyUp compares against it to skip keys that
        /// left the text unchanged.
        /// </summary>
        string oldFilter = string.Empty;
        /// <summary>
        /// Text after the last key-up; Escape restores it and ClearFilter empties it.
        /// </summary>
        string currentFilter = string.Empty;
        /// <summary>
        /// True only inside ClearFilter, so FilterPredicate accepts every non-null item during that
        /// one refresh.
        /// </summary>
        bool showAllItems;

        /// <summary>
        /// The container must be able to resolve an IEventAggregator.
        /// </summary>
        public FilteredComboBox(IUnityContainer container, string filterId)
        {
            this.filterId=filterId;

            IEventAggregator ea = container.Resolve<IEventAggregator>();
            RefreshFilteredComboBox RefreshFilteredComboBoxEvent = ea.GetEvent<RefreshFilteredComboBox>();

            RefreshFilteredComboBoxEvent.Subscribe
                (
                    (FilteredComboBoxData f) =>
                    {
                        // A match clears the filter, sets the text, then refilters by it, with no
                        // MinimumSearchLength check. Example: payload ("city", "par") on a control
                        // built with "city" leaves only items containing "par".
                        if (f.filterId == this.filterId)
                        {
                            ClearFilter();
                            this.Text = f.filter;
                            RefreshFilter();
                        }
                    }
                );
        }

        #region Dependency properties

        /// <summary>
        /// Identifies the MinimumSearchLength dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumSearchLengthProperty =
            DependencyProperty.Register("MinimumSearchLength", typeof (int), typeof (FilteredComboBox),
                                        new UIPropertyMetadata(3));

        /// <summary>
        /// Length of the search string that triggers filtering
        /// </summary>
        [Description("Length of the search string that triggers filtering."), Category("Filtered ComboBox"), DefaultValue(3)]
        public int MinimumSearchLength
        {
            [System.Diagnostics.DebuggerStepThrough]
            get {return (int) GetValue(MinimumSearchLengthProperty);}
            [System.Diagnostics.DebuggerStepThrough]
            set { SetValue(MinimumSearchLengthProperty, value); }
        }

        #endregion
        
        /// <summary>
        /// GetTemplateChild yields null until the template is applied or when the template has no
        /// part of that name.
        /// </summary>
        protected TextBox EditableTextBox
        {
            get { return GetTemplateChild("PART_EditableTextBox") as TextBox; }
        }

        /// <summary>
        /// The predicate goes on the source's default collection view, which other controls bound
        /// to the same collection share, so they are filtered too.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (newValue != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(newValue);
                view.Filter += FilterPredicate;
            }
            // Detaching stops the predicate from filtering a collection this control no longer
            // shows.
            if (oldValue != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(oldValue);
                view.Filter -= FilterPredicate;
            }
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// Tab and Return only close the drop-down; Back and Delete wipe selection, text and
        /// filter; Escape closes and restores the last typed text. Other keys reach the base
        /// handler, with Down also opening the drop-down.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Tab || e.Key == Key.Return)
            {
                IsDropDownOpen = false;
            }
            else if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                SelectedIndex = -1;
                Text = string.Empty;
                ClearFilter();
                IsDropDownOpen = false;
            }
            else if (e.Key == Key.Escape)
            {
                IsDropDownOpen = false;
                SelectedIndex = -1;
                // Puts back the text recorded at the last key-up, which arrow-key browsing does
                // not overwrite.
                Text = currentFilter;
            }
            else
            {
                if (e.Key == Key.Down)
                {
                    IsDropDownOpen = true;
                }
                base.OnPreviewKeyDown(e);
            }
            // Recorded after every key, handled or not, so OnKeyUp can tell whether this key
            // changed the text.
            oldFilter = Text;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Arrow keys return before refiltering and before currentFilter is updated, so Escape
            // still restores the typed text after browsing.
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                return;
            }
            else if (e.Key == Key.Tab || e.Key == Key.Return)
            {
                // Tab and Return end the search and show every item again.
                ClearFilter();
            }
            else
            {
                if (Text != oldFilter)
                {
                    // Filtering waits for MinimumSearchLength characters, but emptying the text
                    // refilters at once to show all. With the default 3: "a" and "ab" change
                    // nothing, "abc" filters, "" shows everything.
                    if (Text.Length == 0 || Text.Length >= MinimumSearchLength)
                    {
                        RefreshFilter();
                        IsDropDownOpen = true;
                        // Int32.MaxValue moves the caret to the end of the text, so the next
                        // character appends.
                        EditableTextBox.SelectionStart = Int32.MaxValue;
                    }
                }
                base.OnKeyUp(e);
                // Updated even when the length check skipped refiltering.
                currentFilter = Text;
            }
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            ClearFilter();
            // Resetting the index to the saved value makes the box show the selected item's text
            // again instead of leftover typed text; with oldIndex -1 the text stays empty.
            int oldIndex = SelectedIndex;
            SelectedIndex = -1;
            Text = string.Empty;
            SelectedIndex = oldIndex;
            base.OnPreviewLostKeyboardFocus(e);
        }

        #region Helper methods

        /// <summary>
        /// Refresh reruns FilterPredicate over every item of the default view; without ItemsSource
        /// there is nothing to refresh.
        /// </summary>
        private void RefreshFilter()
        {
            if (ItemsSource != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource);
                view.Refresh();
            }
        }

        private void ClearFilter()
        {
            currentFilter = string.Empty;
            // showAllItems must be true during the refresh and false afterwards, or later
            // refreshes would stop filtering by Text.
            showAllItems = true;
            RefreshFilter();
            showAllItems = false;
        }

        private bool FilterPredicate(object value)
        {
            // Null items are always hidden. While the filter is cleared or the text is empty, every
            // other item shows.
            if (value == null)
                return false;
            if (showAllItems || Text.Length == 0)
                return true;
            // Case-insensitive substring match on ToString: "Paris" stays for "ar" or "PA" and is
            // hidden for "pr".
            return value.ToString().ToLower().Contains(Text.ToLower());
        }

        #endregion
    }
}
