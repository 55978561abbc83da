/*
 * Extends CustomizableInputViewModelBase2 with three command lists, one for each type parameter
 * I1, I2 and I3, plus a DialogType setting. The constructor creates each list empty, so callers
 * can Add commands at once. None of these properties raise change notifications, so a view bound
 * to them is not told when a list or DialogType is reassigned.
 */
using System.Collections.Generic;
using Prism.Commands;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    public class CustomizableInputViewModel<T, I1,I2,I3> : CustomizableInputViewModelBase2<T, I1, I2, I3>
    {

        public CustomizableInputViewModel()
        {
            this.CommandsI1 = new List<DelegateCommand<I1>>();
            this.CommandsI2 = new List<DelegateCommand<I2>>();
            this.CommandsI3 = new List<DelegateCommand<I3>>();
        }
        private List<DelegateCommand<I1>> commands;
        private List<DelegateCommand<I2>> commands2;
        private List<DelegateCommand<I3>> commands3;
        private DialogType dialogType;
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

        public DialogType DialogType
        {
            get => dialogType;
            set => dialogType = value;
        }
    }
}
