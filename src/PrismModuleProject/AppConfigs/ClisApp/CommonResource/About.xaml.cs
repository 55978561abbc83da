/*
 * Code-behind for an About window whose button closes it and whose text boxes select all their
 * text; a mouse press on an unfocused box is consumed and replaced by focusing it.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.CommonResource
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #region Event handlers

        private void SelectAddress(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            tb?.SelectAll();
        }

        private void SelectivelyIgnoreMouseButton(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb != null && !tb.IsKeyboardFocusWithin)
            {
                // Handling the press keeps it from placing the caret after focus, so the
                // whole-text selection is not cleared.
                e.Handled = true;
                tb.Focus();
            }
        }

        #endregion

    }

}
