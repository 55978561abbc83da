/*
 * Implements a filter checkbox control whose label, filter string, id, and filter and delete
 * commands are dependency properties, so they can be set from XAML or bound. Each string property
 * registers a static change callback. The callback wraps the old and new values in
 * RoutedPropertyChangedEventArgs tagged with the matching routed event identifier, then passes
 * them to a protected virtual method that invokes the CLR event. The constructor loads the XAML
 * and points the inner root's DataContext at the control, so the control's own markup binds to
 * these properties.
 */
#region Libraries

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    ///     Представляет флажок.
    /// </summary>
    public partial class FilterCheckbox
    {
        #region Data members

        /// <summary>
        ///     Текст флажка.
        /// </summary>
        public static readonly DependencyProperty FCBLabelProperty =
            DependencyProperty.Register("FCBLabel", typeof (string), typeof (FilterCheckbox),
                                        new FrameworkPropertyMetadata("", OnFCBLabelChanged));

        /// <summary>
        ///     Срабатывает когда, Текст флажка изменен.
        /// </summary>
        public static readonly RoutedEvent FCBLabelChangedEvent =
            EventManager.RegisterRoutedEvent("FCBLabelChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<string>),
                                             typeof (FilterCombo));

        /// <summary>
        ///     Строка фильтра.
        /// </summary>
        public static readonly DependencyProperty FCBFilterProperty =
            DependencyProperty.Register("FCBFilter", typeof (string), typeof (FilterCheckbox),
                                        new FrameworkPropertyMetadata("", OnFCBFilterChanged));

        /// <summary>
        ///     Срабатывает когда, Строка фильтра изменяется.
        /// </summary>
        public static readonly RoutedEvent FCBFilterChangedEvent =
            EventManager.RegisterRoutedEvent("FCBFilterChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<string>),
                                             typeof (FilterCheckbox));

        /// <summary>
        ///     Id элемента.
        /// </summary>
        public static readonly DependencyProperty FCBFilterIdProperty =
            DependencyProperty.Register("FCBFilterId", typeof (string), typeof (FilterCheckbox),
                                        new FrameworkPropertyMetadata("", OnFCBFilterIdChanged));

        /// <summary>
        ///     Срабатывает когда, Id элемента изменен.
        /// </summary>
        public static readonly RoutedEvent FCBFilterIdChangedEvent =
            EventManager.RegisterRoutedEvent("FCBFilterIdChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<string>),
                                             typeof (FilterCheckbox));

        /// <summary>
        ///     Команда фильтрации.
        /// </summary>
        public static readonly DependencyProperty FCBFilterCmdProperty =
            DependencyProperty.Register("FCBFilterCmd", typeof (ICommand), typeof (FilterCheckbox),
                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     Команда удаления.
        /// </summary>
        public static readonly DependencyProperty FCBDeleteCmdProperty =
            DependencyProperty.Register("FCBDeleteCmd", typeof (ICommand), typeof (FilterCheckbox),
                                        new FrameworkPropertyMetadata(null));

        #endregion //Data members

        #region Events

        /// <summary>
        ///     Происходит при изменении текста флажка.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> FCBLabelChanged;

        /// <summary>
        ///     Происходит при изменении строки фильтра.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> FCBFilterChanged;

        /// <summary>
        ///     Происходит при изменении Id элемента.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> FCBFilterIdChanged;

        #endregion //Events

        #region CLR properties

        /// <summary>
        ///     Получает или задает текст флажка.
        /// </summary>
        public string FCBLabel
        {
            // The registered default is "", so an unset label reads as empty, while a null that is
            // explicitly assigned reads back as null.
            get { return (string) GetValue(FCBLabelProperty); }
            set { SetValue(FCBLabelProperty, value); }
        }

        /// <summary>
        /// WPF calls this static callback only when the effective value changes, so assigning the
        /// same string twice raises no event.
        /// </summary>
        private static void OnFCBLabelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The property is registered with FilterCheckbox as owner, so obj is always this
            // control or a subclass of it.
            var filterCheckbox = (FilterCheckbox) obj;
            // On the first change from the default, for example to "Color", OldValue is "" and
            // NewValue is "Color".
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<string>((string) args.OldValue, (string) args.NewValue,
                                                             FCBLabelChangedEvent);
            // This forwards to the protected virtual overload, so a derived control can override
            // that overload to react to or suppress the notification.
            filterCheckbox.OnFCBLabelChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCheckbox.FCBLabelChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии флажка, когда возникает событие
        ///     FilterCheckbox.FCBLabelChanged.
        /// </param>
        protected virtual void OnFCBLabelChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // With no subscribers nothing happens. The delegate is invoked directly on this
            // control rather than through RaiseEvent, so ancestors do not receive it by bubbling;
            // the RoutedEvent in args only identifies which property changed.
            if (FCBLabelChanged != null)
                FCBLabelChanged(this, args);
        }

        /// <summary>
        ///     Получает или задает строку фильтра.
        /// </summary>
        public string FCBFilter
        {
            // Holds the filter string; like the label, it defaults to "".
            get { return (string) GetValue(FCBFilterProperty); }
            set { SetValue(FCBFilterProperty, value); }
        }

        /// <summary>
        /// Same flow as the label callback, but the args are tagged with FCBFilterChangedEvent.
        /// </summary>
        private static void OnFCBFilterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var filterCheckbox = (FilterCheckbox) obj;
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<string>((string) args.OldValue, (string) args.NewValue,
                                                             FCBFilterChangedEvent);
            filterCheckbox.OnFCBFilterChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCheckbox.FCBFilterChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии флажка, когда возникает событие
        ///     FilterCheckbox.FCBFilterChanged.
        /// </param>
        protected virtual void OnFCBFilterChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // Subscribers get old and new filter strings, so they can tell a cleared filter ("" or
            // null) from a replaced one.
            if (FCBFilterChanged != null)
                FCBFilterChanged(this, args);
        }

        /// <summary>
        ///     Id.
        /// </summary>
        public string FCBFilterId
        {
            // Defaults to "". Nothing in this control checks the id for uniqueness or format.
            get { return (string) GetValue(FCBFilterIdProperty); }
            set { SetValue(FCBFilterIdProperty, value); }
        }

        /// <summary>
        /// Same callback shape as the others, tagged with FCBFilterIdChangedEvent.
        /// </summary>
        private static void OnFCBFilterIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var filterCheckbox = (FilterCheckbox) obj;
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<string>((string) args.OldValue, (string) args.NewValue,
                                                             FCBFilterIdChangedEvent);
            filterCheckbox.OnFCBFilterIdChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCheckbox.FCBFilterIdChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии флажка, когда возникает событие
        ///     FilterCheckbox.FCBFilterIdChanged.
        /// </param>
        protected virtual void OnFCBFilterIdChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // Invoked synchronously on the thread that set the property, before SetValue returns.
            if (FCBFilterIdChanged != null)
                FCBFilterIdChanged(this, args);
        }

        /// <summary>
        ///     Получает или задает команду фильтрации.
        /// </summary>
        public ICommand FCBFilterCmd
        {
            // The filter and delete commands have no change callback or event; they default to
            // null until a binding or caller supplies one.
            get { return (ICommand) GetValue(FCBFilterCmdProperty); }
            set { SetValue(FCBFilterCmdProperty, value); }
        }

        /// <summary>
        ///     Получает или задает команду удаления.
        /// </summary>
        public ICommand FCBDeleteCmd
        {
            // Stored the same way as FCBFilterCmd; replacing it raises no notification from this
            // class.
            get { return (ICommand) GetValue(FCBDeleteCmdProperty); }
            set { SetValue(FCBDeleteCmdProperty, value); }
        }

        #endregion //CLR properties

        #region Initialization

        /// <summary>
        ///     Инициализирует новый экземпляр класса FilterCheckbox.
        /// </summary>
        public FilterCheckbox()
        {
            // This must run before the next line, because LayuotRoot is created by the XAML load
            // and is null until then.
            InitializeComponent();

            // Setting the DataContext on the inner root rather than on the control itself lets
            // inner bindings resolve against this control's properties. The DataContext the
            // control inherits from its parent stays intact, so outside bindings on FCBFilter or
            // FCBFilterCmd still resolve against the parent's data.
            LayuotRoot.DataContext = this;
        }

        #endregion
    }
}
