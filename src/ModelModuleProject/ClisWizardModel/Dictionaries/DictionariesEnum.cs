/*
 * Enum naming two dictionary models: BreederModel and RaceModel.
 */
namespace VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries
{
    public enum DictionariesEnum { BreederModel, RaceModel }
}
