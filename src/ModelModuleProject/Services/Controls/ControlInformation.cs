/*
 * Builds ControlInfo descriptors that pair a label, a control type and a WPF Binding, so the UI
 * can build an input control for one property. Each label comes from the caller's dictionary and
 * is usually looked up by the same key as the binding path. A key that is missing from the
 * dictionary throws KeyNotFoundException. ControlInfoHelper fixes the control type in each method.
 * ControlInfoHelper2 takes the control type as an argument and can also carry a dialog type, a
 * dialog object and a control id. Every binding uses UpdateSourceTrigger.PropertyChanged, so edits
 * reach the source object on each change.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;

using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using VELRATOR.GraphicsModuleProject;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows;

namespace VELRATOR.ModelModuleProject.Services.Controls
{
    public class ControlInfoHelper
    {
        /// <summary>
        /// Mode is set to OneWay, so values flow from objRef to the control but edits never write
        /// back. This differs from the other builders, which keep WPF's default mode.
        /// </summary>
        public ControlInfo TextReadOnlyDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = ControlType.TextBoxReadOnly,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef,
                    Mode = BindingMode.OneWay
                }
            };
        }

        public ControlInfo TextDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = ControlType.TextBox,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }

        public ControlInfo CheckBoxDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = ControlType.CheckBox,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }

        /// <summary>
        /// The label is looked up by the binding path bind. Group and SelectedInGroup are stored as
        /// given, for whatever builds the radio buttons to group them and set the starting choice.
        /// </summary>
        public ControlInfo RadioButtonDialogInfo<T>(Dictionary<string, string> label, string group, bool selected, string bind, T objRef)
        {
            return new ControlInfo
            {
                Label = label[bind],
                ControlType = ControlType.RadioButton,
                Binding = new Binding(bind)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
 
                Group = group,
                SelectedInGroup = selected,
            };
        }

        /// <summary>
        /// Builds a radio button with no Label and no Group. Only the binding and the selected flag
        /// are set, so callers that need a caption or grouping must use RadioButtonDialogInfo.
        /// </summary>
        public ControlInfo RadioButtonBindingInfo<T>(bool selected, string bind, T objRef)
        {
            return new ControlInfo
            {
               
                ControlType = ControlType.RadioButton,
                Binding = new Binding(bind)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
               
                SelectedInGroup = selected,
               
            };
        }


        /// <summary>
        /// The binding path is key1 + "." + labelkey2, which reaches a property of a nested object.
        /// For example, "Owner" and "Active" give "Owner.Active". The label is looked up by
        /// labelkey2 only.
        /// </summary>
        public ControlInfo CheckBoxDialogInfo<T>(Dictionary<string, string> label, string key1, string labelkey2, T objRef)
        {
            return new ControlInfo
            {
                Label = label[labelkey2],
                ControlType = ControlType.CheckBox,
                Binding = new Binding(key1 + "." + labelkey2)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }
        public ControlInfo DatePickerDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = ControlType.DatePicker,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }


        /// <summary>
        /// Binding holds the selected value on objRef. SourceBinding has an empty path, so it binds
        /// to the list object itself, which becomes the choices. A plain List raises no change
        /// events, so items added after binding may not appear.
        /// </summary>
        public ControlInfo RelationDialogInfo<T, D>(Dictionary<string, string> label, string key, T objRef, List<D> dictionary)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = ControlType.ComboBox,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
                SourceBinding = new Binding("")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = dictionary
                }
            };
        }


        /// <summary>
        /// Same as the List overload, but an ObservableCollection raises change notifications, so a
        /// bound item list can follow later adds and removes.
        /// </summary>
        public ControlInfo RelationDialogInfo<T, D>(Dictionary<string, string> label, string key, T objRef, ObservableCollection<D> dictionary)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = ControlType.ComboBox,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
                SourceBinding = new Binding("")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = dictionary
                }
            };
        }

        /// <summary>
        /// Binds the selection to the nested path key1 + "." + key2, and looks up the label by key2
        /// alone.
        /// </summary>
        public ControlInfo RelationDialogInfo2<T, D>(Dictionary<string, string> label, string key1, string key2, T objRef, List<D> dictionary)
        {
            return new ControlInfo
            {
                Label = label[key2],
                ControlType = ControlType.ComboBox,
                Binding = new Binding(key1 + "." + key2)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
                SourceBinding = new Binding("")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = dictionary
                }
            };
        }

    }


    /// <summary>
    /// Generic version of the builders above. The caller chooses the ControlType, so one method can
    /// serve several kinds of control.
    /// </summary>
    public class ControlInfoHelper2
    {
        /// <summary>
        /// The control type passed in is stored as given. Nothing checks that it suits a text
        /// binding.
        /// </summary>
        public ControlInfo TextBinding<T>(ControlType type, Dictionary<string, string> label, string key, T objRef)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = type,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }

        /// <summary>
        /// DialogType is stored unchanged for the caller to use. The new() constraint limits which
        /// types callers may pass for T, but the body never creates a T.
        /// </summary>
        public ControlInfo ComboBoxBinding<T, D>(Dictionary<string, string> label, string key, T objRef, List<D> dictionary, object dialogType, ControlType type) where T : new()
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = type,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
                SourceBinding = new Binding("")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = dictionary
                },
                DialogType = dialogType
            };
        }



        public ControlInfo ComboBoxBinding<T, D>(Dictionary<string, string> label, string key, T objRef, ObservableCollection<D> dictionary, object dialogType, ControlType type) where T : new()
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = type,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
                SourceBinding = new Binding("")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = dictionary
                },
                DialogType = dialogType
            };
        }



        /// <summary>
        /// Adds DialogObject and ControlId to the ObservableCollection version, so a caller can
        /// later find this control by id and reach the object tied to its dialog.
        /// </summary>
        public ControlInfo ComboBoxBinding<T, D>(Dictionary<string, string> label, string key, T objRef, ObservableCollection<D> dictionary, object dialogType, ControlType type,
             object dialogsObject, string controlId)  where T : new()
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = type,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                },
                SourceBinding = new Binding("")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = dictionary
                },
                DialogType = dialogType,
                DialogObject = dialogsObject,
                ControlId = controlId
            };
        }

        /// <summary>
        /// Takes an ICollectionView as the item source, so any sorting, filtering or grouping
        /// already set on that view shows up in the combo box.
        /// </summary>
        public ControlInfo ComboBoxViewBinding<T>(Dictionary<string, string> label, string key, T objRef, 
            ICollectionView dictionary, object dialogType, ControlType type,
           object dialogsObject, string controlId) where T : new()
        {
     


            // If building the descriptor throws, for example because the label key is missing, the
            // error is shown in a message box and null is returned. Callers must therefore handle
            // a null result.
            try
            {
                return new ControlInfo
                {
                    Label = label[key],
                    ControlType = type,
                    Binding = new Binding(key)
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = objRef
                    },
                    SourceBinding = new Binding("")
                    {
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Source = dictionary
                    },

                    DialogType = dialogType,
                    DialogObject = dialogsObject,
                    ControlId = controlId
                };
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Matches TextBinding. The name only tells callers what kind of control to expect, and the
        /// type passed in is used as it is.
        /// </summary>
        public ControlInfo CheckBoxBinding<T>(Dictionary<string, string> label, string key, T objRef, ControlType type)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = type,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }

        /// <summary>
        /// The only builder in ControlInfoHelper2 that sets Mode. The others use the target
        /// property's default mode.
        /// </summary>
        public ControlInfo StandardBinding<T>(Dictionary<string, string> label, string key, T objRef, BindingMode mode, ControlType type)
        {
            return new ControlInfo
            {
                Label = label[key],
                ControlType = type,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef,
                    Mode = mode
                }
            };
        }
    }



}
