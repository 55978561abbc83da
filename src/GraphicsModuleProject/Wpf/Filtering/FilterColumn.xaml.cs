/*
 * Hosts a filter column with a label, a value, a filter id and two commands, delete and filter.
 * Each is a dependency property so the parent view can bind to it. The constructor makes the
 * control the DataContext of LayoutRoot. The inner XAML therefore binds to these properties, while
 * the control itself keeps the DataContext it inherits, against which outside bindings on FCLabel
 * or FCDeleteCmd resolve.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Interaction logic for FilterColumn.xaml
    /// </summary>
    public partial class FilterColumn
    {
        /// <summary>
        /// Each of the three string properties defaults to an empty string, so its getter returns
        /// "" before any binding supplies a value.
        /// </summary>
        public static readonly DependencyProperty FCLabelProperty =
            DependencyProperty.Register(
                name: "FCLabel",
                propertyType: typeof(String),
                ownerType: typeof(FilterColumn),
                typeMetadata: new PropertyMetadata(defaultValue: String.Empty)
                );

        public String FCLabel
        {
            // The "as" cast returns null instead of throwing if the stored value is not a string.
            get => GetValue(FCLabelProperty) as String;
            set => SetValue(FCLabelProperty, value);
        }

        public static readonly DependencyProperty FCValueProperty =
            DependencyProperty.Register(
                name: "FCValue",
                propertyType: typeof(String),
                ownerType: typeof(FilterColumn),
                typeMetadata: new PropertyMetadata(defaultValue: String.Empty)
                );
        public String FCValue
        {
            get => GetValue(FCValueProperty) as String;
            set => SetValue(FCValueProperty,value);
        }

        public static readonly DependencyProperty FCFilterIDProperty =
            DependencyProperty.Register(
                name: "FCFilterID",
                propertyType: typeof(String),
                ownerType: typeof(FilterColumn),
                typeMetadata: new PropertyMetadata(defaultValue: String.Empty)
                );

        public String FCFilterID
        {
            get => GetValue(FCFilterIDProperty) as String;
            set => SetValue(FCFilterIDProperty, value);
        }

        /// <summary>
        /// Both command properties are registered with no default value and no change callback, so
        /// each holds null until the parent binds a command.
        /// </summary>
        public static readonly DependencyProperty FCDeleteCmdProperty =
            DependencyProperty.Register(
                name: "FCDeleteCmd",
                propertyType: typeof(ICommand),
                ownerType: typeof(FilterColumn),
                typeMetadata: new FrameworkPropertyMetadata(propertyChangedCallback: null)
                );

        public ICommand FCDeleteCmd
        {
            get => GetValue(FCDeleteCmdProperty) as ICommand;
            set => SetValue(FCDeleteCmdProperty, value);
        }

        /// <summary>
        /// FCFilterCmd is kept apart from FCDeleteCmd, so the parent can give the filter action and
        /// the delete action different handlers.
        /// </summary>
        public static readonly DependencyProperty FCFilterCmdProperty =
            DependencyProperty.Register(
                name: "FCFilterCmd",
                propertyType: typeof(ICommand),
                ownerType: typeof(FilterColumn),
                typeMetadata: new FrameworkPropertyMetadata(propertyChangedCallback: null)
                );

        public ICommand FCFilterCmd
        {
            get => GetValue(FCFilterCmdProperty) as ICommand;
            set => SetValue(FCFilterCmdProperty, value);
        }

        public FilterColumn()
        {
            InitializeComponent();
            // LayoutRoot exists only after InitializeComponent, so this line must stay after it.
            LayoutRoot.DataContext = this;
        }
    }
}
