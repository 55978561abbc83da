/*
 * Backs a text filter control with three string properties (label, value and ID) and two command
 * properties, all dependency properties that the markup binds to through the root element's
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Interaction logic for FilterText.xaml
    /// </summary>
    public partial class FilterText : UserControl
    {
        #region dependency properties

        /// <summary>
        /// Unlike the range control, these use PropertyMetadata with no change callback and no
        /// change event, so a consumer learns of a new FCValue only through a binding. Each
        /// defaults to the empty string.
        /// </summary>
        public static readonly DependencyProperty FCLabelProperty =
            DependencyProperty.Register("FCLabel", typeof (string),
                typeof (FilterText), new PropertyMetadata(""));

        public static readonly DependencyProperty FCValueProperty =
            DependencyProperty.Register("FCValue", typeof (string),
                typeof (FilterText), new PropertyMetadata(""));

        public static readonly DependencyProperty FCFilterIDProperty =
            DependencyProperty.Register("FCFilterID", typeof(string),
                typeof(FilterText), new PropertyMetadata(""));

        /// <summary>
        /// Null by default; nothing in this code-behind executes the delete or filter command.
        /// </summary>
        public static readonly DependencyProperty FCDeleteCmdProperty =
           DependencyProperty.Register("FCDeleteCmd", typeof(ICommand),
               typeof(FilterText),
               new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty FCFilterCmdProperty =
            DependencyProperty.Register("FCFilterCmd", typeof(ICommand),
                typeof(FilterText), 
                new FrameworkPropertyMetadata(null));
        #endregion

        public string FCLabel
        {
            get { return (string) GetValue(FCLabelProperty); }
            set { SetValue(FCLabelProperty, value); }
        }

        public string FCValue
        {
            get { return (string) GetValue(FCValueProperty); }
            set { SetValue(FCValueProperty, value); }
        }

        public string FCFilterID
        {
            get { return (string)GetValue(FCFilterIDProperty); }
            set { SetValue(FCFilterIDProperty, value); }
        }

        public ICommand FCDeleteCmd
        {
            get { return (ICommand) GetValue(FCDeleteCmdProperty); }
            set { SetValue(FCDeleteCmdProperty, value); }
        }

        public ICommand FCFilterCmd
        {
            get { return (ICommand)GetValue(FCFilterCmdProperty); }
            set { SetValue(FCFilterCmdProperty, value); }
        }

        public FilterText()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, which creates LayoutRoot. Targeting the root rather
            // than the control keeps the control's own DataContext inherited from its parent.
            this.LayoutRoot.DataContext = this;
        }
    }
}
