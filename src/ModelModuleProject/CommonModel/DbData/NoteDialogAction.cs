/*
 * Base for note dialog actions. It fixes the dialog at 195 wide by 620 high for every action
 * derived from it, such as the note input action.
 */
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public abstract class NoteDialogAction : DialogAction
    {
        public override void SetFixedSize()
        {
            Width = 195;
            Height = 620;
        }
    }
}
