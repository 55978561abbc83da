/*
 * Raises and lowers a shared wait indicator by publishing a WaitEvent with true or false through
 * the event aggregator. RefreshUI calls WaitStart, while both a finished page load and a failed
 * one call WaitStop; paging commands go through RefreshOnPaging, which does not raise it.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetailNotOpt
{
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

    public partial class DataGridMasterSlaveDetailViewModelServerPaging<M, S, D>
    {
        public void WaitStart()
        {
            // Needs the event aggregator resolved from the container; it is null when none was
            // passed.
            this.eventAggregator.GetEvent<WaitEvent>().Publish(true);
        }

        public void WaitStop()
        {
            this.eventAggregator.GetEvent<WaitEvent>().Publish(false);
        }
    }
}
