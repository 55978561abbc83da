/*
 * Defines the quantity dictionary entity and a seeding helper. The helper passes its two fixed
 * names, a fresh DbService, the given context and Animal's logger to the generic dictionary
 * inserter.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    using CommonModel.DbData;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using VELRATOR.IOModuleProject;
    using VELRATOR.ModelModuleProject.CommonModel;
    using System.Windows;

    public class Quantity : DictionaryEntity
    {
        public Quantity()
        {

        }

        /// <summary>
        /// Names InsertAll seeds into an empty Quantity table.
        /// </summary>
        public static readonly List<string> Names = new List<string> { "BRAK", "MAŁO" };

        /// <summary>
        /// nameof(Quantity) gives the label passed as the inserter's first argument; the context is
        /// not disposed here.
        /// </summary>
        public static Task InsertAll(ClisCtx ctx) =>
            ModelTool.InsertDictionariesAsync<Quantity, RecordLog>(nameof(Quantity), Names, new DbService(), ctx, Animal.Logger);
    }
}
