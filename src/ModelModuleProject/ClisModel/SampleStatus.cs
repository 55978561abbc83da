namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using VELRATOR.IOModuleProject;
    using VELRATOR.ModelModuleProject.CommonModel;
    using System.Windows;

    /// <summary>
    /// Lookup list of sample statuses, read from the SampleStatuses set.
    /// </summary>
    public class SampleStatus : DictionaryEntity
    {
        public SampleStatus()
        {

        }

        /// <summary>
        /// Frozen statuses are the ones a sample with a DNA concentration takes (Sample.UpsertAsync).
        /// </summary>
        public bool IsFreezed { get; set; }

        /// <summary>
        /// Names InsertAll seeds into an empty SampleStatus table.
        /// </summary>
        public static readonly List<string> Names = new List<string> { "NEW SAMPLE", "ISOLATED SAMPLE", "TESTED SAMPLE", "ERROR" };

        public static Task InsertAll(ClisCtx ctx) =>
            ModelTool.InsertDictionariesAsync<SampleStatus, RecordLog>(nameof(SampleStatus), Names, new DbService(), ctx, Animal.Logger);
    }
}
