/*
 * Defines the sample-type dictionary entity and a seeding helper. The helper passes its six fixed
 * names, a new DbService, the caller's context and the shared Animal logger to the generic
 * dictionary inserter.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using VELRATOR.IOModuleProject;
    using VELRATOR.ModelModuleProject.CommonModel;
    using System.Windows;

    public class SampleType : DictionaryEntity
    {
        public SampleType()
        {

        }

        /// <summary>
        /// Names InsertAll seeds into an empty SampleType table.
        /// </summary>
        public static readonly List<string> Names = new List<string> { "DNA", "KREW", "NASIENIE", "UCHO", "WŁOS", "WYMAZ" };

        /// <summary>
        /// A new DbService is created per call, while the context remains the caller's to dispose.
        /// </summary>
        public static Task InsertAll(ClisCtx ctx) =>
            ModelTool.InsertDictionariesAsync<SampleType, RecordLog>(nameof(SampleType), Names, new DbService(), ctx, Animal.Logger);
    }
}
