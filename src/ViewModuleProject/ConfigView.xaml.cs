/*
 * A settings view whose SortIndex is set to 20 before InitializeComponent runs. SortIndex is the
 * property ISortable requires and is kept in a plain backing field.
 */
using VELRATOR.GraphicsModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject
{
    /// <summary>
    /// Interaction logic for ConfigView.xaml
    /// </summary>
    public partial class ConfigView : UserControl, ISortable
    {
        public ConfigView()
        {
            SortIndex = 20;
            InitializeComponent();

        }

        int sortIndex;
        public int SortIndex { get => sortIndex; set => sortIndex = value; }
    }
}
