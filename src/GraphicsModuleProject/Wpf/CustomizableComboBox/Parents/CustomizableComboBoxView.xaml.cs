/*
 * A variant of the parent combo box for items with two parents, M and F. Initialization creates
 * the view model and preselects both current parents. It then builds one labelled combo box per
 * parent, with the selected index bound two-way to the matching view-model property.
 */
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox.Parents
{
    /// <summary>
    /// Interaction logic for CustomizableComboBoxView.xaml
    /// </summary>
    public partial class CustomizableComboBoxView : UserControl
    {
        public CustomizableComboBoxView()
        {
            InitializeComponent();
        }
        public void Initialization<P, C>(C item)
            where P : ITypeDbId
            where C : ITypeParents<P, C>, new()
        {
            CustomizableComboBoxViewModel<P, C> viewModel = new CustomizableComboBoxViewModel<P, C>();
            viewModel.Item = item;
            viewModel.FillData();
            // IndexOf gives -1 when a current parent is not in its list, leaving that box empty.
            // Both indexes are set before the bindings exist, so the boxes open on these
            // selections.
            viewModel.SelectedMParentIndex = viewModel.ListM.IndexOf(item.MParent);
            viewModel.SelectedFParentIndex = viewModel.ListF.IndexOf(item.FParent);
            this.DataContext = viewModel;
            ComboBox mComboBox = this.CreateComboBox(viewModel, viewModel.ListM, "SelectedMParentIndex");
            ComboBox fComboBox = this.CreateComboBox(viewModel, viewModel.ListF, "SelectedFParentIndex");

            this.Root.Children.Add(this.CreatePanel(item.MLabel, mComboBox));
            this.Root.Children.Add(this.CreatePanel(item.FLabel, fComboBox));
        }

        private ComboBox CreateComboBox<P, C>(CustomizableComboBoxViewModel<P, C> vm, ObservableCollection<P> list, string selectedName)
             where P : ITypeDbId
            where C : ITypeParents<P, C>, new()
        {
            ComboBox comboBox = new ComboBox();

            // An empty path with the collection as Source binds ItemsSource to the collection
            // itself.
            Binding listBinding = new Binding("");
            listBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            listBinding.Source = list;
            comboBox.SetBinding(ComboBox.ItemsSourceProperty, listBinding);

            // The property is named by a string, so a misspelt name throws nothing; the binding
            // just fails and the selection never reaches the view model.
            Binding indexBinding = new Binding(selectedName);
            indexBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // TwoWay so a choice made by the user flows back into the view model's index property,
            // not only from it.
            indexBinding.Mode = BindingMode.TwoWay;
            indexBinding.Source = vm;
            comboBox.SetBinding(ComboBox.SelectedIndexProperty, indexBinding);

            return comboBox;
        }

        private StackPanel CreatePanel(string label, ComboBox cb)
        {
            StackPanel panel;

            // Label on the left, combo box beside it.
            panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new Label { Content = label });
            panel.Children.Add(cb);

            return panel;
        }
    }
}
