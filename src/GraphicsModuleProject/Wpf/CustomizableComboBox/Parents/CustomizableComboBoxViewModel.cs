using Prism.Mvvm;
using System.Collections.ObjectModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox.Parents
{
    /// <summary>
    /// The two-parent form of ACustomizableComboBoxViewModel: one list and one index for the M
    /// parent, one for the F parent. A chosen index writes that parent's DbId to Item.
    /// </summary>
    public class CustomizableComboBoxViewModel<P, C> : BindableBase
        where P : ITypeDbId
        where C : ITypeParents<P, C>, new()
    {
        private int selectedMParentIndex = -1;
        private int selectedFParentIndex = -1;
        private ObservableCollection<P> listM;
        private ObservableCollection<P> listF;

        public C Item { get; set; }

        public int SelectedMParentIndex
        {
            get { return selectedMParentIndex; }
            set
            {
                SetProperty(ref selectedMParentIndex, value);
                if (selectedMParentIndex != -1)
                {
                    C item = Item;
                    item.MParentDbId = ListM[selectedMParentIndex].DbId;
                }
            }
        }

        public int SelectedFParentIndex
        {
            get { return selectedFParentIndex; }
            set
            {
                SetProperty(ref selectedFParentIndex, value);
                if (selectedFParentIndex != -1)
                {
                    C item = Item;
                    item.FParentDbId = ListF[selectedFParentIndex].DbId;
                }
            }
        }

        public ObservableCollection<P> ListM
        {
            get { return listM; }
            set { SetProperty(ref listM, value); }
        }

        public ObservableCollection<P> ListF
        {
            get { return listF; }
            set { SetProperty(ref listF, value); }
        }

        /// <summary>
        /// The candidates come from a fresh C, as in ACustomizableComboBoxViewModel.FillData.
        /// </summary>
        public void FillData()
        {
            C c = new C();
            ListM = new ObservableCollection<P>(c.PotentialMParents);
            ListF = new ObservableCollection<P>(c.PotentialFParents);
        }
    }
}
