/*
 * Hosts a filter button whose XAML binds to its own FilterID text and delete command. The
 * constructor sets the DataContext of LayoutRoot, not of the control, so that bindings set on the
 * control from outside still resolve against the parent's context.
 */
using System.Windows;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Interaction logic for FilterButton.xaml
    /// </summary>
    public partial class FilterButton
    {
        /// <summary>
        /// FilterID defaults to an empty string, so the getter's cast returns "" rather than null
        /// until a value is bound or set.
        /// </summary>
        public static readonly DependencyProperty FilterIDProperty =
            DependencyProperty.Register(
                name: "FilterID",
                propertyType: typeof(string),
                ownerType: typeof(FilterButton),
                typeMetadata: new PropertyMetadata(string.Empty));

        public string FilterID
        {
            get => (string)GetValue(FilterIDProperty);
            set => SetValue(FilterIDProperty, value);
        }

        /// <summary>
        /// No default value is given, so FBDeleteCmd stays null until a command is bound.
        /// </summary>
        public static readonly DependencyProperty FBDeleteCmdProperty =
           DependencyProperty.Register(
               name: "FBDeleteCmd",
               propertyType: typeof(ICommand),
               ownerType: typeof(FilterButton),
               typeMetadata: new FrameworkPropertyMetadata(propertyChangedCallback: null)
               );

        public ICommand FBDeleteCmd
        {
            get => GetValue(FBDeleteCmdProperty) as ICommand;
            set => SetValue(FBDeleteCmdProperty, value);
        }

        public FilterButton()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates LayoutRoot.
            LayoutRoot.DataContext = this;
        }
    }
}
