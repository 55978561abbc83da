/*
 * Main window of the Clis shell. It receives its view model through the constructor, shows itself
 * through IShell, and hands the closing event's cancel arguments to the shared shutdown command.
 */
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using VELRATOR.ServicesModuleProject;
using System.Timers;
using Unity;
using Splash.Interfaces;

namespace VELRATOR.PrismModuleProject.Main
{
    /// <summary>
    /// Interaction logic for ShellWindow.xaml
    /// </summary>
    public partial class ShellWindow : Window, IShell
    {
        public ShellWindow(ShellWindowViewModel vm)
        {
            InitializeComponent();
			this.DataContext = vm;
        }

        #region IShell Members

        void IShell.Show() => this.Show();

        #endregion



        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AppConfigs.ClisApp.OldVersion.Commands.ShutdownCommand.Execute(e);
        }
    }
}
