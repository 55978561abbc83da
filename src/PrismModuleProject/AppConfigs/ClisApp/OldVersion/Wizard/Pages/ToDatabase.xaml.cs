/*
 * Code-behind for the database-storing wizard page; it only loads its XAML through
 * InitializeComponent and holds no logic of its own.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    using Prism;
    using VELRATOR.ModelModuleProject.CommonModel;
    using VELRATOR.ModelModuleProject.ClisModel;
    using Unity;

    /// <summary>
    /// Interaction logic for ToDatabase.xaml
    /// </summary>
    public partial class ToDatabase : UserControl
    {
        public ToDatabase()
        {
            this.InitializeComponent();
        }

    }
}
