/*
 * Group control kinds; the OptionsControl variants are numbered 2 to 4.
 */
namespace VELRATOR.ModelModuleProject
{
    public enum GroupControlType
    {
        SingleControlList,
        ConditionalCheckBox,
        XamlCodeMix,
        OptionsControl2,
        OptionsControl3,
        OptionsControl4,
    }
}
