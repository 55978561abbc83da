/*
 * A WPF user control that holds six text values (a label, a value, a from/to pair and two ids) and
 * three commands as dependency properties, all meant for binding. Each text property follows one
 * chain: a value change runs a static callback, which builds RoutedPropertyChangedEventArgs
 * carrying the old and new text and then calls a protected virtual method that invokes the
 * matching CLR event. The three command properties only store an ICommand and raise nothing when
 * they change. The constructor loads the XAML and then makes the control the data source of its
 * own layout root, so the markup can bind to these properties by name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Interaction logic for FilterRange.xaml
    /// </summary>
    public partial class FilterRange : UserControl
    {
        #region RangeLabel
        /// <summary>
        /// Registered with an empty-string default, so reading RangeLabel before anything sets it
        /// returns "" rather than null. WPF runs OnRangeLabelChanged only when the effective value
        /// actually changes, so setting the same text twice raises the event once.
        /// </summary>
        public static readonly DependencyProperty RangeLabelProperty =
            DependencyProperty.Register(@"RangeLabel", typeof(string), typeof(FilterRange),
            new FrameworkPropertyMetadata(@"", new PropertyChangedCallback(OnRangeLabelChanged)));

        /// <summary>
        /// Bindings and XAML call GetValue and SetValue directly and bypass this wrapper, so any
        /// logic added to these accessors would be skipped for bound updates. Put change logic in
        /// OnRangeLabelChanged instead.
        /// </summary>
        public string RangeLabel
        {
            get { return (string)GetValue(RangeLabelProperty); }
            set { SetValue(RangeLabelProperty, value); }
        }

        /// <summary>
        /// Bubble strategy is declared, but this identifier is only stored in the RoutedEvent field
        /// of the args built below. The event is raised by invoking the delegate field, not by
        /// RaiseEvent.
        /// </summary>
        public static readonly RoutedEvent RangeLabelChangedEvent = EventManager.RegisterRoutedEvent(
            @"RangeLabelChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(FilterRange));

        /// <summary>
        /// An ordinary field-backed event, so only handlers added to this instance's
        /// RangeLabelChanged run.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string>
                        RangeLabelChanged;

        /// <summary>
        /// The cast to FilterRange matches the owner type given at registration, which is the only
        /// metadata that attaches this callback. Example: changing RangeLabel from "" to "Speed"
        /// builds args with OldValue "" and NewValue "Speed". A null set through SetValue passes
        /// through the string casts as null.
        /// </summary>
        private static void OnRangeLabelChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            FilterRange _obj = (FilterRange)obj;
            var _args = new RoutedPropertyChangedEventArgs<string>(
                (string)args.OldValue, (string)args.NewValue, RangeLabelChangedEvent);
            _obj.OnRangeLabelChanged(_args);
        }


        ///<summary>
        /// Handles RangeLabel property changes and raises the RangeLabelChanged event.
        ///</summary>
        ///<param name="args">The event arguments.</param>
        protected virtual void OnRangeLabelChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // With no subscribers nothing happens. The change is already stored by the time this
            // runs, so a handler reading RangeLabel sees the new text.
            if (RangeLabelChanged != null)
                RangeLabelChanged(this, args);
        }
        #endregion

        #region RangeFilterValue
        /// <summary>
        /// Same registration, default and callback chain as RangeLabel, applied to the filter value
        /// text.
        /// </summary>
        public static readonly DependencyProperty RangeFilterValueProperty =
            DependencyProperty.Register(@"RangeFilterValue", typeof(string), typeof(FilterRange),
            new FrameworkPropertyMetadata(@"", new PropertyChangedCallback(OnRangeFilterValueChanged)));

        /// <summary>
        /// Stored and returned as text, with no parsing or format check.
        /// </summary>
        public string RangeFilterValue
        {
            get { return (string)GetValue(RangeFilterValueProperty); }
            set { SetValue(RangeFilterValueProperty, value); }
        }

        /// <summary>
        /// Like the other routed events here, it is used only to tag the args and is not raised
        /// through the element tree.
        /// </summary>
        public static readonly RoutedEvent RangeFilterValueChangedEvent = EventManager.RegisterRoutedEvent(
            @"RangeFilterValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(FilterRange));

        public event RoutedPropertyChangedEventHandler<string>
                        RangeFilterValueChanged;

        /// <summary>
        /// Builds args holding the previous and new RangeFilterValue text and hands them to the
        /// overridable instance method.
        /// </summary>
        private static void OnRangeFilterValueChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            FilterRange _obj = (FilterRange)obj;
            var _args = new RoutedPropertyChangedEventArgs<string>(
                (string)args.OldValue, (string)args.NewValue, RangeFilterValueChangedEvent);
            _obj.OnRangeFilterValueChanged(_args);
        }


        ///<summary>
        /// Handles RangeFilterValue property changes and raises the RangeFilterValueChanged event.
        ///</summary>
        ///<param name="args">The event arguments.</param>
        protected virtual void OnRangeFilterValueChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // A subclass overriding this method must call the base method, or
            // RangeFilterValueChanged subscribers stop hearing about changes.
            if (RangeFilterValueChanged != null)
                RangeFilterValueChanged(this, args);
        }
        #endregion

        #region RangeFilterFrom
        /// <summary>
        /// Lower end of the range, kept as a string with an empty default. Nothing here compares it
        /// with RangeFilterTo or checks that it is a number.
        /// </summary>
        public static readonly DependencyProperty RangeFilterFromProperty =
            DependencyProperty.Register(@"RangeFilterFrom", typeof(string), typeof(FilterRange),
            new FrameworkPropertyMetadata(@"", new PropertyChangedCallback(OnRangeFilterFromChanged)));

        public string RangeFilterFrom
        {
            get { return (string)GetValue(RangeFilterFromProperty); }
            set { SetValue(RangeFilterFromProperty, value); }
        }

        public static readonly RoutedEvent RangeFilterFromChangedEvent = EventManager.RegisterRoutedEvent(
            @"RangeFilterFromChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(FilterRange));

        public event RoutedPropertyChangedEventHandler<string>
                        RangeFilterFromChanged;

        /// <summary>
        /// Runs on every effective change of RangeFilterFrom, including a reset to the "" default
        /// through ClearValue.
        /// </summary>
        private static void OnRangeFilterFromChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            FilterRange _obj = (FilterRange)obj;
            var _args = new RoutedPropertyChangedEventArgs<string>(
                (string)args.OldValue, (string)args.NewValue, RangeFilterFromChangedEvent);
            _obj.OnRangeFilterFromChanged(_args);
        }


        ///<summary>
        /// Handles RangeFilterFrom property changes and raises the RangeFilterFromChanged event.
        ///</summary>
        ///<param name="args">The event arguments.</param>
        protected virtual void OnRangeFilterFromChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // Handlers receive the sender and both texts. Example: editing the lower bound from
            // "10" to "15" gives OldValue "10" and NewValue "15".
            if (RangeFilterFromChanged != null)
                RangeFilterFromChanged(this, args);
        }
        #endregion

        #region RangeFilterTo
        /// <summary>
        /// Upper end of the range, with the same empty default and string type as RangeFilterFrom,
        /// so "From" and "To" can be set in any order and hold any text.
        /// </summary>
        public static readonly DependencyProperty RangeFilterToProperty =
            DependencyProperty.Register(@"RangeFilterTo", typeof(string), typeof(FilterRange),
            new FrameworkPropertyMetadata(@"", new PropertyChangedCallback(OnRangeFilterToChanged)));

        public string RangeFilterTo
        {
            get { return (string)GetValue(RangeFilterToProperty); }
            set { SetValue(RangeFilterToProperty, value); }
        }

        public static readonly RoutedEvent RangeFilterToChangedEvent = EventManager.RegisterRoutedEvent(
            @"RangeFilterToChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(FilterRange));

        public event RoutedPropertyChangedEventHandler<string>
                        RangeFilterToChanged;

        /// <summary>
        /// The same cast-and-forward step as the other callbacks, tagged with
        /// RangeFilterToChangedEvent.
        /// </summary>
        private static void OnRangeFilterToChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            FilterRange _obj = (FilterRange)obj;
            var _args = new RoutedPropertyChangedEventArgs<string>(
                (string)args.OldValue, (string)args.NewValue, RangeFilterToChangedEvent);
            _obj.OnRangeFilterToChanged(_args);
        }


        ///<summary>
        /// Handles RangeFilterTo property changes and raises the RangeFilterToChanged event.
        ///</summary>
        ///<param name="args">The event arguments.</param>
        protected virtual void OnRangeFilterToChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // Raised with this control as sender, so one handler can serve several FilterRange
            // instances and tell them apart.
            if (RangeFilterToChanged != null)
                RangeFilterToChanged(this, args);
        }
        #endregion

        #region RangeFilter1ID
        /// <summary>
        /// First of the two id strings, stored as text with an empty default. The control itself
        /// never reads it.
        /// </summary>
        public static readonly DependencyProperty RangeFilter1IDProperty =
            DependencyProperty.Register(@"RangeFilter1ID", typeof(string), typeof(FilterRange),
            new FrameworkPropertyMetadata(@"", new PropertyChangedCallback(OnRangeFilter1IDChanged)));

        public string RangeFilter1ID
        {
            get { return (string)GetValue(RangeFilter1IDProperty); }
            set { SetValue(RangeFilter1IDProperty, value); }
        }

        public static readonly RoutedEvent RangeFilter1IDChangedEvent = EventManager.RegisterRoutedEvent(
            @"RangeFilter1IDChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(FilterRange));

        public event RoutedPropertyChangedEventHandler<string>
                        RangeFilter1IDChanged;

        /// <summary>
        /// Forwards old and new RangeFilter1ID values to the virtual handler.
        /// </summary>
        private static void OnRangeFilter1IDChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            FilterRange _obj = (FilterRange)obj;
            var _args = new RoutedPropertyChangedEventArgs<string>(
                (string)args.OldValue, (string)args.NewValue, RangeFilter1IDChangedEvent);
            _obj.OnRangeFilter1IDChanged(_args);
        }


        ///<summary>
        /// Handles RangeFilter1ID property changes and raises the RangeFilter1IDChanged event.
        ///</summary>
        ///<param name="args">The event arguments.</param>
        protected virtual void OnRangeFilter1IDChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            if (RangeFilter1IDChanged != null)
                RangeFilter1IDChanged(this, args);
        }
        #endregion

        #region RangeFilter2ID
        /// <summary>
        /// Second id string, handled exactly like RangeFilter1ID.
        /// </summary>
        public static readonly DependencyProperty RangeFilter2IDProperty =
            DependencyProperty.Register(@"RangeFilter2ID", typeof(string), typeof(FilterRange),
            new FrameworkPropertyMetadata(@"", new PropertyChangedCallback(OnRangeFilter2IDChanged)));

        public string RangeFilter2ID
        {
            get { return (string)GetValue(RangeFilter2IDProperty); }
            set { SetValue(RangeFilter2IDProperty, value); }
        }

        public static readonly RoutedEvent RangeFilter2IDChangedEvent = EventManager.RegisterRoutedEvent(
            @"RangeFilter2IDChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(FilterRange));

        public event RoutedPropertyChangedEventHandler<string>
                        RangeFilter2IDChanged;

        /// <summary>
        /// Forwards old and new RangeFilter2ID values to the virtual handler.
        /// </summary>
        private static void OnRangeFilter2IDChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            FilterRange _obj = (FilterRange)obj;
            var _args = new RoutedPropertyChangedEventArgs<string>(
                (string)args.OldValue, (string)args.NewValue, RangeFilter2IDChangedEvent);
            _obj.OnRangeFilter2IDChanged(_args);
        }


        ///<summary>
        /// Handles RangeFilter2ID property changes and raises the RangeFilter2IDChanged event.
        ///</summary>
        ///<param name="args">The event arguments.</param>
        protected virtual void OnRangeFilter2IDChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // Invokes RangeFilter2IDChanged only when at least one handler is attached.
            if (RangeFilter2IDChanged != null)
                RangeFilter2IDChanged(this, args);
        }
        #endregion

        #region FRFilterCmd
        /// <summary>
        /// Command slot with a null default and no change callback, so swapping the command raises
        /// no event. Controls in the XAML can reach it through the layout root's data context.
        /// </summary>
        public static readonly DependencyProperty FRFilterCmdProperty =
            DependencyProperty.Register(@"FRFilterCmd", typeof(ICommand), typeof(FilterRange),
            new FrameworkPropertyMetadata(null));

        public ICommand FRFilterCmd
        {
            get { return (ICommand)GetValue(FRFilterCmdProperty); }
            set { SetValue(FRFilterCmdProperty, value); }
        }
        #endregion

        #region FRDeleteCmd
        /// <summary>
        /// Second command slot, registered the same way as FRFilterCmd with a null default.
        /// </summary>
        public static readonly DependencyProperty FRDeleteCmdProperty =
            DependencyProperty.Register(@"FRDeleteCmd", typeof(ICommand), typeof(FilterRange),
            new FrameworkPropertyMetadata(null));

        public ICommand FRDeleteCmd
        {
            get { return (ICommand)GetValue(FRDeleteCmdProperty); }
            set { SetValue(FRDeleteCmdProperty, value); }
        }
        #endregion

        #region FRDeleteRangeCmd
        /// <summary>
        /// Third command slot, registered the same way as the other two.
        /// </summary>
        public static readonly DependencyProperty FRDeleteRangeCmdProperty =
            DependencyProperty.Register(@"FRDeleteRangeCmd", typeof(ICommand), typeof(FilterRange),
            new FrameworkPropertyMetadata(null));

        public ICommand FRDeleteRangeCmd
        {
            get { return (ICommand)GetValue(FRDeleteRangeCmdProperty); }
            set { SetValue(FRDeleteRangeCmdProperty, value); }
        }
        #endregion

        public FilterRange()
        {
            // Must run first: it loads the XAML and assigns the LayoutRoot field, which is null
            // until then.
            InitializeComponent();
            // Only the inner root gets this control as its DataContext. The control's own
            // DataContext is still inherited from its parent, so a consumer's bindings on
            // properties such as RangeFilterFrom resolve against the outer data, while the inner
            // markup binds to this control.
            LayoutRoot.DataContext = this;
        }

    }
}
