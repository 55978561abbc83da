/*
 * Holds the four pager commands, each created on first read of its property and kept afterwards.
 * Their actions move the zero-based start offset in pageSize steps and call RefreshOnPaging to
 * fetch that page from the server, while their CanExecute checks read start and totalItems.
 * Because totalItems changes only when a count arrives, RaiseCanExecuteChanged after each finished
 * load is what re-enables or disables them.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridMasterSlaveDetailNotOpt
{
    using System.Windows;
    using System.Windows.Input;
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
        private ICommand firstCommand;

        private ICommand previousCommand;

        private ICommand nextCommand;

        private ICommand lastCommand;

        /// <summary>
        /// Gets command to go to the first page.
        /// </summary>
        public ICommand FirstCommand
        {
            get
            {
                if (this.firstCommand == null)
                {
                    this.firstCommand = new DelegateCommand(
                        () =>
                        {
                            // Resets to the first row and re-queries; pageSize is unchanged.
                            this.start = 0;
                            this.RefreshOnPaging();
                        },
                        () =>
                        {
                            // Enabled whenever start is above zero, even when it is less than
                            // one page size, so it stays disabled on the first page.
                            bool flag = this.start > 0;
                            return flag;
                        });
                }

                return this.firstCommand;
            }
        }

        /// <summary>
        /// Gets command to go to the previous page.
        /// </summary>
        public ICommand PreviousCommand
        {
            get
            {
                if (this.previousCommand == null)
                {
                    this.previousCommand = new DelegateCommand(
                        () =>
                        {
                            // Steps back one page, stopping at zero when start is less than one
                            // page.
                            this.start = System.Math.Max(0, this.start - this.pageSize);
                            this.RefreshOnPaging();
                        },
                        () =>
                        {
                            // Enabled on any page after the first.
                            bool flag = this.start > 0;
                            return flag;
                        });
                }

                return this.previousCommand;
            }
        }

        /// <summary>
        /// Gets command to go to the next page.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                if (this.nextCommand == null)
                {
                    this.nextCommand = new DelegateCommand(
                        () =>
                        {
                            // Moves forward one full page: start 26 with size 13 becomes 39; the
                            // CanExecute check below only allows this while the new start stays
                            // below totalItems.
                            this.start += this.pageSize;
                            this.RefreshOnPaging();
                        },
                        () =>
                        {
                            // Enabled only when rows exist past the current page: start 26, size
                            // 13 and total 45 give 39, below 45, so it is enabled; at start 39 the
                            // sum is 52 and it turns off.
                            return this.start + this.pageSize < this.totalItems;
                        });
                }

                return this.nextCommand;
            }
        }

        /// <summary>
        /// Gets command to go to the last page.
        /// </summary>
        public ICommand LastCommand
        {
            get
            {
                if (this.lastCommand == null)
                {
                    this.lastCommand = new DelegateCommand(
                        () =>
                        {
                            // Computes the offset of the last page; with total 45 and size 13, 45
                            // / 13 is 3, so the first line gives 26, and since 45 % 13 is 6 the
                            // second adds 13, giving 39, rows 40 to 45. With total 39 the
                            // remainder is 0, so start stays 26, rows 27 to 39. pageSize must be
                            // above zero.
                            this.start = (this.totalItems / this.pageSize - 1) * this.pageSize;
                            this.start += this.totalItems % this.pageSize == 0 ? 0 : this.pageSize;
                            this.RefreshOnPaging();
                        },
                        () =>
                        {
                            // Same condition as NextCommand, so both turn off together on the last
                            // page.
                            return this.start + this.pageSize < this.totalItems;
                        });
                }

                return this.lastCommand;
            }
        }
    }
}
