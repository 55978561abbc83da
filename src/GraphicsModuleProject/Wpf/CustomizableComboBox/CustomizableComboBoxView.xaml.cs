/*
 * Sets up a labelled combo box for picking the parent of one item. It creates and fills the view
 * model, preselects the item's current parent, and hands the list and index property to
 * ControlCreator.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Tools;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox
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

        /// <typeparam name="P">Parent</typeparam>
        public void Initialization<P, C>(C item)
            where P : ITypeDbId
            where C : ITypeParent<P,C>, new()
        {

            CustomizableComboBoxViewModel<P,C> viewModel = new CustomizableComboBoxViewModel<P,C>();
            viewModel.Item = item;
            viewModel.FillData(); 
            // IndexOf relies on P's Equals, so a parent missing from List yields -1 and nothing is
            // written. If List is [A, B, C] and Parent equals B, the index is 1 and B's DbId goes
            // to ParentDbId.
            viewModel.SelectedParentIndex = viewModel.List.IndexOf(item.Parent);
            this.DataContext = viewModel;

            ComboBox mComboBox = ControlCreator.CreateComboBox(viewModel, viewModel.List, "SelectedParentIndex");
            this.Root.Children.Add(ControlCreator.CreatePanel(item.ParentLabel, mComboBox)); 
        }
    }
}
