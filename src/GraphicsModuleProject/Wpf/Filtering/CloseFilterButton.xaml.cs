/*
 * Exposes a filter identifier and a delete command as dependency properties so a parent can bind
 * both; FilterID defaults to an empty string and FBDeleteCmd to null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Interaction logic for CloseFilterButton.xaml
    /// </summary>
    public partial class CloseFilterButton : UserControl
    {
        public static readonly DependencyProperty FilterIDProperty = DependencyProperty.Register("FilterID", typeof(string), typeof(CloseFilterButton), new PropertyMetadata(""));
        public static readonly DependencyProperty FBDeleteCmdProperty = DependencyProperty.Register("FBDeleteCmd", typeof(ICommand), typeof(CloseFilterButton), new FrameworkPropertyMetadata(null));
        
        public string FilterID
        {
            get { return (string)(GetValue(FilterIDProperty)); }
            set { SetValue(FilterIDProperty, value); }
        }

        public ICommand FBDeleteCmd
        {
            get { return (ICommand)(GetValue(FBDeleteCmdProperty)); }
            set { SetValue(FBDeleteCmdProperty, value); }
        }

        public CloseFilterButton()
        {
            this.InitializeComponent();            
            // Only the inner root takes this control as its DataContext, so the control's own
            // DataContext still inherits from its parent, and bindings a parent sets on FilterID
            // or FBDeleteCmd resolve against the parent's data.
            LayoutRoot.DataContext = this;            
        }
    }
}
