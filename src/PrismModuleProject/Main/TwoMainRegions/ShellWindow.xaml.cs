/*
 * WPF shell window whose XAML bindings resolve against the view model passed to its constructor.
 * IShell callers open it non-modally.
 */
using System.ComponentModel;
using Splash.Interfaces;

namespace VELRATOR.PrismModuleProject.Main.TwoMainRegions
{
    public partial class ShellWindow : IShell
    {
        public ShellWindow(ShellWindowViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        /// <summary>
        /// Leaves e.Cancel untouched, so closing always proceeds.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        #region IShell Members

        void IShell.Show()
        {
            Show();
        }

        #endregion
    }
}
