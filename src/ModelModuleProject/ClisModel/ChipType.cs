/*
 * Defines the chip-type dictionary entity and a static seeding helper. The helper passes its fixed
 * name list, a new DbService, the caller's context and the shared Animal logger to the generic
 * dictionary inserter.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using VELRATOR.IOModuleProject;
    using VELRATOR.ModelModuleProject.CommonModel;

    public class ChipType : DictionaryEntity
    {
        public ChipType()
        {

        }

        /// <summary>
        /// Names InsertAll seeds into an empty ChipType table.
        /// </summary>
        public static readonly List<string> Names = new List<string> { "Bovine SNP 54K", "BovineSNP50_v2_C", "EuroG10K-POL_v3_15050062_C", "EuroG10K-POL_v4_15058090_A", "BovineLD_C", "BovineHD_B" };

        /// <summary>
        /// Each call builds its own DbService. The context stays owned by the caller, which must
        /// await the returned task.
        /// </summary>
        public static Task InsertAll(ClisCtx ctx) =>
            ModelTool.InsertDictionariesAsync<ChipType, RecordLog>(nameof(ChipType), Names, new DbService(), ctx, Animal.Logger);
    }
}
