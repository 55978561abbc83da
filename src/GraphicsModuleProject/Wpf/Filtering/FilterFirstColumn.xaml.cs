/*
 * Hosts the first column of the filter row and exposes Label, Value, FilterID and two commands as
 * dependency properties for the parent view to bind. The constructor makes the control the
 * DataContext of LayoutRoot. Inner bindings then read these properties, and the control's own
 * DataContext is still inherited from its parent.
 */
using System.Windows;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Interaction logic for FilterFirstColumn.xaml
    /// </summary>
    public partial class FilterFirstColumn
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(
                name: "Label",
                propertyType: typeof(string),
                ownerType: typeof(FilterFirstColumn),
                typeMetadata: new PropertyMetadata(string.Empty));
        public string Label
        {
            // Label defaults to an empty string, so the direct cast does not fail on the default.
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.Register(
                name: "Value",
                propertyType: typeof(string),
                ownerType: typeof(FilterFirstColumn),
                typeMetadata: new PropertyMetadata(string.Empty));
        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly DependencyProperty FilterIDProperty
            = DependencyProperty.Register(
                                name: "FilterID",
                propertyType: typeof(string),
                ownerType: typeof(FilterFirstColumn),
                typeMetadata: new PropertyMetadata(string.Empty));

        /// <summary>
        /// FilterID is registered separately here with FilterFirstColumn as its owner, so it is
        /// independent of FilterButton.FilterIDProperty.
        /// </summary>
        public string FilterID
        {
            get => (string)GetValue(FilterIDProperty);
            set => SetValue(FilterIDProperty, value);
        }

        /// <summary>
        /// This is registered without metadata, so the default value is null.
        /// </summary>
        public static readonly DependencyProperty FFCDeleteCmdProperty
            = DependencyProperty.Register(
                name:"FFCDeleteCmd",
                propertyType: typeof(ICommand),
                ownerType: typeof(FilterFirstColumn));

        public ICommand FFCDeleteCmd
        {
            get => GetValue(FFCDeleteCmdProperty) as ICommand;
            set => SetValue(FFCDeleteCmdProperty,value);
        }

        public static readonly DependencyProperty FFCFilterCmdProperty =
            DependencyProperty.Register(
                name: "FFCFilterCmd",
                propertyType: typeof(ICommand),
                ownerType: typeof(FilterFirstColumn),
                typeMetadata: new FrameworkPropertyMetadata(propertyChangedCallback: null)
                );

        /// <summary>
        /// Unlike the delete command, this one gets explicit FrameworkPropertyMetadata, but its
        /// default is still null.
        /// </summary>
        public ICommand FFCFilterCmd
        {
            get => GetValue(FFCFilterCmdProperty) as ICommand;
            set => SetValue(FFCFilterCmdProperty, value);
        }

        public FilterFirstColumn()
        {
            InitializeComponent();
            // LayoutRoot is created by InitializeComponent, so this line must stay after it.
            LayoutRoot.DataContext = this;
        }
    }
}
