/*
 * Builds a data-entry form at run time. It puts a generic view model holding the item and dialog
 * type into the DataContext, then picks a branch by which dialog-builder interface the item
 * implements. It walks that item's group descriptions and turns each one into a StackPanel
 * appended to Root. Each group is dispatched on its GroupControlType to a builder that lays out
 * labels, text boxes, date pickers, combo boxes, check boxes and radio-button option controls, all
 * bound through Binding objects carried by the descriptions. Static factory helpers create and
 * configure the single WPF controls. The DataContext must be set before building, because the
 * combo-box-with-dialog builders cast it back to the view model to reach their command lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Shapes;
using VELRATOR.GraphicsModuleProject.Wpf.CheckBoxControls;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableComboBox;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.ViewHelper;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using Unity;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    /// <summary>
    /// Interaction logic for CustomizableInputView.xaml
    /// </summary>
    public partial class CustomizableInputView : UserControl
    {
        /// <summary>
        /// Passed to every FilteredComboBox this view creates; only the three-argument
        /// Initialization assigns it, so the two-argument overload leaves whatever value it already
        /// held.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// Minimum width in device-independent units for label text blocks and single-line text
        /// controls, so labels and inputs line up in columns.
        /// </summary>
        private const int minWidth = 150;
        public CustomizableInputView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The DataContext is assigned before the controls are built because
        /// ComboBoxWithDialogControlTypeI1/I2/I3 cast DataContext to this exact generic view model
        /// type; building first would fail that cast.
        /// </summary>
        public void Initialization<T, I1, I2, I3>(T obj,DialogType dialogType, IUnityContainer container)
        {
            this.container = container;
            var ctx = new CustomizableInputViewModel<T, I1, I2, I3>();
            ctx.Item = obj;
            ctx.DialogType = dialogType;
            DataContext = ctx;

            // IDialogBuilder3 is tested first, then IDialogBuilder2, then IDialogBuilder, so an
            // item implementing several interfaces is built only by the first match; an item
            // implementing none gets an empty form.
            if (obj is IDialogBuilder3)
            {
                CreateControlsForIDialogBuilder3<T, I1, I2, I3>(ctx);
            }
            else if (obj is IDialogBuilder2)
            {
                CreateControlsForIDialogBuilder2<T, I1, I2, I3>(ctx);
            }
            else if (obj is IDialogBuilder)
            {
                CreateControlsForIDialogBuilder<T, I1, I2, I3>(ctx);
            }
        }

        /// <summary>
        /// Same flow as the three-argument overload, but it does not store a container, so filtered
        /// combo boxes receive the field's current value.
        /// </summary>
        public void Initialization<T, I1, I2, I3>(T obj, DialogType dialogType)
        {
            var ctx = new CustomizableInputViewModel<T, I1, I2, I3>();
            ctx.Item = obj;
            ctx.DialogType = dialogType;
            DataContext = ctx;

            if (obj is IDialogBuilder3)
            {
                CreateControlsForIDialogBuilder3<T, I1, I2, I3>(ctx);
            }
            else if (obj is IDialogBuilder2)
            {
                CreateControlsForIDialogBuilder2<T, I1, I2, I3>(ctx);
            }
            else if (obj is IDialogBuilder)
            {
                CreateControlsForIDialogBuilder<T, I1, I2, I3>(ctx);
            }
        }

        /// <summary>
        /// Uses the item's DialogInfo indexed by the view model's DialogType, so one item can
        /// describe different forms per dialog type; nothing is built if the dictionary, the entry
        /// for that type or its list is missing or empty.
        /// </summary>
        private void CreateControlsForIDialogBuilder3<T, I1, I2, I3>(CustomizableInputViewModel<T, I1, I2, I3> ctx)
        {
            var objectToCreateInteface3 = ctx.Item as IDialogBuilder3;
            // Conditions short-circuit left to right, so the indexer is only read once DialogInfo
            // is known to be non-null.
            if (objectToCreateInteface3 != null && objectToCreateInteface3.DialogInfo != null &&
                objectToCreateInteface3.DialogInfo[ctx.DialogType] != null &&
                objectToCreateInteface3.DialogInfo[ctx.DialogType].Count > 0)
            {
                // Panels are collected first and appended to Root afterwards, keeping the groups
                // in the order of DialogInfo.
                var panelList = new List<StackPanel>();
                foreach (var controlList in objectToCreateInteface3.DialogInfo[ctx.DialogType])
                {
                    var list = controlList;
                    // Only four group types are handled here; any other GroupControlType,
                    // including OptionsControl3 and OptionsControl4, is skipped without adding a
                    // panel.
                    switch (list.ControlType)
                    {
                        case GroupControlType.SingleControlList:
                            {
                                var controlsPanel = BuildSingleControlList<T, I1, I2, I3>(list);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.XamlCodeMix:
                            {
                                var controlsPanel = BuildSingleControlList2<T, I1, I2, I3>(list);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.OptionsControl2:
                            {
                                var controlsPanel = this.BuildOptionsCtr2<T, I1, I2, I3>(list);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.ConditionalCheckBox:
                        {
                            var controlsPanel = BuildConditionalCheckBox(list);
                            panelList.Add(controlsPanel);
                            break;
                        }
                    }
                }

                // Root is the container declared in the XAML; the panels stack in it in group
                // order.
                foreach (var item in panelList)
                {
                    Root.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// The guard tests the item's own DialogInfo, while the loop walks ctx.DialogInfo from the
        /// view model, so both must describe the same groups for the guard to mean anything.
        /// </summary>
        private void CreateControlsForIDialogBuilder2<T, I1, I2, I3>(CustomizableInputViewModel<T, I1, I2, I3> ctx)
        {
            var objectToCreateInteface2 = ctx.Item as IDialogBuilder2;
            if (objectToCreateInteface2 != null && objectToCreateInteface2.DialogInfo != null &&
                objectToCreateInteface2.DialogInfo.Count > 0)
            {

                // This branch is the only one that also handles OptionsControl3 and
                // OptionsControl4.
                var panelList = new List<StackPanel>();
                foreach (var controlList in ctx.DialogInfo)
                {
                    switch (controlList.ControlType)
                    {
                        case GroupControlType.SingleControlList:
                            {
                                var controlsPanel = this.BuildSingleControlList<T, I1, I2, I3>(controlList);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.XamlCodeMix:
                            {
                                var controlsPanel = BuildSingleControlList2<T, I1, I2, I3>(controlList);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.OptionsControl2:
                            {
                                var controlsPanel = this.BuildOptionsCtr2<T, I1, I2, I3>(controlList);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        // OptionsControl3 is laid out by BuildOptionsCtr3, which reads entries
                        // 0 to 6, so it needs at least seven entries.
                        case GroupControlType.OptionsControl3:
                            {
                                var controlsPanel = this.BuildOptionsCtr3<T, I1, I2, I3>(controlList);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        // BuildOptionsCtr4 reads entries 0 to 6 just like BuildOptionsCtr3, so
                        // this group also needs at least seven entries.
                        case GroupControlType.OptionsControl4:
                            {
                                var controlsPanel = BuildOptionsCtr4<T, I1, I2, I3>(controlList);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.ConditionalCheckBox:
                        {
                            var controlsPanel = BuildConditionalCheckBox(controlList);
                            panelList.Add(controlsPanel);
                            break;
                        }
                    }
                }

                foreach (var item in panelList)
                {
                    Root.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// Same dispatch as the IDialogBuilder3 branch, but it iterates ctx.DialogInfo as a plain
        /// list with no dialog-type index.
        /// </summary>
        private void CreateControlsForIDialogBuilder<T, I1, I2, I3>(CustomizableInputViewModel<T, I1, I2, I3> ctx)
        {
            var objectToCreateInteface = ctx.Item as IDialogBuilder;
            if (objectToCreateInteface != null && objectToCreateInteface.DialogInfo != null &&
                objectToCreateInteface.DialogInfo.Count > 0)
            {
                var panelList = new List<StackPanel>();
                foreach (var controlList in ctx.DialogInfo)
                {
                    var list = controlList;
                    switch (controlList.ControlType)
                    {
                        case GroupControlType.SingleControlList:
                            {
                                var controlsPanel = BuildSingleControlList<T, I1, I2, I3>(list);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.XamlCodeMix:
                            {
                                var controlsPanel = BuildSingleControlList2<T, I1, I2, I3>(list);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.OptionsControl2:
                            {
                                var controlsPanel = this.BuildOptionsCtr2<T, I1, I2, I3>(list);
                                panelList.Add(controlsPanel);
                                break;
                            }
                        case GroupControlType.ConditionalCheckBox:
                        {
                            var controlsPanel = BuildConditionalCheckBox(list);
                            panelList.Add(controlsPanel);
                            break;
                        } 
                    }
                }

                foreach (var item in panelList)
                {
                    Root.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// Produces one panel per group: an optional heading row and then one row per ControlInfo,
        /// stacked in the group's Orientation.
        /// </summary>
        private StackPanel BuildSingleControlList<T, I1, I2, I3>(ControlListInfo list)
        {
            var singleControlList = new StackPanel()
            {
                Orientation = list.Orientation,
                Margin = new Thickness(5, 5, 5, 5)
            };

            // The heading is added only when Label1 has visible text; it gets a fixed height of 25
            // and a small left margin.
            if (!String.IsNullOrWhiteSpace(list.Label1))
            {
                singleControlList.Children.Add(TextBlockCtr(null, list.Label1, minWidth, 25, -1, TextAlignment.Left, new Thickness(5, 0, 0, 0)));
            }

            foreach (var info in list.ControlList)
            {
                BuildControl<T, I1, I2, I3>(info, singleControlList);
            }

            return singleControlList;
        }

        /// <summary>
        /// Every row starts with the label text block, minimum width 150 and height 25, then the
        /// input chosen by ControlType. The row is added even when the type has no case here, in
        /// which case it holds only the label.
        /// </summary>
        private void BuildControl<T, I1, I2, I3>(ControlInfo info, StackPanel rootPanel)
        {
            var controlPanel = StackPanelCtr(Orientation.Horizontal, new Thickness(5, 5, 5, 5));
            controlPanel.Children.Add(TextBlockCtr(null, info.Label, minWidth, 25, -1, TextAlignment.Left));

            switch (info.ControlType)
            {
                case ControlType.TextBlock:
                    {
                        var textBlock = TextBlockCtr(info.Binding, null, minWidth, -1, -1, TextAlignment.Left);
                        controlPanel.Children.Add(textBlock);
                        break;
                    }
                case ControlType.TextBoxReadOnly:
                    {
                        var textBox = TextBoxCtr(info.Binding, null, minWidth, -1, -1, true, TextAlignment.Left);
                        controlPanel.Children.Add(textBox);
                        break;
                    }
                case ControlType.TextBox:
                    {
                        var textBox = TextBoxCtr(info.Binding, null, minWidth, -1, -1, false, TextAlignment.Left);
                        controlPanel.Children.Add(textBox);
                        break;
                    }
                case ControlType.MultilineTextBox:
                    {
                        // Multiline boxes ignore the shared minWidth and get a minimum width of
                        // 350 and a height of 500, with wrapping and a vertical scroll bar enabled
                        // in TextBoxCtr.
                        var textBox = TextBoxCtr(info.Binding, null, 350, 500, -1, false, TextAlignment.Left, new Thickness(),
                            true);
                        controlPanel.Children.Add(textBox);
                        break;
                    }
                case ControlType.DatePicker:
                    {
                        DatePickerControlType(info, controlPanel);
                        break;
                    }

                case ControlType.ComboBox:
                    {
                        ComboBoxControlType(info, controlPanel);
                        break;
                    }
                case ControlType.FilteredComboBox:
                    {
                        FilteredComboBoxControlType(info, controlPanel);
                        break;
                    }
                // The three ComboBoxWithDialog cases differ only in which generic argument (I1, I2
                // or I3) the description's DialogType must implement and which command list of the
                // view model they use.
                case ControlType.ComboBoxWithDialogI1:
                    {
                        this.ComboBoxWithDialogControlTypeI1<T, I1, I2, I3>(info, controlPanel);
                        break;
                    }
                case ControlType.ComboBoxWithDialogI2:
                    {
                        this.ComboBoxWithDialogControlTypeI2<T, I1, I2, I3>(info, controlPanel);
                        break;
                    }
                case ControlType.ComboBoxWithDialogI3:
                    {
                        this.ComboBoxWithDialogControlTypeI3<T, I1, I2, I3>(info, controlPanel);
                        break;
                    }
                case ControlType.CheckBox:
                    {
                        var checkBox = CheckBoxCtr(info.Binding);
                        controlPanel.Children.Add(checkBox);
                        break;
                    }
                // Read-only check boxes are three-state and cannot be clicked or focused; their
                // value still comes from the binding.
                case ControlType.CheckBoxReadOnly:
                    {
                        var checkBox = CheckBoxCtr(info.Binding, null, true, VerticalAlignment.Center, new Thickness(), true);
                        controlPanel.Children.Add(checkBox);
                        break;
                    }
                // Radio buttons with the same Group string exclude each other; SelectedInGroup
                // gives the initial checked state before the binding is attached.
                case ControlType.RadioButton:
                    {
                        var radioBtn = RadioBtnCtr(info.Binding, info.Group, info.SelectedInGroup);
                        controlPanel.Children.Add(radioBtn);
                        break;
                    }
                case ControlType.OptionsControl:
                    {
                        var ctrl = OptionsCtr(info.Label, info.Binding);
                        controlPanel.Children.Add(ctrl);
                        break;
                    }
            }

            rootPanel.Children.Add(controlPanel);
        }

        /// <summary>
        /// Lays out check boxes in columns of two. The first box of each pair is the switch, and
        /// the second, three-state box is only visible while the first is checked. An optional
        /// column on the left holds Label1 and Label2 as row captions.
        /// </summary>
        private StackPanel BuildConditionalCheckBox(ControlListInfo list)
        {
            var mainPanel = new StackPanel
            {
                Orientation = list.Orientation,
                Margin = new Thickness(5, 5, 5, 5)
            };

            // Both captions must be present; if either is blank no caption column is added at all.
            // The 30-unit top margin on the second caption lines it up with the lower check box.
            if (!String.IsNullOrWhiteSpace(list.Label1) && !String.IsNullOrWhiteSpace(list.Label2))
            {
                var panel2 = new StackPanel
                {
                    Orientation = Orientation.Vertical,
                    Margin = new Thickness(5, 5, 5, 5)
                };
                panel2.Children.Add(TextBlockCtr(null, list.Label1, minWidth, -1, -1, TextAlignment.Left, new Thickness(0, 0, 10, 0)));
                panel2.Children.Add(TextBlockCtr(null, list.Label2, minWidth, -1, -1, TextAlignment.Left, new Thickness(0, 30, 10, 0)));
                mainPanel.Children.Add(panel2);
            }

            // Steps by two and reads entries i and i+1, so ControlList must hold an even number of
            // entries. For example, four entries give two columns built from pairs (0,1) and
            // (2,3).
            for (var i = 0; i < list.ControlList.Count; i += 2)
            {
                var panel1 = new StackPanel
                {
                    Orientation = Orientation.Vertical,
                    Margin = new Thickness(5, 5, 5, 5)
                };
                var info1 = list.ControlList[i];
                var info2 = list.ControlList[i + 1];
                var checkBox1 = CheckBoxCtr(info1.Binding, "chck1");
                // The 20-unit top margin separates the dependent box from the switch above it.
                var checkBox2 = CheckBoxCtr(info2.Binding, "chck2", true, VerticalAlignment.Center, new Thickness(0, 20, 0, 0));
                // Binds the dependent box's Visibility to the switch's IsChecked.
                // BooleanToVisibilityConverter yields Visible for true and Collapsed otherwise, so
                // the dependent box takes no space while hidden.
                var binding = new Binding()
                {
                    Source = checkBox1,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new BooleanToVisibilityConverter(),
                    Path = new PropertyPath("IsChecked")
                };
                checkBox2.SetBinding(UIElement.VisibilityProperty, binding);

                // The column title is a read-only TextBox showing the switch's label, not a
                // TextBlock, so its text can be selected.
                panel1.Children.Add(new TextBox
                {
                    Text = info1.Label,
                    IsReadOnly = true,
                    Margin = new Thickness(0, 0, 10, 0)
                });
                panel1.Children.Add(checkBox1);
                panel1.Children.Add(checkBox2);
                mainPanel.Children.Add(panel1);
            }


            return mainPanel;
        }

        /// <summary>
        /// Unlike BuildSingleControlList, this adds no heading row and delegates each entry to
        /// BuildControl2, which produces rows without leading labels.
        /// </summary>
        private StackPanel BuildSingleControlList2<T, I1, I2, I3>(ControlListInfo list)
        {
            var singleControlList = new StackPanel()
            {
                Orientation = list.Orientation,
                Margin = new Thickness(5, 5, 5, 5)
            };

            foreach (var info in list.ControlList)
            {
                BuildControl2<T, I1, I2, I3>(info, singleControlList);
            }

            return singleControlList;
        }

        /// <summary>
        /// Only OptionsControl entries produce a control; any other type still adds an empty row
        /// panel to the group.
        /// </summary>
        private void BuildControl2<T, I1, I2, I3>(ControlInfo info, StackPanel rootPanel)
        {
            var controlPanel = StackPanelCtr(Orientation.Horizontal, new Thickness(5, 5, 5, 5));

            switch (info.ControlType)
            {
                case ControlType.OptionsControl:
                    {
                        var ctrl = OptionsCtr(info.Label, info.Binding);
                        controlPanel.Children.Add(ctrl);
                        break;
                    }
            }

            rootPanel.Children.Add(controlPanel);
        }

        /// <summary>
        /// Both radio buttons show the same label and both text boxes are bound through the same
        /// Binding object, so the two text boxes show and edit the same source value.
        /// </summary>
        private static ControlOnRadioBtn OptionsCtr(string label, Binding binding)
        {
            var ctrl = new ControlOnRadioBtn();
            ctrl.radioButton1.Content = label;
            ctrl.radioButton2.Content = label;
            ctrl.textBox1.SetBinding(TextBox.TextProperty, binding);
            ctrl.textBox2.SetBinding(TextBox.TextProperty, binding);
            return ctrl;
        }

        /// <summary>
        /// Needs at least four entries: 0 and 1 bind the IsChecked state of the two radio buttons,
        /// 2 fills panel1 with an I1 dialog combo box, and 3 fills panel2 with an I2 dialog combo
        /// box.
        /// </summary>
        private StackPanel BuildOptionsCtr2<T, I1, I2, I3>(ControlListInfo list)
        {
            var singleControlList = new StackPanel()
            {
                Orientation = list.Orientation,
                Margin = new Thickness(5, 5, 5, 5)
            };

            var ctrl = new ControlOnRadioBtn2();
            ctrl.radioButton1.Content = list.Label1;
            ctrl.radioButton2.Content = list.Label2;

            var info1 = list.ControlList[0];
            var info2 = list.ControlList[1];
            var info3 = list.ControlList[2];
            var info4 = list.ControlList[3];

            ctrl.radioButton1.SetBinding(ToggleButton.IsCheckedProperty, info1.Binding);
            ctrl.radioButton2.SetBinding(ToggleButton.IsCheckedProperty, info2.Binding);
            // The combo box and its button are added only if the description's DialogType
            // implements the matching interaction interface; otherwise the panel next to the radio
            // button stays empty.
            this.ComboBoxWithDialogControlTypeI1<T, I1, I2, I3>(info3, ctrl.panel1, new Thickness(5, 0, 0, 0));
            this.ComboBoxWithDialogControlTypeI2<T, I1, I2, I3>(info4, ctrl.panel2, new Thickness(5, 0, 0, 0));

            singleControlList.Children.Add(ctrl);

            return singleControlList;
        }

        /// <summary>
        /// Reads entries 0 to 6. Entries 5 and 6 drive the two main radio buttons. Entry 0 becomes
        /// a label and plain combo box in panel1. Entries 1 and 2 become labelled date pickers on
        /// the first row of panel2, and entries 3 and 4 become labelled radio buttons on the second
        /// row.
        /// </summary>
        private StackPanel BuildOptionsCtr3<T, I1, I2, I3>(ControlListInfo list)
        {
            var singleControlList = new StackPanel()
            {
                Orientation = list.Orientation,
                Margin = new Thickness(5, 5, 5, 5)
            };

            // One shared margin, 10 left and 20 above and below, spaces every label and input in
            // this layout.
            var margin1 = new Thickness(10, 20, 0, 20);
            var ctrl = new ControlOnRadioBtn2();
            ctrl.radioButton1.Content = list.Label1;
            ctrl.radioButton2.Content = list.Label2;

            var info5 = list.ControlList[5];
            var info6 = list.ControlList[6];
            ctrl.radioButton1.IsChecked = info5.SelectedInGroup;
            ctrl.radioButton2.IsChecked = info6.SelectedInGroup;
            ctrl.radioButton1.SetBinding(ToggleButton.IsCheckedProperty, info5.Binding);
            ctrl.radioButton2.SetBinding(ToggleButton.IsCheckedProperty, info6.Binding);

            // The variable named info7 holds entry 4, not entry 7; it feeds the second radio
            // button on the lower row.
            var info1 = list.ControlList[0];
            var info2 = list.ControlList[1];
            var info3 = list.ControlList[2];
            var info4 = list.ControlList[3];
            var info7 = list.ControlList[4];
            var label1 = new Label()
            {
                Content = info1.Label,
                Margin = margin1
            };
            ctrl.panel1.Children.Add(label1);
            // ComboBoxControlType gives this combo box a minimum width of 150 and a height of 25
            // with no margin, unlike the labels around it.
            ComboBoxControlType(info1, ctrl.panel1);


            // panel2 is switched to vertical so that the two horizontal sub-panels created next
            // stack as rows.
            ctrl.panel2.Orientation = Orientation.Vertical;
            var panel1 = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };
            var panel2 = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };
            ctrl.panel2.Children.Add(panel1);
            ctrl.panel2.Children.Add(panel2);

            var label2 = new Label()
            {
                Content = info2.Label,
                Margin = margin1
            };
            panel1.Children.Add(label2);
            DatePickerControlType(info2, panel1, margin1);

            var label3 = new Label()
            {
                Content = info3.Label,
                Margin = margin1
            };
            panel1.Children.Add(label3);
            DatePickerControlType(info3, panel1, margin1);

            var label4 = new Label()
            {
                Content = info4.Label,
                Margin = margin1
            };

            var label7 = new Label()
            {
                Content = info7.Label,
                Margin = margin1
            };

            // Entries 3 and 4 become radio buttons; if their Group strings match, they exclude
            // each other.
            panel2.Children.Add(label4);
            var radioBtn2 = RadioBtnCtr(info4.Binding, info4.Group, info4.SelectedInGroup, false, VerticalAlignment.Center, margin1);
            panel2.Children.Add(radioBtn2);

            panel2.Children.Add(label7);
            var radioBtn3 = RadioBtnCtr(info7.Binding, info7.Group, info7.SelectedInGroup, false, VerticalAlignment.Center, margin1);
            panel2.Children.Add(radioBtn3);

            singleControlList.Children.Add(ctrl);
            return singleControlList;
        }

        /// <summary>
        /// Same entry layout and index requirements as BuildOptionsCtr3; the difference is that the
        /// host control is ControlOnRadioBtn3 instead of ControlOnRadioBtn2.
        /// </summary>
        private StackPanel BuildOptionsCtr4<T, I1, I2, I3>(ControlListInfo list)
        {
            var singleControlList = new StackPanel()
            {
                Orientation = list.Orientation,
                Margin = new Thickness(5, 5, 5, 5)
            };

            var margin1 = new Thickness(10, 20, 0, 20);
            var ctrl = new ControlOnRadioBtn3();
            ctrl.radioButton1.Content = list.Label1;
            ctrl.radioButton2.Content = list.Label2;

            var info5 = list.ControlList[5];
            var info6 = list.ControlList[6];
            ctrl.radioButton1.IsChecked = info5.SelectedInGroup;
            ctrl.radioButton2.IsChecked = info6.SelectedInGroup;
            ctrl.radioButton1.SetBinding(ToggleButton.IsCheckedProperty, info5.Binding);
            ctrl.radioButton2.SetBinding(ToggleButton.IsCheckedProperty, info6.Binding);

            var info1 = list.ControlList[0];
            var info2 = list.ControlList[1];
            var info3 = list.ControlList[2];
            var info4 = list.ControlList[3];
            var info7 = list.ControlList[4];
            var label1 = new Label()
            {
                Content = info1.Label,
                Margin = margin1
            };
            ctrl.panel1.Children.Add(label1);
            ComboBoxControlType(info1, ctrl.panel1);


            ctrl.panel2.Orientation = Orientation.Vertical;
            var panel1 = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };
            var panel2 = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };
            ctrl.panel2.Children.Add(panel1);
            ctrl.panel2.Children.Add(panel2);

            var label2 = new Label()
            {
                Content = info2.Label,
                Margin = margin1
            };
            panel1.Children.Add(label2);
            DatePickerControlType(info2, panel1, margin1);

            var label3 = new Label()
            {
                Content = info3.Label,
                Margin = margin1
            };
            panel1.Children.Add(label3);
            DatePickerControlType(info3, panel1, margin1);

            var label4 = new Label()
            {
                Content = info4.Label,
                Margin = margin1
            };

            var label7 = new Label()
            {
                Content = info7.Label,
                Margin = margin1
            };

            panel2.Children.Add(label4);
            var radioBtn2 = RadioBtnCtr(info4.Binding, info4.Group, info4.SelectedInGroup, false, VerticalAlignment.Center, margin1);
            panel2.Children.Add(radioBtn2);

            panel2.Children.Add(label7);
            var radioBtn3 = RadioBtnCtr(info7.Binding, info7.Group, info7.SelectedInGroup, false, VerticalAlignment.Center, margin1);
            panel2.Children.Add(radioBtn3);

            singleControlList.Children.Add(ctrl);
            return singleControlList;
        }

        /// <summary>
        /// The default Thickness is all zeros, so callers that omit the margin get none.
        /// </summary>
        private static StackPanel StackPanelCtr(Orientation o, Thickness th = new Thickness())
        {
            return new StackPanel()
            {
                Orientation = o,
                Margin = th
            };
        }

        /// <summary>
        /// For the numeric size arguments, a negative value means leave the WPF default; for
        /// example, minw 150 with h -1 sets only MinWidth. When a binding is given it wins and the
        /// literal text is ignored.
        /// </summary>
        private static TextBlock TextBlockCtr(Binding binding, string text = null, int minw = -1, int h = -1, int w = -1,
            TextAlignment tAl = TextAlignment.Left, Thickness th = new Thickness())
        {
            var ctrl = new TextBlock();
            ctrl.TextAlignment = tAl;
            ctrl.Margin = th;
            if (minw >= 0)
            {
                ctrl.MinWidth = minw;
            }
            if (w >= 0)
            {
                ctrl.Width = w;
            }

            if (h >= 0)
            {
                ctrl.Height = h;
            }

            if (binding != null)
            {
                ctrl.SetBinding(TextBlock.TextProperty, binding);
            }

            // Whitespace-only text is not applied, so the block stays empty rather than showing
            // spaces.
            if (!String.IsNullOrWhiteSpace(text) && binding == null)
            {
                ctrl.Text = text;
            }
            return ctrl;
        }

        /// <summary>
        /// Same size and text rules as TextBlockCtr. The multiline flag enables Enter for new
        /// lines, word wrapping and an automatic vertical scroll bar.
        /// </summary>
        private static TextBox TextBoxCtr(Binding binding, string text = null, int minw = -1, int h = -1, int w = -1, bool readOnly = false, TextAlignment tAl = TextAlignment.Left,
            Thickness th = new Thickness(), bool multiline = false)
        {
            var ctrl = new TextBox();
            ctrl.IsReadOnly = readOnly;
            ctrl.TextAlignment = tAl;
            ctrl.Margin = th;

            if (multiline)
            {
                ctrl.AcceptsReturn = true;
                ctrl.TextWrapping = TextWrapping.Wrap;
                ctrl.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }

            if (minw >= 0)
            {
                ctrl.MinWidth = minw;
            }
            if (w >= 0)
            {
                ctrl.Width = w;
            }

            if (h >= 0)
            {
                ctrl.Height = h;
            }

            if (binding != null)
            {
                ctrl.SetBinding(TextBox.TextProperty, binding);
            }

            if (!String.IsNullOrWhiteSpace(text) && binding == null)
            {
                ctrl.Text = text;
            }
            return ctrl;
        }

        /// <summary>
        /// Creates a button with an optional command; negative sizes leave the defaults, and no
        /// command parameter is set.
        /// </summary>
        private static Button ButtonCtr<TT>(DelegateCommand<TT> cmd, string label, int minw = -1, int h = -1, int w = -1, Thickness th = new Thickness())
        {
            var ctrl = new Button();
            ctrl.Content = label;
            ctrl.Margin = th;
            if (minw >= 0)
            {
                ctrl.MinWidth = minw;
            }
            if (w >= 0)
            {
                ctrl.Width = w;
            }

            if (h >= 0)
            {
                ctrl.Height = h;
            }

            if (cmd != null)
            {
                ctrl.Command = cmd;
            }

            return ctrl;
        }

        /// <summary>
        /// The command parameter is assigned only together with a non-null command; with a null
        /// command the button has neither.
        /// </summary>
        private static Button ButtonCtr<TT>(DelegateCommand<TT> cmd, object cmdParam, string label, int minw = -1, int h = -1, int w = -1, Thickness th = new Thickness())
        {
            var ctrl = new Button();
            ctrl.Content = label;
            ctrl.Margin = th;
            if (minw >= 0)
            {
                ctrl.MinWidth = minw;
            }
            if (w >= 0)
            {
                ctrl.Width = w;
            }

            if (h >= 0)
            {
                ctrl.Height = h;
            }

            if (cmd != null)
            {
                ctrl.Command = cmd;
                ctrl.CommandParameter = cmdParam;
            }

            return ctrl;
        }

        /// <summary>
        /// The binding targets SelectedDate, so the bound source needs to accept a nullable date; a
        /// negative width keeps the automatic width.
        /// </summary>
        private static DatePicker DatePickerCtr(Binding binding, int w = -1, Thickness th = new Thickness())
        {
            var ctrl = new DatePicker{ Margin = th };
            if (w >= 0)
            {
                ctrl.Width = w;
            }
            ctrl.SetBinding(DatePicker.SelectedDateProperty, binding);
            return ctrl;
        }

        /// <summary>
        /// Generic factory constrained to ComboBox subclasses with a parameterless constructor.
        /// Bindings are attached only when T is exactly FilteredComboBox or ComboBox; for any other
        /// subclass the returned control has neither selection nor items bound.
        /// </summary>
        private static T ComboBoxCtr<T>(Binding binding, Binding sourceBinding, int minw = -1, int h = -1, int w = -1, bool editable = false, bool searchEn = false) where T : ComboBox, new()
        {
            T ctrl = new T();
            if (minw >= 0)
            {
                ctrl.MinWidth = minw;
            }

            if (h >= 0)
            {
                ctrl.Height = h;
            }

            if (w >= 0)
            {
                ctrl.Width = w;
            }

            ctrl.IsEditable = editable;

            ctrl.IsTextSearchEnabled = searchEn;

            if (typeof(T) == typeof(FilteredComboBox))
            {
                ctrl.SetBinding(ComboBox.SelectedItemProperty, binding);
                ctrl.SetBinding(ComboBox.ItemsSourceProperty, sourceBinding);
            }
            else if (typeof(T) == typeof(ComboBox))
            {
                ctrl.SetBinding(ComboBox.SelectedItemProperty, binding);
                ctrl.SetBinding(ComboBox.ItemsSourceProperty, sourceBinding);
            }

            return ctrl;
        }

        /// <summary>
        /// The name argument sets the element Name, as BuildConditionalCheckBox does with "chck1"
        /// and "chck2".
        /// </summary>
        private static CheckBox CheckBoxCtr(Binding binding, string name = null, bool isThreeState = false, VerticalAlignment valigment = VerticalAlignment.Center, Thickness t = new Thickness(), bool readOnly = false)
        {
            var ctrl = new CheckBox();
            // Setting both IsHitTestVisible and IsEnabled to false blocks mouse clicks and
            // keyboard toggling, while the bound value still shows.
            if (readOnly)
            {
                ctrl.IsHitTestVisible = false;
                ctrl.IsEnabled = false;
            }

            if (name != null)
            {
                ctrl.Name = name;
            }
            ctrl.IsThreeState = isThreeState;
            ctrl.VerticalAlignment = valigment;
            ctrl.Margin = t;
            ctrl.SetBinding(CheckBox.IsCheckedProperty, binding);
            return ctrl;
        }

        /// <summary>
        /// GroupName is set only when given; without it, WPF groups radio buttons by their shared
        /// parent panel.
        /// </summary>
        private static RadioButton RadioBtnCtr(Binding binding, string groupName = null, bool selected = false, bool isThreeState = false, VerticalAlignment valigment = VerticalAlignment.Center, Thickness th = new Thickness())
        {
            var ctrl = new RadioButton{Margin = th};
            ctrl.VerticalAlignment = valigment;
            ctrl.IsThreeState = isThreeState;

            if (groupName != null)
            {
                ctrl.GroupName = groupName;
            }
            ctrl.IsChecked = selected;
            ctrl.SetBinding(ToggleButton.IsCheckedProperty, binding);
            return ctrl;
        }

        /// <summary>
        /// Non-generic variant that always binds SelectedItem and ItemsSource; ComboBoxControlType
        /// uses this overload.
        /// </summary>
        private static ComboBox ComboBoxCtr(Binding binding, Binding sourceBinding, int minw = -1, int h = -1, int w = -1, bool editable = false, bool searchEn = false)
        {
            ComboBox ctrl = new ComboBox();
            if (minw >= 0)
            {
                ctrl.MinWidth = minw;
            }

            if (h >= 0)
            {
                ctrl.Height = h;
            }

            if (w >= 0)
            {
                ctrl.Width = w;
            }

            ctrl.IsEditable = editable;

            ctrl.IsTextSearchEnabled = searchEn;

            ctrl.SetBinding(ComboBox.SelectedItemProperty, binding);
            ctrl.SetBinding(ComboBox.ItemsSourceProperty, sourceBinding);

            return ctrl;
        }

        /// <summary>
        /// Builds a FilteredComboBox from the stored container and the description's ControlId. It
        /// is editable by default and binds SelectedItem to the value and ItemsSource to the source
        /// list.
        /// </summary>
        private FilteredComboBox FilteredComboBoxCtr(string filterId, Binding binding, Binding sourceBinding, int minw = -1, int h = -1, int w = -1, 
            Thickness th = new Thickness(), bool editable = true, bool searchEn = false)
        {
            FilteredComboBox ctrl = new FilteredComboBox(container, filterId);
            if (minw >= 0)
            {
                ctrl.MinWidth = minw;
            }

            if (h >= 0)
            {
                ctrl.Height = h;
            }

            if (w >= 0)
            {
                ctrl.Width = w;
            }

            // Turned off so the selection does not follow the current item of the shared
            // collection view; otherwise two combo boxes over the same source would change each
            // other.
            ctrl.IsSynchronizedWithCurrentItem = false;

            ctrl.IsEditable = editable;

            ctrl.IsTextSearchEnabled = searchEn;

            ctrl.SetBinding(ComboBox.SelectedItemProperty, binding);
            ctrl.SetBinding(ComboBox.ItemsSourceProperty, sourceBinding);
            ctrl.Margin = th;
            return ctrl;
        }

        /// <summary>
        /// Adds a date picker with automatic width and the given margin to the panel; the caller
        /// supplies any label.
        /// </summary>
        private static void DatePickerControlType(ControlInfo info, StackPanel panel, Thickness th = new Thickness())
        {
            var datePicker = DatePickerCtr(info.Binding, -1, th);
            panel.Children.Add(datePicker);
        }

        /// <summary>
        /// Fixed size: minimum width 150 and height 25, not editable, text search off.
        /// </summary>
        private static void ComboBoxControlType(ControlInfo info, StackPanel panel)
        {
            var comboBox = ComboBoxCtr(info.Binding, info.SourceBinding, 150, 25, -1, false, false);
            panel.Children.Add(comboBox);
        }

        /// <summary>
        /// Same fixed size as ComboBoxControlType, but editable and filtered through the container
        /// and ControlId.
        /// </summary>
        private void FilteredComboBoxControlType(ControlInfo info, StackPanel panel, Thickness th = new Thickness())
        {
            var comboBox = FilteredComboBoxCtr(info.ControlId, info.Binding, info.SourceBinding, 150, 25, -1, th, true, false);
            panel.Children.Add(comboBox);
        }

        /// <summary>
        /// Adds a filtered combo box followed by a button bound to the first command of the view
        /// model's CommandsI1, with the description's DialogObject as the command parameter. The
        /// combo box is created first but added only inside the type check, so a non-matching
        /// DialogType leaves the panel unchanged.
        /// </summary>
        private void ComboBoxWithDialogControlTypeI1<T, I1, I2, I3>(ControlInfo info, StackPanel panel, Thickness th = new Thickness())
        {
            var comboBox = FilteredComboBoxCtr(info.ControlId, info.Binding, info.SourceBinding, 150, 25, -1, th, true, false);
            Button button = null;
            if (info.DialogType is IInteractions<I1>)
            {
                var dialogType = info.DialogType as IInteractions<I1>;
                // This cast requires DataContext to have been set by Initialization with the same
                // four type arguments.
                var context = (CustomizableInputViewModel<T, I1, I2, I3>)DataContext;

                // The setup call receives the view model's CommandsI1 list, which must hold at
                // least one command once it returns, since index 0 is read next.
                InteractionBuilder.SetupMasterInteractions<I1>(context.CommandsI1, dialogType, this);
                button = ButtonCtr(context.CommandsI1[0], info.DialogObject, "Nowy", -1, 25);
                panel.Children.Add(comboBox);
                panel.Children.Add(button);
            }
        }

        /// <summary>
        /// Same as the I1 variant, using IInteractions&lt;I2&gt; and the view model's CommandsI2
        /// list.
        /// </summary>
        private void ComboBoxWithDialogControlTypeI2<T, I1, I2, I3>(ControlInfo info, StackPanel panel, Thickness th = new Thickness())
        {
            var comboBox = FilteredComboBoxCtr(info.ControlId, info.Binding, info.SourceBinding, 150, 25, -1, th, true, false);
            Button button = null;
            if (info.DialogType is IInteractions<I2>)
            {
                var dialogType = info.DialogType as IInteractions<I2>;
                var context = (CustomizableInputViewModel<T, I1, I2, I3>)DataContext;

                InteractionBuilder.SetupMasterInteractions<I2>(context.CommandsI2, dialogType, this);
                button = ButtonCtr(context.CommandsI2[0], info.DialogObject, "Nowy", -1, 25);
                panel.Children.Add(comboBox);
                panel.Children.Add(button);
            }
        }

        /// <summary>
        /// Same as the I1 variant, using IInteractions&lt;I3&gt; and the view model's CommandsI3
        /// list.
        /// </summary>
        private void ComboBoxWithDialogControlTypeI3<T, I1, I2, I3>(ControlInfo info, StackPanel panel, Thickness th = new Thickness())
        {
            var comboBox = FilteredComboBoxCtr(info.ControlId, info.Binding, info.SourceBinding, 150, 25, -1, th, true, false);
            Button button = null;
            if (info.DialogType is IInteractions<I3>)
            {
                var dialogType = info.DialogType as IInteractions<I3>;
                var context = (CustomizableInputViewModel<T, I1, I2, I3>)DataContext;

                InteractionBuilder.SetupMasterInteractions<I3>(context.CommandsI3, dialogType, this);
                button = ButtonCtr(context.CommandsI3[0], info.DialogObject, "Nowy", -1, 25);
                panel.Children.Add(comboBox);
                panel.Children.Add(button);
            }
        }
    }
}
