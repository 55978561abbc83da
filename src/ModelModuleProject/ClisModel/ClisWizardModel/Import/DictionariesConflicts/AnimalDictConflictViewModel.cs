namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel.Import.DictionariesConflicts
{
    /// <summary>
    /// The data context of the copy-paste grid test view (DGV2Test), whose markup binds nothing yet.
    /// </summary>
    public class AnimalDictConflictViewModel
    {
    }
}
