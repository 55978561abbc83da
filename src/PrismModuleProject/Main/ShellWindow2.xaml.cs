/*
 * WPF shell window bound to the view model passed to its constructor and shown through IShell.
 */
using System.ComponentModel;
using VELRATOR.PrismModuleProject.Main;
using Splash.Interfaces;

namespace VELRATOR.PrismModuleProject.Main
{
    public partial class ShellWindow2 : IShell
    {
        public ShellWindow2(ShellWindowViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        void IShell.Show()
        {
            // Window.Show opens non-modally and returns at once.
            Show();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }
    }
}
