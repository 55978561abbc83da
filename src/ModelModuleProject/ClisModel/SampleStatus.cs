namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;
    using System.Windows;

    /// <summary>
    /// Lookup list of sample statuses, read from the SampleStatuses set.
    /// </summary>
    public class SampleStatus : DictionaryEntity
    {
        public SampleStatus()
        {

        }
    }
}
