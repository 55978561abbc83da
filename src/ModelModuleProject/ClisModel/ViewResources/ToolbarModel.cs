/*
 * Builds the toolbar button lists for the module, and each button opens a wizard for a given
 * WizardType. Each list is created on its first read and then reused. A wizard runs in a
 * fixed-size modal window. When the wizard's completion callback runs, the animal, sample and test
 * views are refreshed through named IRefreshUI registrations resolved from the container, along
 * with the stats view when the app is not the local version, and then the window closes. The
 * hidden Import0 button can run only while the Animals table is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Regions;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ServicesModuleProject;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard;
using VELRATOR.GraphicsModuleProject;
using Unity;

namespace VELRATOR.ModelModuleProject.ClisModel.ViewResources
{
    public class ToolbarModel : IModelResource
    {
        private IRegion region;
        private IUnityContainer container;

        /// <summary>
        /// The container is passed to every MainControl and used to resolve the refresh targets,
        /// and the region is used only by WizardNotModal.
        /// </summary>
        public ToolbarModel(IUnityContainer container, IRegion region)
        {
            this.container = container;
            this.region = region;
        }

        private List<ToolbarResource> toolbarResource;

        public List<ToolbarResource> ToolbarResource
        {
            get
            {
                // On the first read, three import buttons are built that can always execute,
                // covering wizard types ClisImport1 to ClisImport3.
                if (toolbarResource is null)
                {
                    toolbarResource = new List<ToolbarResource>();

                    toolbarResource.Add(new ToolbarResource
                    {
                        Title = "Import1",
                        Command = new DelegateCommand(() => { WizardModal(WizardType.ClisImport1); },
                            () => { return true; })
                    });

                    toolbarResource.Add(new ToolbarResource
                    {
                        Title = "Import2",
                        Command = new DelegateCommand(() => { WizardModal(WizardType.ClisImport2); },
                            () => { return true; })
                    });

                    toolbarResource.Add(new ToolbarResource
                    {
                        Title = "Import3",
                        Command = new DelegateCommand(() => { WizardModal(WizardType.ClisImport3); },
                            () => { return true; })
                    });

                }

                return toolbarResource;
            }
        }

        private List<ToolbarResource> hidenToolbarResource;

        public List<ToolbarResource> HidenToolbarResource
        {
            get
            {
                // Building this list does not touch the database, because the Animals query runs
                // only when CanExecute is evaluated.
                if (hidenToolbarResource is null)
                {
                    hidenToolbarResource = new List<ToolbarResource>();

                    hidenToolbarResource.Add(new ToolbarResource
                    {
                        Title = "Import0",
                        Command = new DelegateCommand(() => { WizardModal(WizardType.ClisImport0); },
                            () => 
                            {
                                // Each CanExecute evaluation opens a new ClisCtx and counts
                                // Animals, so Import0 is enabled only while that table holds no
                                // rows. For example, with zero animals the count test fails,
                                // isEmpty becomes true and the button is enabled, while with one
                                // or more animals it is disabled.
                                bool isEmpty = false;
                                using (ClisCtx ctx = new ClisCtx())
                                {
                                    if (ctx.Animals.Count()>0)
                                    {
                                        isEmpty = false;
                                    }
                                    else
                                    {
                                        isEmpty = true;
                                    }
                                }
                                return isEmpty; 
                            })
                    });
                }

                return hidenToolbarResource;
            }
        }

        private List<ToolbarResource> otherToolbarResource;

        public List<ToolbarResource> OtherToolbarResource
        {
            get
            {
                // This list holds a single button that opens the dictionaries wizard and can
                // always execute.
                if (otherToolbarResource is null)
                {
                    otherToolbarResource = new List<ToolbarResource>();

                    otherToolbarResource.Add(new ToolbarResource
                    {
                        Title = "Add Dictinaries",
                        Command = new DelegateCommand(() => { WizardModal(WizardType.ClisDictionaries); },
                            () => { return true; })
                    });

                }

                return otherToolbarResource;
            }
        }


        private void WizardModal(WizardType type)
        {
            // The window is fixed at 930 by 850 and cannot be resized.
            WizardWindow view = new WizardWindow();           
            view.Height = 850;
            view.Width = 930;
            view.ResizeMode = System.Windows.ResizeMode.NoResize;
            // The finish callback refreshes the views before closing the window, so the views are
            // updated while the dialog is still open.
            view.Content = new MainControl(type, () =>
                {
                    RefreshTabViews();
                    view.Close();
                }
                ,container);
            // ShowDialog blocks until the window closes, so WizardModal returns only after the
            // wizard ends.
            view.ShowDialog();
        }

        private void RefreshTabViews()
        {
            // Each name must match a container registration, because Unity's Resolve throws if one
            // is missing and the refreshes after it are then skipped.
            var refreshUI = container.Resolve<IRefreshUI>("AnimalMasterViewRefr");
            refreshUI.RefreshUI();

            refreshUI = container.Resolve<IRefreshUI>("SampleMasterViewRefr");
            refreshUI.RefreshUI();

            refreshUI = container.Resolve<IRefreshUI>("TestMasterViewRefr");
            refreshUI.RefreshUI();

            // The stats view is refreshed only when AppType is anything other than LocalVersion.
            if (!(AppInfo.Instance.AppType == ApplicationType.LocalVersion))
            {
                refreshUI = container.Resolve<IRefreshUI>("StatsViewRefr");
                refreshUI.RefreshUI();
            }
        }

        /// <summary>
        /// Hosts the wizard inside the region under the given name and activates it there. Its
        /// callback only refreshes the views and never removes the hosted view.
        /// </summary>
        private void WizardNotModal(WizardType type, string name)
        {
            var view = new MainControl(type, ()=> { RefreshTabViews(); }, container);
            this.region.Add(view, name);
            this.region.Activate(view);
        }
    }   
}
