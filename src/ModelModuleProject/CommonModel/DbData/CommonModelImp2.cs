/*
 * Builds the pieces shared by data entities: one shared refresh command, summary-text builders and
 * dialog-field descriptors. The static constructor creates the two control helpers and a resource
 * helper, then wires RefreshUICommand into refreshInfo. When the command runs, it hops onto the
 * WPF dispatcher and awaits RefreshUI on each object in refreshInfo.RefreshObj in list order. The
 * Append* methods add "label: value, " pieces to a caller's StringBuilder, looking each label up
 * by key. The *DialogInfo methods wrap a WPF Binding on a caller's object so the UI can build an
 * input control for one property.
 */
using Prism;
using Prism.Commands;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Services;
using VELRATOR.ModelModuleProject.Services.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class CommonModelImp2
    {
      

        /// <summary>
        /// The one CommandInput that ties the refresh command to the objects it refreshes. Its
        /// RefreshObj list starts empty, so a refresh does nothing until objects are added to it.
        /// </summary>
        protected static CommandInput refreshInfo;

        [NotMapped]
        public static AwaitableDelegateCommand RefreshUICommand;

        public static ControlInfoHelper ControlInfoHelper;

        public static ControlInfoHelper2 ControlInfoHelper2;

        protected static ResourceHelper ResourceHelper;

       

        /// <summary>
        /// Runs once, before any static member is first used, so every static helper and the
        /// command exist before derived code touches them. The command is built before refreshInfo
        /// because refreshInfo stores it.
        /// </summary>
        static CommonModelImp2()
        {
           
            ControlInfoHelper = new ControlInfoHelper();
            ControlInfoHelper2 = new ControlInfoHelper2();
            ResourceHelper = new ResourceHelper();
            // CanRefreshUI always returns true, so the command can always run.
            RefreshUICommand = new AwaitableDelegateCommand(RefreshUIAsync, CanRefreshUI);
            refreshInfo = new CommandInput { Label = CommandsEnum.RefreshUI, Command = RefreshUICommand, RefreshObj = new List<IRefreshUI>() };
        }

        private static bool CanRefreshUI()
        {
            return true;
        }

        /// <summary>
        /// Any exception from the refresh chain is caught here and shown in a message box, so the
        /// awaiting command never faults.
        /// </summary>
        private static async Task RefreshUIAsync()
        {
            try
            {
                // Dispatcher.Invoke runs the async lambda on the UI thread and returns its Task.
                // Awaiting that Task waits for the whole refresh, not just for the first await
                // inside it.
                await Application.Current.Dispatcher.Invoke(async () => { await RefreshUIAfterCmdAsync(); });

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());

            }
        }




        /// <summary>
        /// Refreshes the objects tied to one entry of a caller's command list. cmdIndex must be a
        /// valid index into cmds. Each RefreshUI is awaited before the next one starts, so
        /// refreshes never overlap.
        /// </summary>
        protected static async Task RefreshUIAfterCmdAsync(List<CommandInput> cmds, int cmdIndex)
        {
            // Awaiting an already-finished task completes at once, so execution continues straight
            // to the loop.
            await Task.FromResult(true);

            if (cmds[cmdIndex].RefreshObj != null)
                foreach (IRefreshUI obj in cmds[cmdIndex].RefreshObj)
                {
                    await obj.RefreshUI();
                }
        }

        /// <summary>
        /// Same loop as the overload above, but it reads the shared refreshInfo instead of a
        /// caller's list. A null RefreshObj skips the loop.
        /// </summary>
        protected static async Task RefreshUIAfterCmdAsync()
        {
            await Task.FromResult(true);

            if (refreshInfo.RefreshObj != null)
                foreach (IRefreshUI obj in refreshInfo.RefreshObj)
                {
                    await obj.RefreshUI();
                }
        }

        /// <summary>
        /// Adds an id part and an object part, each only when present. For example, with key
        /// "Province", id 3 and obj set, it appends label["ProvinceId"] + ": 3, " and then
        /// label["Province"] + ": " + obj.ToString() + ", ". Passing withId false drops the id
        /// part. A label key that is missing from the dictionary throws KeyNotFoundException.
        /// </summary>
        protected void AppendRelation<T>(Dictionary<string, string> label, string key, StringBuilder sb, int? id, T obj, bool withId = true)
        {
            if (withId && id.HasValue)
                sb.AppendFormat("{0}: {1}, ", label[key + "Id"], id);

            if (obj != null)
            {
                sb.AppendFormat("{0}: {1}, ", label[key], obj);
            }
        }

        /// <summary>
        /// Null, empty or whitespace-only strings add nothing, so blank fields leave no "label: , "
        /// piece behind.
        /// </summary>
        protected void AppendString(Dictionary<string, string> label, string key, StringBuilder sb, string str)
        {
            if (!string.IsNullOrWhiteSpace(str))
            {
                sb.AppendFormat("{0}: {1}, ", label[key], str);
            }
        }

        /// <summary>
        /// An exception here, such as a missing label key, is shown in a message box and swallowed,
        /// so the builder is left without this piece. The long overload below lets the same
        /// exception propagate.
        /// </summary>
        protected void AppendInt(Dictionary<string, string> label, string key, StringBuilder sb, int integer)
        {
            try
            {
                sb.AppendFormat("{0}: {1}, ", label[key], integer);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        protected void AppendInt(Dictionary<string, string> label, string key, StringBuilder sb, long integer)
        {
            sb.AppendFormat("{0}: {1}, ", label[key], integer);
        }


        /// <summary>
        /// A null value adds nothing. Otherwise the unwrapped value is formatted with the current
        /// culture.
        /// </summary>
        protected void AppendNullable<T>(Dictionary<string, string> label, string key, StringBuilder sb, T? nullable)
          where T : struct
        {
            if (nullable.HasValue)
            {
                sb.AppendFormat("{0}: {1}, ", label[key], nullable.Value);
            }
        }

        /// <summary>
        /// Binds to the property named by key on objRef, and uses the same key to look up the
        /// label. UpdateSourceTrigger.PropertyChanged writes edits back on every change, not when
        /// focus is lost.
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
        /// Binds a nested path made of key1 + "." + labelkey2. For example, "Settings" and
        /// "Enabled" give "Settings.Enabled". The label is looked up by labelkey2 alone.
        /// </summary>
        public DialogInfo CheckBoxDialogInfo<T>(Dictionary<string, string> label, string key1, string labelkey2, T objRef)
        {
            return new DialogInfo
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
        /// The combo box gets two bindings. Binding holds the selected value on objRef.
        /// SourceBinding has an empty path, so it binds to the list object itself, which gives the
        /// choices.
        /// </summary>
        public DialogInfo RelationDialogInfo<T, D>(Dictionary<string, string> label, string key, T objRef, List<D> dictionary)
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
        /// Merges two optional states. If only one has a value, that value is returned. If both
        /// have values and they differ, s1 is returned: (true, false) gives true and (false, true)
        /// gives false. If both agree, such as (true, true), or both are null, the result is null.
        /// </summary>
        public bool? EvaluateState(bool? s1, bool? s2)
        {
            if (s1.HasValue && s2.HasValue)
            {
                if (s1.Value == true && s2.Value == false)
                {
                    return true;
                }
                else if (s2.Value == true && s1.Value == false)
                {
                    return false;
                }
            }
            else
            {
                if (!s1.HasValue && s2.HasValue)
                {
                    if (s2.Value == true)
                    {
                        return true;
                    }
                    else if (s2.Value == false)
                    {
                        return false;
                    }
                }
                else if (s1.HasValue && !s2.HasValue)
                {
                    if (s1.Value == true)
                    {
                        return true;
                    }
                    else if (s1.Value == false)
                    {
                        return false;
                    }
                }
                else if (!s1.HasValue && !s2.HasValue)
                {
                    return null;
                }
            }

            // This line is reached when both states have values and they are equal, and the result
            // is null.
            return null;
        }


    }



}
