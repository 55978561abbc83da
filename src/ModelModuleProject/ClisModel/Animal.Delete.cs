/*
 * Deletes an animal together with its samples: samples first, then the animal, then the views
 * registered on command index 2 are refreshed. Each delete step opens its own ClisCtx and writes a
 * "D" entry both to the database log and to Logger. Errors in that sequence end in a message box
 * rather than reaching the caller. Other members refresh the views of command index 3 on the UI
 * thread, load all animals, or count animals by IdStr.
 */
using Prism.Commands;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter, ISlave<Sample>, ILogText, IDbQueryForMaster<Animal>, IDbQuery<Animal>, IInteractions<Animal>, IGroupInteractions<List<Animal>>, ITypeCommands, ITypeStatus, IRefreshModel<Animal>, IViewResource, IDialogBuilder, ITypeDbId, ITypeParents<Animal, Animal>, IDbName, IDataErrorInfo, ITestEntity<Animal>, IStringTableConverter, IDuplicate, IStringID<Animal>, IDataRowConverter
    {

        public static async Task DeleteSelfAsync(object param)
        {
            // The cast sits outside the try, so a param that is not an Animal throws to the caller
            // instead of showing a message box.
            var obj = (Animal)param;
            IDbService dal = new DbService();
            try
            {
                // If any step throws, the later steps and the UI refresh are skipped.
                await DeleteAnimalsSamples(obj, dal);
                await DeleteAnimal(obj, dal);
                await RefreshAnimalUI(2);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        public static async Task DeleteAnimalsSamples(Animal obj, IDbService dal)
        {
            using (var entities = new ClisCtx())
            {
                // Each child id is looked up on its own; an id with no matching sample row is
                // skipped.
                var ids = await obj.ChildIdsAsync();
                foreach (int id in ids)
                {
                    var objdelete = entities.Samples.Where(s => s.Id == id).FirstOrDefault();
                    if (objdelete != null)
                    {
                        objdelete.ResetNavigation();
                       
                        // The sample is removed through Sample's command at index 2, not through
                        // dal; Execute is not awaited, so the log calls run right after it is
                        // started.
                        Sample.Commands2[2].Command.Execute(objdelete);
                        await VELRATOR.ToolModuleProject.Loging.LogDbAsync<Sample, RecordLog>(dal, entities, objdelete, "D");
                        VELRATOR.ToolModuleProject.Loging.Log<Sample>(Logger, "Sample D", objdelete);
                    }
                }
            }
        }

        public static async Task DeleteAnimal(Animal obj, IDbService dal)
        {
            using (var entities = new ClisCtx())
            {
                // The id goes into a local so the query filters on a plain int value.
                int aId = obj.Id;
                var objdelete = entities.Animals.Where(a => a.Id == aId).FirstOrDefault();
                if (objdelete != null)
                {
                    objdelete.ResetNavigation();
                    await dal.DeleteAsync<Animal>(objdelete, entities);
                    // The log entry is written with the same context and the entity just deleted.
                    await VELRATOR.ToolModuleProject.Loging.LogDbAsync<Animal, RecordLog>(dal, entities, objdelete, "D");
                    VELRATOR.ToolModuleProject.Loging.Log<Animal>(Logger, "Animal D", objdelete);
                }
            }
        }

        private static async Task RefreshUI(object objP) {
            try
            {
                // Invoke runs RefreshUIAsync on the UI thread and hands back its Task, which is
                // awaited, so this finishes only after the refresh has.
                await Application.Current.Dispatcher.Invoke(RefreshUIAsync);
            }
            catch (Exception ex)
            {
                throw;
            }
           
        }

        private async static Task RefreshUIAsync()
        {

            await RefreshAnimalUI(3);

        }

        private static async Task RefreshAnimalUI(int cmdIndex)
        {
            // A null RefreshObj list means nothing to refresh; otherwise refreshers run one after
            // another in list order.
            if (Commands2[cmdIndex].RefreshObj != null)
            {
                foreach (IRefreshUI refreshObj in Commands2[cmdIndex].RefreshObj)
                {
                    await refreshObj.RefreshUI();
                }
            }
        }

        private async Task<List<Animal>> Contar()
        {
            IDbService dal = new DbService();
            var objs = new List<Animal>();
            using (var entities = new ClisCtx())
            {
                try
                {
                    // On any failure the empty list made above is returned.
                    objs = (List<Animal>)(await dal.GetItemsIncludeAllAsync<Animal>(entities));
                }
                catch
                {

                }
                return objs;
            }
        }

        public async Task<bool> ExistsInDBAsync()
        {
            using (var entities = new ClisCtx())
            {
                var objTemp = new Animal();
                // A new Animal is used only to reach QueryAll; rows are matched on IdStr.
                var queryResult = objTemp.QueryAll(entities).Where(a => a.IdStr == this.IdStr);
                return await queryResult.CountAsync() == 0;
            }
        }

    }
}
