/*
 * Backs a range filter control whose six string properties (label, value, from, to and two IDs)
 * and three command properties are WPF dependency properties for the markup to bind to. Each
 * string property follows the same path. A write from code, a binding or a style lands in the
 * dependency property. Its static change callback then wraps the old and new value in
 * RoutedPropertyChangedEventArgs tagged with a matching routed event. A protected virtual method
 * passes those args to a plain CLR event. The constructor points the root element's DataContext at
 * the control, so bindings inside the markup resolve against these properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Interaction logic for FilterRangeWithDatePicker.xaml
    /// </summary>
    public partial class FilterRangeWithDatePicker : UserControl
    {
        #region dependency properties

        /// <summary>
        /// The default is the empty string rather than null, so consumers see "" until something is
        /// assigned. WPF calls OnRangeLabelChanged only when the stored value actually changes;
        /// assigning the value it already holds runs no callback.
        /// </summary>
        public static readonly DependencyProperty RangeLabelProperty =
            DependencyProperty.Register("RangeLabel", typeof (string),
                typeof (FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata("", OnRangeLabelChanged));

        /// <summary>
        /// The class uses this routed event only to tag the change arguments through
        /// args.RoutedEvent. The raiser below hands those args straight to CLR subscribers instead
        /// of calling RaiseEvent, so they are not routed through the element tree.
        /// </summary>
        public static readonly RoutedEvent RangeLabelChangedEvent =
            EventManager.RegisterRoutedEvent("RangeLabelChanged",
                RoutingStrategy.Bubble,
                typeof (RoutedPropertyChangedEventHandler<string>),
                typeof (FilterRangeWithDatePicker));

        /// <summary>
        /// Same shape as RangeLabel: an empty-string default, a change callback and a matching
        /// routed event below.
        /// </summary>
        public static readonly DependencyProperty RangeFilterValueProperty =
            DependencyProperty.Register("RangeFilterValue", typeof (string),
                typeof (FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata("", OnRangeFilterValueChanged));


        public static readonly RoutedEvent RangeFilterValueChangedEvent =
            EventManager.RegisterRoutedEvent("RangeFilterValueChanged",
                RoutingStrategy.Bubble,
                typeof (RoutedPropertyChangedEventHandler<string>),
                typeof (FilterRangeWithDatePicker));

        /// <summary>
        /// From and To are independent strings; nothing in this code checks that From precedes To
        /// or that either parses as a date.
        /// </summary>
        public static readonly DependencyProperty RangeFilterFromProperty =
            DependencyProperty.Register("RangeFilterFrom", typeof (string),
                typeof (FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata("", OnRangeFilterFromChanged));

        public static readonly RoutedEvent RangeFilterFromChangedEvent =
            EventManager.RegisterRoutedEvent("RangeFilterFromChanged",
                RoutingStrategy.Bubble,
                typeof (RoutedPropertyChangedEventHandler<string>),
                typeof (FilterRangeWithDatePicker));

        public static readonly DependencyProperty RangeFilterToProperty =
            DependencyProperty.Register("RangeFilterTo", typeof (string),
                typeof (FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata("", OnRangeFilterToChanged));

        public static readonly RoutedEvent RangeFilterToChangedEvent =
            EventManager.RegisterRoutedEvent("RangeFilterToChanged",
                RoutingStrategy.Bubble,
                typeof (RoutedPropertyChangedEventHandler<string>),
                typeof (FilterRangeWithDatePicker));

        public static readonly DependencyProperty RangeFilter1IDProperty =
            DependencyProperty.Register("RangeFilter1ID", typeof (string),
                typeof (FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata("", OnRangeFilter1IDChanged));

        public static readonly RoutedEvent RangeFilter1IDChangedEvent =
            EventManager.RegisterRoutedEvent("RangeFilter1IDChanged",
                RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<string>),
                typeof(FilterRangeWithDatePicker));

        public static readonly DependencyProperty RangeFilter2IDProperty =
            DependencyProperty.Register("RangeFilter2ID", typeof(string),
                typeof(FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata("", OnRangeFilter2IDChanged));

        public static readonly RoutedEvent RangeFilter2IDChangedEvent =
            EventManager.RegisterRoutedEvent("RangeFilter2IDChanged",
                RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<string>),
                typeof(FilterRangeWithDatePicker));

        /// <summary>
        /// The command properties default to null and have no change callback, so replacing a
        /// command raises no event here.
        /// </summary>
        public static readonly DependencyProperty FRFilterCmdProperty =
            DependencyProperty.Register("FRFilterCmd", typeof(ICommand),
                typeof(FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty FRDeleteCmdProperty =
            DependencyProperty.Register("FRDeleteCmd", typeof(ICommand),
                typeof(FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty FRDeleteRangeCmdProperty =
            DependencyProperty.Register("FRDeleteRangeCmd", typeof(ICommand),
                typeof(FilterRangeWithDatePicker),
                new FrameworkPropertyMetadata(null));
        
        #endregion

        /// <summary>
        /// The CLR wrapper only forwards to GetValue and SetValue. XAML and bindings set the
        /// dependency property directly and bypass it, so any reaction to a change belongs in the
        /// change callback, not in this setter.
        /// </summary>
        public string RangeLabel
        {
            get { return (string) GetValue(RangeLabelProperty); }
            set { SetValue(RangeLabelProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<string> RangeLabelChanged;

        /// <summary>
        /// WPF passes the instance whose value changed as obj. The callback casts the untyped old
        /// and new values to string, where null stays null, then calls the instance's virtual
        /// raiser, so an override there can add behaviour or suppress the event.
        /// </summary>
        private static void OnRangeLabelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FilterRangeWithDatePicker ctrl = (FilterRangeWithDatePicker) obj;
            // For example, changing RangeLabel from "" to "Price" yields args with OldValue "",
            // NewValue "Price" and RoutedEvent RangeLabelChangedEvent.
            RoutedPropertyChangedEventArgs<string> tmp = new RoutedPropertyChangedEventArgs<string>
                ((string)args.OldValue, (string)args.NewValue, RangeLabelChangedEvent);
            ctrl.OnRangeLabelChanged(tmp);
        }

        protected virtual void OnRangeLabelChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // The event is null when nobody has subscribed, and the check avoids a
            // NullReferenceException. Subscribers run synchronously, in the order they attached,
            // on the thread that set the property.
            if (RangeLabelChanged != null)
                RangeLabelChanged(this, args);
        }

        public string RangeFilterValue
        {
            get { return (string) GetValue(RangeFilterValueProperty); }
            set { SetValue(RangeFilterValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<string> RangeFilterValueChanged;
        
        /// <summary>
        /// Mirrors OnRangeLabelChanged. All six string properties share this callback-then-raiser
        /// shape and differ only in the property, the routed event and the CLR event involved.
        /// </summary>
        private static void OnRangeFilterValueChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FilterRangeWithDatePicker ctrl = (FilterRangeWithDatePicker) obj;
            RoutedPropertyChangedEventArgs<string> tmp = new RoutedPropertyChangedEventArgs<string>
                ((string) args.OldValue, (string) args.NewValue, RangeFilterValueChangedEvent);
            ctrl.OnRangeFilterValueChanged(tmp);
        }

        protected virtual void OnRangeFilterValueChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            if (RangeFilterValueChanged != null)
                RangeFilterValueChanged(this, args);
        }

        public string RangeFilterFrom
        {
            get { return (string)GetValue(RangeFilterFromProperty); }
            set { SetValue(RangeFilterFromProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<string> RangeFilterFromChanged;

        private static void OnRangeFilterFromChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FilterRangeWithDatePicker ctrl = (FilterRangeWithDatePicker)obj;
            RoutedPropertyChangedEventArgs<string> tmp = new RoutedPropertyChangedEventArgs<string>
                ((string)args.OldValue, (string)args.NewValue, RangeFilterFromChangedEvent);
            ctrl.OnRangeFilterFromChanged(tmp);
        }

        protected virtual void OnRangeFilterFromChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            if (RangeFilterFromChanged != null)
                RangeFilterFromChanged(this, args);
        }

        public string RangeFilterTo
        {
            get { return (string)GetValue(RangeFilterToProperty); }
            set { SetValue(RangeFilterToProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<string> RangeFilterToChanged;

        private static void OnRangeFilterToChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FilterRangeWithDatePicker ctrl = (FilterRangeWithDatePicker)obj;
            RoutedPropertyChangedEventArgs<string> tmp = new RoutedPropertyChangedEventArgs<string>
                ((string)args.OldValue, (string)args.NewValue, RangeFilterToChangedEvent);
            ctrl.OnRangeFilterToChanged(tmp);
        }

        protected virtual void OnRangeFilterToChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            if (RangeFilterToChanged != null)
                RangeFilterToChanged(this, args);
        }

        public string RangeFilter1ID
        {
            get { return (string)GetValue(RangeFilter1IDProperty); }
            set { SetValue(RangeFilter1IDProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<string> RangeFilter1IDChanged;

        private static void OnRangeFilter1IDChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FilterRangeWithDatePicker ctrl = (FilterRangeWithDatePicker)obj;
            RoutedPropertyChangedEventArgs<string> tmp = new RoutedPropertyChangedEventArgs<string>
                ((string)args.OldValue, (string)args.NewValue, RangeFilter1IDChangedEvent);
            ctrl.OnRangeFilter1IDChanged(tmp);
        }

        protected virtual void OnRangeFilter1IDChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            if (RangeFilter1IDChanged != null)
                RangeFilter1IDChanged(this, args);
        }

        public string RangeFilter2ID
        {
            get { return (string)GetValue(RangeFilter2IDProperty); }
            set { SetValue(RangeFilter2IDProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<string> RangeFilter2IDChanged;

        private static void OnRangeFilter2IDChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FilterRangeWithDatePicker ctrl = (FilterRangeWithDatePicker)obj;
            RoutedPropertyChangedEventArgs<string> tmp = new RoutedPropertyChangedEventArgs<string>
                ((string)args.OldValue, (string)args.NewValue, RangeFilter2IDChangedEvent);
            ctrl.OnRangeFilter2IDChanged(tmp);
        }

        protected virtual void OnRangeFilter2IDChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            if (RangeFilter2IDChanged != null)
                RangeFilter2IDChanged(this, args);
        }

        /// <summary>
        /// Exposed for the markup to bind to. Nothing in this code-behind executes it, so
        /// CanExecute and Execute are whatever the assigned command implements.
        /// </summary>
        public ICommand FRFilterCmd
        {
            get { return (ICommand) GetValue(FRFilterCmdProperty); }
            set { SetValue(FRFilterCmdProperty, value); }
        }

        public ICommand FRDeleteCmd
        {
            get { return (ICommand) GetValue(FRDeleteCmdProperty); }
            set { SetValue(FRDeleteCmdProperty, value); }
        }

        public ICommand FRDeleteRangeCmd
        {
            get { return (ICommand)GetValue(FRDeleteRangeCmdProperty); }
            set { SetValue(FRDeleteRangeCmdProperty, value); }
        }

        public FilterRangeWithDatePicker()
        {
            // InitializeComponent loads the markup and assigns named fields such as LayoutRoot, so
            // it must run before the next line, or LayoutRoot would still be null.
            this.InitializeComponent();
            // Only the root element gets this control as its DataContext. Bindings inside the
            // markup therefore see the control's properties, while the control's own DataContext
            // stays inherited from its parent, so outer bindings set on the control keep resolving
            // against the parent's data.
            this.LayoutRoot.DataContext = this;
        }
    }
}
