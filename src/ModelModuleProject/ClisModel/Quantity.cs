namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;
    using System.Windows;

    /// <summary>
    /// Lookup list of quantities, read from the Quantities set.
    /// </summary>
    public class Quantity : DictionaryEntity
    {
        public Quantity()
        {

        }
    }
}
