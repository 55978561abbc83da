/*
 * A generic view model for choosing a parent of type P for an item of type C. FillData loads the
 * candidate parents into List, and setting SelectedParentIndex copies the chosen parent's DbId
 * into Item.ParentDbId.
 */
using MoreLinq;
using Unity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Mvvm;
using Prism.Unity;
using System.Collections.ObjectModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox
{
    /// <summary>
    /// The normal-ViewModel, can be derived or using it directly...
    /// </summary>

    public class ACustomizableComboBoxViewModel<P,C> : BindableBase
        where P : ITypeDbId
        where C : ITypeParent<P,C>, new()
    {

        public ACustomizableComboBoxViewModel()
        {
            // -1 means nothing is selected. It is set before List exists, and the setter's -1
            // check skips indexing in that case.
            this.SelectedParentIndex = -1;
        }

        public C Item
        {
            get;
            set;
        }

        private int selectedParentIndex;

        public int SelectedParentIndex
        {
            get { return selectedParentIndex; }
            set
            {
                SetProperty(ref selectedParentIndex, value);
                // Runs even when SetProperty saw no change. Item and List must already be set and
                // the index must lie inside List, otherwise the lookup throws.
                if (selectedParentIndex != -1)
                {
                    C item = this.Item;
                    item.ParentDbId = this.List[selectedParentIndex].DbId;
                }
            }
        }

        private ObservableCollection<P> list;

        public ObservableCollection<P> List
        {
            get { return list; }
            set { SetProperty(ref list, value); }
        }

        public void FillData()
        {
            this.List = new ObservableCollection<P>();
            C c = default(C);
            // For a reference type, default(C) is null, so a fresh C is built and its
            // PotentialParents fill the list; Item is not consulted here.
            c = c != null ? c : new C();
            foreach(P e in c.PotentialParents)
            {
                this.List.Add(e);
            }
        }
    }
}
