/*
 * Code-behind for a user control that exposes Title and Text as dependency properties, so the XAML
 * page using it can bind both values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for TextValidationCtrl.xaml
    /// </summary>
    public partial class TextValidationCtrl: UserControl
    {
        /// <summary>
        /// Registered with an empty string default, so an unbound Title reads "" rather than null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(TextValidationCtrl),
            new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TextValidationCtrl),
            new FrameworkPropertyMetadata(""));

        /// <summary>
        /// CLR wrapper only; bindings and styles read and write the dependency property directly,
        /// so logic placed in these accessors would be skipped.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TextValidationCtrl()
        {
            InitializeComponent();
        }
    }
}
