/*
 * Works like the four-parameter CustomizableInputViewModel but is built on
 * CustomizableInputViewModelBase3, whose DialogInfo is a plain settable list that is never filled
 * from the item, so a caller must assign the descriptors. The constructor creates the three
 * command lists empty; there is no DialogType property.
 */
using System.Collections.Generic;
using Prism.Commands;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    public class CustomizableInputViewModel2<T, I1, I2, I3> : CustomizableInputViewModelBase3<T, I1, I2, I3>
    {

        public CustomizableInputViewModel2()
        {
            this.CommandsI1 = new List<DelegateCommand<I1>>();
            this.CommandsI2 = new List<DelegateCommand<I2>>();
            this.CommandsI3 = new List<DelegateCommand<I3>>();
        }
        private List<DelegateCommand<I1>> commands;
        private List<DelegateCommand<I2>> commands2;
        private List<DelegateCommand<I3>> commands3;
        public List<DelegateCommand<I1>> CommandsI1
        {
            get => commands;
            set => commands = value;
        }
        public List<DelegateCommand<I2>> CommandsI2
        {
            get => commands2;
            set => commands2 = value;
        }

        public List<DelegateCommand<I3>> CommandsI3
        {
            get => commands3;
            set => commands3 = value;
        }
    }
}
