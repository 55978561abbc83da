/*
 * Base class for database model entities that supplies a shared UI-refresh command and helpers for
 * turning entity values into text and dialog controls. The static constructor builds the helpers,
 * the refresh command and the refreshInfo entry once for all subclasses. The refresh command moves
 * onto the WPF dispatcher and awaits RefreshUI on each object listed in the first CommandInput it
 * receives. The Append helpers add "label: value, " pieces to a StringBuilder. The DialogInfo
 * builders pair a label from the dictionary with a two-way-updating Binding whose path is the
 * given key and whose source is the given object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.ModelModuleProject.Services.Controls;
using Prism.Commands;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    /// <summary>
    /// Model bazodanowy aplikacji
    /// </summary>
    public class CommonModelImp
    {
        /// <summary>
        /// Static, so one instance is shared by every subclass; its RefreshObj list starts empty.
        /// </summary>
        protected static CommandInput refreshInfo;
        protected static ControlInfoHelper ControlInfoHelper;
        protected static ResourceHelper ResourceHelper;

        [NotMapped]
        public static AwaitableDelegateCommand<List<CommandInput>> RefreshUICommand;


        /// <summary>
        /// Runs once, before the first use of the class, so RefreshUICommand is ready before any
        /// subclass touches it.
        /// </summary>
        static CommonModelImp()
        {
            ControlInfoHelper = new ControlInfoHelper();
            ResourceHelper = new ResourceHelper();

            // CanRefreshUI always returns true, so the command is never disabled.
            RefreshUICommand = new AwaitableDelegateCommand<List<CommandInput>>(RefreshUIAsync, CanRefreshUI);

            refreshInfo = new CommandInput
            {
                Label = CommandsEnum.RefreshUI,
                Command = RefreshUICommand,
                RefreshObj = new List<IRefreshUI>()
            };
        }

        private static bool CanRefreshUI(List<CommandInput> cmds)
        {
            return true;
        }

        /// <summary>
        /// Invoke returns the Task from the async lambda, and awaiting it waits until every refresh
        /// has finished. Any exception, including a bad list or index, is shown in a message box
        /// rather than passed to the caller.
        /// </summary>
        private static async Task RefreshUIAsync(List<CommandInput> cmds)
        {
            try
            {
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    await RefreshUIAfterCmdAsync(cmds, 0);
                });
            }
            catch(Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Only the entry at cmdIndex is refreshed; a null RefreshObj is skipped. Objects are
        /// refreshed one after another in list order, each awaited before the next starts. An index
        /// outside the list throws.
        /// </summary>
        protected static async Task RefreshUIAfterCmdAsync(List<CommandInput> cmds, int cmdIndex)
        {
            if (cmds[cmdIndex].RefreshObj != null)
            foreach (var ui in cmds[cmdIndex].RefreshObj)
            {
                await ui.RefreshUI();
            }
        }

        /// <summary>
        /// The id uses the label stored under key + "Id". For example, key "Client" with id 5 adds
        /// the label stored under "ClientId", then ": 5, ". The object part uses its ToString(). A
        /// missing label key is caught here and shown with the key name.
        /// </summary>
        protected void AppendRelation<T>(Dictionary<string, string> label, string key, StringBuilder sb, int? id, T obj, bool withId = true)
        {
            try
            {
                if (withId && id.HasValue)
                    sb.AppendFormat("{0}: {1}, ", label[key + "Id"], id);

                if (obj!=null)
                {
                    sb.AppendFormat("{0}: {1}, ", label[key], obj);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Klucz:" + key + Environment.NewLine + e.ToString());
            }
        }

        /// <summary>
        /// Null, empty or whitespace-only strings add nothing. Unlike AppendRelation, a missing
        /// label key throws out of this method.
        /// </summary>
        protected void AppendString(Dictionary<string, string> label, string key, StringBuilder sb, string str)
        {
            if (!string.IsNullOrWhiteSpace(str))
            {
                sb.AppendFormat("{0}: {1}, ", label[key], str);
            }
        }

        /// <summary>
        /// Always appended, even for zero, since an int has no "missing" state.
        /// </summary>
        protected void AppendInt(Dictionary<string, string> label, string key, StringBuilder sb, int integer)
        {
            sb.AppendFormat("{0}: {1}, ", label[key], integer);
        }

        protected void AppendInt(Dictionary<string, string> label, string key, StringBuilder sb, long integer)
        {
            sb.AppendFormat("{0}: {1}, ", label[key], integer);
        }

        /// <summary>
        /// Only adds text when the nullable holds a value; null adds nothing.
        /// </summary>
        protected void AppendNullable<T>(Dictionary<string, string> label, string key, StringBuilder sb, T? nullable) where T:struct 
        {
            if (nullable.HasValue)
            {
                sb.AppendFormat("{0}: {1}, ", label[key], nullable.Value);
            }
        }

        /// <summary>
        /// The key is used both to look up the label and as the binding path, so the label
        /// dictionary key must match the property name on objRef. PropertyChanged writes each edit
        /// back to the source at once.
        /// </summary>
        public DialogInfo TextReadOnlyDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new DialogInfo
            {
                Label = label[key],
                ControlType = ControlType.TextBoxReadOnly,
                Binding = new Binding(key)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }

        public DialogInfo TextDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new DialogInfo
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

        public DialogInfo CheckBoxDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new DialogInfo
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
        /// Builds a nested path, so key1 "Options" with labelkey2 "Active" binds to
        /// "Options.Active", while the label comes from labelkey2 alone.
        /// </summary>
        public DialogInfo CheckBoxDialogInfo<T>(Dictionary<string, string> label, string key1, string labelkey2, T objRef)
        {
            return new DialogInfo
            {
                Label = label[labelkey2],
                ControlType = ControlType.CheckBox,
                Binding = new Binding(key1 + "."+ labelkey2)
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = objRef
                }
            };
        }

        public DialogInfo DatePickerDialogInfo<T>(Dictionary<string, string> label, string key, T objRef)
        {
            return new DialogInfo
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
        /// The empty-path SourceBinding binds to the list itself, giving the combo box its items
        /// while Binding holds the selected value.
        /// </summary>
        public DialogInfo RelationDialogInfo<T,D>(Dictionary<string, string> label, string key, T objRef, List<D> dictionary)
        {
            return new DialogInfo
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
        /// Same as the List overload, but the items source is an ObservableCollection.
        /// </summary>
        public DialogInfo RelationDialogInfo<T, D>(Dictionary<string, string> label, string key, T objRef, System.Collections.ObjectModel.ObservableCollection<D> dictionary)
        {
            return new DialogInfo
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
        /// Merges two optional states. If the two values differ, the result is s1. If only one has
        /// a value, that value is returned. Equal values or two nulls give null. For example,
        /// (true, false) gives true, (null, false) gives false and (true, true) gives null.
        /// </summary>
        public bool? EvaluateState(bool? s1, bool? s2)
        {
            if (s1.HasValue && s2.HasValue)
            {
                if (s1.Value && !s2.Value)
                {
                    return true;
                }

                if (s2.Value && !s1.Value)
                {
                    return false;
                }
            }
            if (!s1.HasValue && s2.HasValue)
            {
                if (s2.Value)
                {
                    return true;
                }
                if (!s2.Value)
                {
                    return false;
                }
            }
            if (s1.HasValue && !s2.HasValue)
            {
                if (s1.Value)
                {
                    return true;
                }
                if (!s1.Value)
                {
                    return false;
                }
            }
            if (!s1.HasValue && !s2.HasValue)
            {
                return null;
            }

            // Reached when both values are present and equal, since no earlier branch returns in
            // that case.
            return null;
        }


    }
}
