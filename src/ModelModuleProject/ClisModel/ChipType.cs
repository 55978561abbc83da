namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;

    /// <summary>
    /// Lookup list of chip types, read from the ChipTypes set.
    /// </summary>
    public class ChipType : DictionaryEntity
    {
        public ChipType()
        {

        }
    }
}
