/*
 * Code-behind for a window whose constructor only loads the markup-defined content through
 * InitializeComponent.
 */
using VELRATOR.ServicesModuleProject.Interfaces;
using System.Windows;
using Unity;
using log4net;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for AnimalDialog.xaml
    /// </summary>
    public partial class AnimalDialog : Window
    {
        public AnimalDialog(IUnityContainer container)
        {
            InitializeComponent();
        }
    }
}
