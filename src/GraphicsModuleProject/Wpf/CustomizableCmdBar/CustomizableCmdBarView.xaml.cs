/*
 * Builds a horizontal row of command buttons for an item that supplies commands. Initialization
 * wraps the item in a view model, fills it, and turns each entry of its CommandInputs into a
 * button bound to that entry's Command.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableCmdBar
{
    /// <summary>
    /// Interaction logic for CustomizableCmdBarView.xaml
    /// </summary>
    public partial class CustomizableCmdBarView : UserControl
    { 
        public CustomizableCmdBarView()
        {
            InitializeComponent();
        }

        public void Initialization<T>(T item) 
            where T : ITypeCommands
        {
            // Item is assigned before FillData runs, and CommandInputs is read only after both
            // steps.
            CustomizableCmdBarViewModel<T> vm = new CustomizableCmdBarViewModel<T>();
            vm.Item = item;
            vm.FillData();
            this.DataContext = vm;
            StackPanel sp = AssembleInputUnit(vm.CommandInputs);
            // Adds without clearing Root, so calling Initialization again appends a second row of
            // buttons.
            this.Root.Children.Add(sp);
        }
        private StackPanel AssembleInputUnit(ObservableCollection<ModelModuleProject.CommandInput> data)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };

            // The collection is walked once, so inputs added to it afterwards get no button.
            for (int i = 0; i < data.Count; i++)
            {
                // Button node
                Button btn = new Button();
                // Label is an enum, so its member name becomes the button text.
                btn.Content = data[i].Label.ToString();
                Binding cmdBinding = new Binding("Command");
                cmdBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // With the input itself as source, replacing its Command later updates the button
                // through the change notification that SetProperty raises.
                cmdBinding.Source = data[i];
                btn.SetBinding(Button.CommandProperty, cmdBinding);
                panel.Children.Add(btn);
                
            }
            return panel;
         
        }
    }
}
