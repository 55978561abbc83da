/*
 * Seeds the sample lookup tables: one static async method opens a single database context and
 * passes three lookup collections, each with its type name, to a shared insertion helper. The
 * collections are handled one after another, and the method then returns a fixed completion
 * string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;
using VELRATOR.IOModuleProject;
using System.Net.NetworkInformation;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.ModelModuleProject.ClisModel {
    using CommonModel.DbData;

    /// <summary>
    /// Образец (группа свойств), 
    /// можно добавить (scan TestNo!=Null) и редактировать группу свойств образцов тестов Handler-ом(scan)
    /// дополнительно через интерфейс или скан штрихкода,
    /// можно выгружать в tsv шаблон для Metaminer-а и, после заполнения, импортировать в базу tsv-файл
    /// </summary>
    public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText,
        IDataErrorInfo,
        IStringTableConverter, IDbQueryForMaster<Sample>, IDbQuery<Sample>, IInteractions<Sample>, IGroupInteractions<List<Sample>>,
        IDialogBuilder, ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>, ISlave<Test>,
        ISlave<Animal>, ITypeStatus, IFilter, IViewResource {

        /// <summary>
        /// Each insert is awaited before the next begins, so the three run in order on one context;
        /// if any of them throws, the exception surfaces through the returned task and the later
        /// ones are skipped.
        /// </summary>
        public static async Task<string> AddTypesToDb() {
            IDbService dbService = new DbService();
            // The using block disposes the context after all three inserts finish or one throws.
            using (var db = new ClisCtx()) {
                // The logger exposed by Animal is reused here, and nameof keeps the passed name in
                // step with the type argument.
                await ModelTool.InsertDictionariesAsync<SampleType, RecordLog>(nameof(SampleType), sampleTypes, dbService, db, Animal.Logger);
                await ModelTool.InsertDictionariesAsync<SampleStatus, RecordLog>(nameof(SampleStatus), sampleStatuses, dbService, db, Animal.Logger);
                await ModelTool.InsertDictionariesAsync<Quantity, RecordLog>(nameof(Quantity), sampleQuantities, dbService, db, Animal.Logger);
            }
            // The returned text is constant and carries no counts or results from the inserts.
            return "done";
        }

    }
}
