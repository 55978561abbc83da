/*
 * Graphic style choices; each Display Name holds the text shown for that choice.
 */
using System.ComponentModel.DataAnnotations;

namespace VELRATOR.ModelModuleProject.CommonModel.Config
{
    public enum GraphicStyle
    {
        [Display(Name ="More graphic controls (slower render)")]
        FirstIteration,
        [Display(Name = "Less graphic controls (faster render)")]
        SecondIteration
    }
}
