/*
 * Code-behind for a log display control; its only logic is loading the XAML-defined layout when
 * constructed.
 */
using System.Windows.Controls;
using Prism.Mvvm;
using System.Windows;
using Unity;
using VELRATOR.ServicesModuleProject;
using Prism.Commands;
using log4net.Core;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Interaction logic for LoggerView.xaml
    /// </summary>
    public partial class LoggerView : UserControl
    {
        public LoggerView()
        {
            InitializeComponent();
        }
    }
}
