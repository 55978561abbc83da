namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;
    using System.Windows;

    /// <summary>
    /// Lookup list of sample types, read from the SampleTypes set.
    /// </summary>
    public class SampleType : DictionaryEntity
    {
        public SampleType()
        {

        }
    }
}
