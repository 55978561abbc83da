/*
 * Checks that the two customizable-input view models take their control descriptions from the item
 * they are given. The single-list model reads it through IDialogBuilder after FillData, and the
 * list-of-lists model reads it through IDialogBuilder2. Item implements both interfaces with
 * different lists, so each test can tell which one a view model read.
 */
using System.Collections.Generic;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Xunit;
using ListOfLists = VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls;
using NotMandatory = VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces;

namespace Enterprise.Tests.Graphics
{
    public class CustomizableInputTests
    {
        public CustomizableInputTests() => WpfOnMono.Install();

        private class Item : IDialogBuilder, IDialogBuilder2
        {
            public List<DialogInfo> DialogInfo { get; } = new List<DialogInfo> { new DialogInfo { Label = "Name" }, new DialogInfo { Label = "Date" } };
            public List<ControlListInfo> Groups { get; } = new List<ControlListInfo> { new ControlListInfo { Label1 = "Main" } };
            /// <summary>
            /// This explicit implementation makes DialogInfo return the groups when read through
            /// IDialogBuilder2, while the public DialogInfo serves IDialogBuilder.
            /// </summary>
            List<ControlListInfo> IDialogBuilder2.DialogInfo => Groups;
        }

        [Fact]
        public void ViewModelsTakeTheControlListsTheirItemDescribes()
        {
            var item = new Item();
            var single = new NotMandatory.CustomizableInputViewModel<Item> { Item = item };
            var groups = new ListOfLists.CustomizableInputViewModel<Item, object, object, object> { Item = item };

            // The single-list view model reads its item only when FillData is called; the
            // list-of-lists one needs no such call here.
            single.FillData();

            Assert.Equal(item.DialogInfo, single.DialogInfo);
            Assert.Equal(item.Groups, groups.DialogInfo);
        }

        [Fact]
        public void AnItemThatDescribesNoDialogGivesNoControls()
        {
            var single = new NotMandatory.CustomizableInputViewModel<object> { Item = new object() };
            var groups = new ListOfLists.CustomizableInputViewModel<object, object, object, object> { Item = new object() };

            single.FillData();

            // An item with neither interface leaves the single list null but gives the
            // list-of-lists view model an empty list.
            Assert.Null(single.DialogInfo);
            Assert.Empty(groups.DialogInfo);
        }
    }
}
