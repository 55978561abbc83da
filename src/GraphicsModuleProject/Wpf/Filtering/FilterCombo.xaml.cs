#region Libraries

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    ///     Представляет выпадающий список для фильтра выбора.
    /// </summary>
    public partial class FilterCombo
    {
        #region Data members

        /// <summary>
        ///     Текст теги.
        /// </summary>
        public static readonly DependencyProperty CFLabelProperty =
            DependencyProperty.Register("CFLabel", typeof (string), typeof (FilterCombo), new FrameworkPropertyMetadata("", OnCFLabelChanged));

        /// <summary>
        ///     Срабатывает когда, текст тегов меняется.
        /// </summary>
        public static readonly RoutedEvent CFLabelChangedEvent =
            EventManager.RegisterRoutedEvent("CFLabelChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<string>), typeof (FilterCombo));

        /// <summary>
        ///     Источнних каждого теги.
        /// </summary>
        public static readonly DependencyProperty CFFilterSourceProperty =
            DependencyProperty.Register("CFFilterSource", typeof (object), typeof (FilterCombo), new FrameworkPropertyMetadata(null, OnCFFilterSourceChanged));

        /// <summary>
        ///     Срабатывает когда, источник списка меняется.
        /// </summary>
        public static readonly RoutedEvent CFFilterSourceChangedEvent =
            EventManager.RegisterRoutedEvent("CFFilterSourceChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<object>), typeof (FilterCombo));

        /// <summary>
        ///     Строка значений каждого тега.
        /// </summary>
        public static readonly DependencyProperty CFFilterValueProperty =
            DependencyProperty.Register("CFFilterValue", typeof (object), typeof (FilterCombo), new FrameworkPropertyMetadata(null, OnCFFilterValueChanged));

        /// <summary>
        ///     Срабатывает когда, строка значения всех тегов меняется.
        /// </summary>
        public static readonly RoutedEvent CFFilterValueChangedEvent =
            EventManager.RegisterRoutedEvent("CFFilterValueChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<string>), typeof (FilterCombo));

        /// <summary>
        ///     ID.
        /// </summary>
        public static readonly DependencyProperty CFFilterIdProperty =
            DependencyProperty.Register("CFFilterId", typeof (string), typeof (FilterCombo), new FrameworkPropertyMetadata("", OnCFFilterIdChanged));

        /// <summary>
        ///     Срабатывает когда, ID тега меняется.
        /// </summary>
        public static readonly RoutedEvent CFFilterIdChangedEvent =
            EventManager.RegisterRoutedEvent("CFFilterIdChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<string>), typeof (FilterCombo));

        /// <summary>
        ///     Стиль фильтра.
        /// </summary>
        public static readonly DependencyProperty FilterComboStyleProperty =
            DependencyProperty.Register("FilterComboStyle", typeof (object), typeof (FilterCombo), new FrameworkPropertyMetadata(null, OnFilterComboStyleChanged));

        /// <summary>
        ///     Срабатывает когда, стиль сомбо меняется.
        /// </summary>
        public static readonly RoutedEvent FilterComboStyleChangedEvent =
            EventManager.RegisterRoutedEvent("FilterComboStyleChanged", RoutingStrategy.Bubble,
                                             typeof (RoutedPropertyChangedEventHandler<object>), typeof (FilterCombo));

        /// <summary>
        ///     Команда фильтрации.
        /// </summary>
        public static readonly DependencyProperty CFFilterCmdProperty =
            DependencyProperty.Register("CFFilterCmd", typeof (ICommand), typeof (FilterCombo), new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     Команда удаления.
        /// </summary>
        public static readonly DependencyProperty CFDeleteCmdProperty =
            DependencyProperty.Register("CFDeleteCmd", typeof (ICommand), typeof (FilterCombo), new FrameworkPropertyMetadata(null));

        #endregion //Data members

        #region Events

        /// <summary>
        ///     Происходит при изменении текста тега.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> CFLabelChanged;

        /// <summary>
        ///     Происходит при изменении источника фильтра.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> CFFilterSourceChanged;

        /// <summary>
        ///     Происходит при изменении значения фильтра.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> CFFilterValueChanged;

        /// <summary>
        ///     Происходит при изменении ID.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> CFFilterIdChanged;

        /// <summary>
        ///     Происходит при изменении стиля фильтра.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> FilterComboStyleChanged;

        #endregion //Events

        #region CLR properties

        /// <summary>
        ///     Получает или задает строку сообщения.
        /// </summary>
        public string CFLabel
        {
            get { return (string) GetValue(CFLabelProperty); }
            set { SetValue(CFLabelProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value really changes, so assigning the same string again is
        /// silent. The default is "", so the first assignment of null reports a change from "" to
        /// null.
        /// </summary>
        private static void OnCFLabelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var filterCombo = (FilterCombo) obj;
            // The args name CFLabelChangedEvent, but they reach subscribers only through the CLR
            // event in the virtual method below.
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<string>((string) args.OldValue, (string) args.NewValue,
                                                             CFLabelChangedEvent);
            filterCombo.OnCFLabelChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCombo.CFLabelChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии фильтра, когда возникает событие
        ///     FilterCombo.CFLabelChanged.
        /// </param>
        protected virtual void OnCFLabelChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // Does nothing when nothing is subscribed. A subclass that overrides this method
            // without calling the base method suppresses the event.
            if (CFLabelChanged != null)
                CFLabelChanged(this, args);
        }

        /// <summary>
        ///     Получает или задает источнних фильтра выбора.
        /// </summary>
        public object CFFilterSource
        {
            get { return GetValue(CFFilterSourceProperty); }
            set { SetValue(CFFilterSourceProperty, value); }
        }

        /// <summary>
        /// The source is typed as object and is not checked, so any value, including null (the
        /// default), goes to the event unchanged. The callback runs only when the new value differs
        /// from the stored one. Changing the contents of the same collection object raises nothing,
        /// because the stored value is still that same object.
        /// </summary>
        private static void OnCFFilterSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The cast holds because the property's owner type is FilterCombo, so only this type
            // or a subclass reaches the callback.
            var filterCombo = (FilterCombo) obj;
            // The old and new values are passed through without a cast, so handlers get exactly
            // what was assigned and must check its type themselves.
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, CFFilterSourceChangedEvent);
            filterCombo.OnCFFilterSourceChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCombo.CFFilterSourceChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии фильтра, когда возникает событие
        ///     FilterCombo.CFFilterSourceChanged.
        /// </param>
        protected virtual void OnCFFilterSourceChanged(RoutedPropertyChangedEventArgs<object> args)
        {
            // Does nothing when nothing is subscribed. Overrides must call the base method to keep
            // the event.
            if (CFFilterSourceChanged != null)
                CFFilterSourceChanged(this, args);
        }

        /// <summary>
        ///     Получает или задает значение фильтра выбора.
        /// </summary>
        public object CFFilterValue
        {
            get { return GetValue(CFFilterValueProperty); }
            set { SetValue(CFFilterValueProperty, value); }
        }

        private static void OnCFFilterValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var filterCombo = (FilterCombo) obj;
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<string>(args.OldValue == null ? null : args.OldValue.ToString(),
                                                             args.NewValue == null ? null : args.NewValue.ToString(),
                                                             CFFilterValueChangedEvent);
            filterCombo.OnCFFilterValueChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCombo.CFFilterValueChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии фильтра, когда возникает событие
        ///     FilterCombo.CFFilterValueChanged.
        /// </param>
        protected virtual void OnCFFilterValueChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            if (CFFilterValueChanged != null)
                CFFilterValueChanged(this, args);
        }

        /// <summary>
        ///     Получает или задает ID фильтра выбора.
        /// </summary>
        public string CFFilterId
        {
            get { return (string) GetValue(CFFilterIdProperty); }
            set { SetValue(CFFilterIdProperty, value); }
        }

        /// <summary>
        /// Same rules as the label callback: it fires only on an actual change, starting from a
        /// default of "".
        /// </summary>
        private static void OnCFFilterIdChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var filterCombo = (FilterCombo) obj;
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<string>((string) args.OldValue, (string) args.NewValue,
                                                             CFFilterIdChangedEvent);
            filterCombo.OnCFFilterIdChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCombo.CFFilterIdChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии фильтра, когда возникает событие
        ///     FilterCombo.CFFilterIdChanged.
        /// </param>
        protected virtual void OnCFFilterIdChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            // Does nothing when no handler is attached.
            if (CFFilterIdChanged != null)
                CFFilterIdChanged(this, args);
        }

        /// <summary>
        ///     Получает или задает стиль фильтра выбора.
        /// </summary>
        public object FilterComboStyle
        {
            // Typed as object rather than Style, so any value is stored and reported as is.
            // Whatever consumes it has to handle a value that is not a Style, as well as null, the
            // default.
            get { return GetValue(FilterComboStyleProperty); }
            set { SetValue(FilterComboStyleProperty, value); }
        }

        /// <summary>
        /// Fires only when the new value differs from the stored one. Handlers receive the old and
        /// new values uncast.
        /// </summary>
        private static void OnFilterComboStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var filterCombo = (FilterCombo) obj;
            var routedPropertyChangedEventArgs
                = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, FilterComboStyleChangedEvent);
            filterCombo.OnFilterComboStyleChanged(routedPropertyChangedEventArgs);
        }

        /// <summary>
        ///     Вызывает событие FilterCombo.FilterComboStyleChanged.
        /// </summary>
        /// <param name="args">
        ///     Содержит сведения о состоянии фильтра, когда возникает событие
        ///     FilterCombo.FilterComboStyleChanged.
        /// </param>
        protected virtual void OnFilterComboStyleChanged(RoutedPropertyChangedEventArgs<object> args)
        {
            // Does nothing when nothing is subscribed.
            if (FilterComboStyleChanged != null)
                FilterComboStyleChanged(this, args);
        }

        /// <summary>
        ///     Получает или задает команду фильтрации.
        /// </summary>
        public ICommand CFFilterCmd
        {
            // Neither command has a change callback, so swapping a command raises no event. Null,
            // the default, is accepted.
            get { return (ICommand) GetValue(CFFilterCmdProperty); }
            set { SetValue(CFFilterCmdProperty, value); }
        }

        /// <summary>
        ///     Получает или задает команду удаления.
        /// </summary>
        public ICommand CFDeleteCmd
        {
            get { return (ICommand) GetValue(CFDeleteCmdProperty); }
            set { SetValue(CFDeleteCmdProperty, value); }
        }

        #endregion //CLR properties

        #region Initialization

        /// <summary>
        ///     Инициализирует новый экземпляр класса FilterCombo.
        /// </summary>
        public FilterCombo()
        {
            // Must come first, because LayoutRoot is null until the markup has loaded.
            InitializeComponent();

            // Only the inner grid takes this control as its data context, so inner bindings
            // resolve against the CF properties. The control keeps its inherited data context, so
            // host bindings placed on CFFilterSource, CFFilterValue or the commands still resolve
            // against the host's data. Moving this to the control itself would redirect those
            // bindings.
            LayoutRoot.DataContext = this;
        }

        #endregion //Initialization
    }
}
