/*
 * Runs a server page load as two queries in a row: the page of master rows, then the total count,
 * each wrapped in a NotifyTaskCompletion whose PropertyChanged drives the next step. When both
 * have results the grids and pager are updated; a fault in either query, or an exception while
 * filling the grids, is shown in a message box. The stopwatch started by RefreshOnPaging is
 * stopped and reset on both paths, and the wait indicator is lowered.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetailNotOpt
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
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
        /// <summary>
        /// in total refresh with user filter setting
        /// </summary>
        private void RefreshOnPaging()
        {
            // Each call replaces ItemsList; the handler stays attached to the previous instance,
            // which is why HandleItemsList checks the sender.
            this.timer.Start();
            M itemDummy = new M();
            this.ItemsList = new NotifyTaskCompletion<List<M>>(itemDummy.FilterQueryForMaster(this.start, this.pageSize));
            this.ItemsList.PropertyChanged += this.HandleItemsList;
        }

        private void HandleItemsList(object sender, PropertyChangedEventArgs e)
        {
            // Only the Result and IsFaulted notifications of the current page query matter; other
            // task state changes, and an older query that was replaced, are ignored.
            if (e.PropertyName == "Result" && ReferenceEquals(sender, this.ItemsList))
            {
                M itemDummy = new M();
                // The count is asked for only after the page rows arrived, so a failed page query
                // never starts it.
                this.ItemsCount = new NotifyTaskCompletion<int>(itemDummy.QueryForMasterCount());
                this.ItemsCount.PropertyChanged += this.HandleItemsCount;
            }
            else if (e.PropertyName == "IsFaulted" && ReferenceEquals(sender, this.ItemsList))
            {
                this.HandlePagingFault(this.ItemsList.Exception);
            }
        }

        private void HandlePagingFault(Exception ex)
        {
            // Shows the full exception text, then releases the wait indicator and resets the
            // stopwatch so the next load measures from zero.
            MessageBox.Show(ex.ToString());
            this.WaitStop();
            this.timer.Stop();
            this.timer.Reset();
        }

        private void HandleItemsCount(object sender, PropertyChangedEventArgs arg)
        {
            try
            {
                // A failure while filling the grids is shown to the user and the wait indicator is
                // released, so the screen does not stay busy.
                // A count whose page query was replaced meanwhile is ignored, because the grids are
                // filled from the current ItemsList.
                if (arg.PropertyName == "Result" && ReferenceEquals(sender, this.ItemsCount) && this.ItemsList.IsSuccessfullyCompleted)
                {
                    this.RefreshControlOnPagingFin();
                }
                else if (arg.PropertyName == "IsFaulted" && ReferenceEquals(sender, this.ItemsCount))
                {
                    this.HandlePagingFault(this.ItemsCount.Exception);
                }
            }
            catch (Exception ex)
            {
                this.HandlePagingFault(ex);
            }
        }

        private void RefreshControlOnPagingFin()
        {
            // Slave and detail rows belong to masters of the old page, so all three lists are
            // emptied before the new page is added.
            this.MasterPageItems.Clear();
            this.SlaveItems.Clear();
            this.DetailItems.Clear();

            // totalItems is set before the notifications and CanExecute updates below, so End and
            // the Next and Last commands use the new count.
            this.totalItems = this.ItemsCount.Result;
            foreach (var item in this.ItemsList.Result)
            {
                this.MasterPageItems.Add(item);
            }

            this.SlaveCollectionView.Refresh();
            this.DetailCollectionView.Refresh();

            this.NotifyPropertyChanged("Start");
            this.NotifyPropertyChanged("End");
            this.NotifyPropertyChanged("TotalItems");
            this.RaiseCanExecuteChanged();

            this.WaitStop();
            this.timer.Stop();
            // Elapsed time is logged at Debug level before the stopwatch is reset.
            this.logger.Log(
                string.Format("In total refresh paging took {0}", this.timer.Milliseconds),
                Category.Debug,
                Priority.Low);
            timer.Reset();
        }
    }
}
