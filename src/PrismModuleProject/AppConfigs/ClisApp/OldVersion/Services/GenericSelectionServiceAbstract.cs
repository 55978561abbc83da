/*
 * Holds a three-level selection (parent, child, grandchild) as bindable properties and reacts to
 * its own change notifications. The constructor subscribes SelectionChanged to PropertyChanged.
 * Setting SelectedParent then asks the subclass to rebuild the children, and setting SelectedChild
 * asks it to rebuild the grandchildren, each run through the scaffolding service's UIThread2.
 * SaveSelection records the ids of the current selections so a subclass can look them up again
 * later.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Mvvm;
using System.ComponentModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class GenericSelectionServiceAbstract<P, S, T> : BindableBase where P : class where S : class where T : class
    {
        #region Variables

        /// <summary>
        /// Last ids recorded by SaveSelection. They stay null until the matching selection has been
        /// non-null during a save.
        /// </summary>
        protected string lastParentId;
        protected string lastChildId;
        protected string lastGrandChildId;
        private P parent;
        private S child;
        private T grandChild;
        protected ISharedScaffoldingService sharedScaffoldingService;

        #endregion

        #region Properties

        /// <summary>
        /// BindableBase.SetProperty raises PropertyChanged only when the value actually changes, so
        /// assigning the same parent again triggers no refresh.
        /// </summary>
        public P SelectedParent { get { return parent; } set { SetProperty(ref parent, value); } }

        public S SelectedChild { get { return child; } set { SetProperty(ref child, value); } }

        public T SelectedGrandChild { get { return grandChild; } set { SetProperty(ref grandChild, value); } }

        #endregion

        #region Constructors

        public GenericSelectionServiceAbstract(ISharedScaffoldingService sharedScaffoldingService)
        {
            this.sharedScaffoldingService = sharedScaffoldingService;
            PlugIn();
        }

        #endregion

        #region Save Selection

        public void SaveSelection()
        {
            // Each id is updated only when its selection is non-null, so clearing a selection
            // keeps the previously saved id.
            if (SelectedParent != null)
            {
                lastParentId = GenericModel.ObjectId(SelectedParent);
            }
            if (SelectedChild != null)
            {
                lastChildId = GenericModel.ObjectId(SelectedChild);
            }
            if (SelectedGrandChild != null)
            {
                lastGrandChildId = GenericModel.ObjectId(SelectedGrandChild);
            }
        }

        #endregion

        #region Selection Changed

        /// <summary>
        /// Each PlugIn call adds another handler, so calling it twice without PlugOut makes every
        /// selection change refresh twice.
        /// </summary>
        public void PlugIn() => PropertyChanged += SelectionChanged;

        /// <summary>
        /// Detaching lets callers change selections without triggering child or grandchild
        /// refreshes.
        /// </summary>
        public void PlugOut() => PropertyChanged -= SelectionChanged;

        public void OnParentSelection() => sharedScaffoldingService.UIThread2(() => { RefreshChild(); });

        public void OnChildSelection() => sharedScaffoldingService.UIThread2(() => { RefreshGrandChild(); });

        void SelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            // The case strings must match the property names exactly, since SetProperty supplies
            // the caller's member name. A change to SelectedGrandChild falls to default and
            // refreshes nothing.
            switch (e.PropertyName)
            {
                case "SelectedParent":
                    OnParentSelection();
                    break;
                case "SelectedChild":
                    OnChildSelection();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Services Implementation definition

        protected abstract void RefreshChild();

        protected abstract void RefreshGrandChild();

        #endregion
    }
}
