/*
 * Declares the class's own PropertyChanged event and a helper that raises it by name, used for
 * pager properties that have no SetProperty call, such as Start, End and TotalItems. The
 * constructor forwards BindableBase's notifications to this event, so all changes reach its
 * subscribers.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetailNotOpt
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Threading;

    using Unity;

    using VELRATOR.ModelModuleProject.CommonModel;
    using VELRATOR.ModelModuleProject.CsnpModel;
    using VELRATOR.ModelModuleProject.InventoryModel;
    using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
    using VELRATOR.PrismModuleProject.Main;
    using VELRATOR.ServicesModuleProject;
    using VELRATOR.ServicesModuleProject.Interfaces;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Logging;
    using Prism.Mvvm;
    using Prism.Regions;

    using VELRATOR.ModelModuleProject.ClisModel;
    using VELRATOR.GraphicsModuleProject.Wpf.Interfaces;

    public partial class DataGridMasterSlaveDetailViewModelServerPaging<M, S, D> : BindableBase, IRefreshUI, INotifyPropertyChanged
    {
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Hides the PropertyChanged inherited from BindableBase; the interface list above makes it
        /// the one used through INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
