/*
 * Writes Sample records through IDbService, opening a fresh ClisCtx for each operation, then
 * records every change twice: as a RecordLog row via LogDbAsync and in Animal.Logger, tagged with
 * a letter code (I, U or D). UniversalDeleteAsync removes the sample's child tests first, then the
 * sample, then refreshes the UI. UniversalUpdateAsync updates the sample and refreshes the UI.
 * Both universal entry points catch every exception and show it in a message box. The query and
 * dictionary members load lists from the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;
using VELRATOR.ToolModuleProject;


namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText, IDataErrorInfo, IStringTableConverter, IDbQueryForMaster<Sample>, IDbQuery<Sample>, IInteractions<Sample>, IGroupInteractions<List<Sample>>, IDialogBuilder, ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>, ISlave<Test>, ISlave<Animal>, ITypeStatus, IFilter, IViewResource
    {
        public static async Task UniversalUpdateAsync(object param)
        {
            try
            {
                // If param is not a Sample, this cast throws InvalidCastException, which the catch
                // below shows to the user.
                Sample obj = (Sample) param;
                IDbService dal = new DbService();
                using (ClisCtx ctx = new ClisCtx())
                {
                    await dal.UpdateAsync(obj, ctx);
                    await ToolModuleProject.Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, obj, "U");
                    ToolModuleProject.Loging.Log(Animal.Logger, $"{Name} U", obj);
                    // Runs only after the database write and both log entries succeed, so an error
                    // skips the refresh.
                    await RefreshSampleUI(1);
                }
            }
            catch (Exception eee)
            {
                // Failures end here, so the returned Task still completes normally and callers
                // never observe the exception.
                System.Windows.MessageBox.Show(eee.ToString());
            }
        }

        public static async Task UniversalDeleteAsync(object param)
        {
            try
            {
                Sample obj = (Sample)param;
                IDbService dal = new DbService();
                // Child tests go first, each through its own lookup. If any child deletion throws,
                // the sample delete and the refresh never run.
                await DeleteSamplesTests(obj, dal);
                await DeleteSample(obj, dal);
                await RefreshSampleUI(2);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Inserts the sample with its lookups reduced to keys, then logs it as "I".
        /// </summary>
        static async Task InsertSample(Sample obj, IDbService dal)
        {
            using (var ctx = new ClisCtx())
            {
                ResetDictNavi(obj);
                await dal.InsertAsync(obj, ctx);
                await ToolModuleProject.Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, obj, "I");
                ToolModuleProject.Loging.Log(Animal.Logger, $"{Name} I", obj);
            }
        }

        /// <summary>
        /// Updates the sample with its lookups reduced to keys, then logs it as "U".
        /// </summary>
        static async Task UpdateSample(Sample obj, IDbService dal)
        {
            using (var ctx = new ClisCtx())
            {
                ResetDictNavi(obj);
                await dal.UpdateAsync(obj, ctx);
                await ToolModuleProject.Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, obj, "U");
                ToolModuleProject.Loging.Log(Animal.Logger, $"{Name} U", obj);
            }
        }

        /// <summary>
        /// Uses the Id to load the sample again in this context, so the entity deleted and logged
        /// is one that ctx tracks, not the caller's object.
        /// </summary>
        static async Task DeleteSample(Sample obj, IDbService dal)
        {
            using (var ctx = new ClisCtx())
            {

                // получим из прокси ресурса обычный объект
                var rem = ctx.Samples.FirstOrDefault(s => s.Id == obj.Id);
                // If no row has this Id, nothing is deleted or logged and the method returns
                // quietly.
                if (rem != null)
                {
                    // system navigation properties
                    rem.ResetNavigation();


                    await dal.DeleteAsync(rem, ctx);

                    // логирование в БД
                    await ToolModuleProject.Loging.LogDbAsync<Sample, RecordLog>(dal, ctx, rem, "D");

                    ToolModuleProject.Loging.Log(Animal.Logger, $"{Name} D", rem);
                }
            }
        }

        /// <summary>
        /// Reads the child ids with ChildIdsAsync, then looks each one up in a single shared
        /// context. Ids with no matching Test are skipped.
        /// </summary>
        static async Task DeleteSamplesTests(Sample obj, IDbService dal)
        {
            using (var ctx = new ClisCtx())
            {
                var idListTests = await obj.ChildIdsAsync();
                foreach (var id in idListTests)
                {
                    var typeChild = ctx.Tests.FirstOrDefault(t => t.Id == id);
                    if (typeChild != null)
                    {
                        //remover system (сic и т.п. свойства)
                        typeChild.ResetNavigation();
                        // Deletion goes through the command at index 2 of Test.Commands2 rather
                        // than through dal. ICommand.Execute returns nothing to await, so logging
                        // follows as soon as the call returns.
                        Test.Commands2[2].Command.Execute(typeChild);

                        // логирование в БД
                        await ToolModuleProject.Loging.LogDbAsync<Test, RecordLog>(dal, ctx, typeChild, "D");
                        ToolModuleProject.Loging.Log(Animal.Logger, $"{Test.Name} D", typeChild);

                    }
                }
            }
        }

        #region Query Interface
        /// <summary>
        /// список элементов с дополнительными свойствами
        /// </summary>
        
        public async Task<List<Sample>> GroupItemsQueryAsync()
        {
            List<Sample> obj = new List<Sample>();
            IDbService dal = new DbService();
            using (ClisCtx ctx = new ClisCtx())
            {
                // The empty list created above is replaced here. The cast needs the returned
                // object to actually be a List<Sample>.
                obj = (List<Sample>) await dal.GetItemsIncludeAllAsync<Sample>(ctx);
            }
            return obj;
        }
        #endregion Query
        #region IDictionaries
        /// <summary>
        /// Reloads the three lookup lists into their fields one after another, all through one
        /// context. If a later load throws, the fields already assigned keep their new values. On
        /// success it returns the fixed string "done".
        /// </summary>
        public async Task<string> RefreshItemsSourceAsync()
        {
            IDbService dal = new DbService();
            using (var ctx = new ClisCtx())
            {
                typesDb = await ModelTool.LoadItemsAsync<SampleType>(dal, ctx);
                statusDb = await ModelTool.LoadItemsAsync<SampleStatus>(dal, ctx);
                quantityDb = await ModelTool.LoadItemsAsync<Quantity>(dal, ctx);
            }
            return "done";
        }
        #endregion
    }
}
