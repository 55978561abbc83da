/*
 * Pages and counts Animal records from a fresh ClisCtx per call, and drives the new and edit
 * dialogs for animals. Query methods build their base query with FilterQuery or QueryAll, order it
 * by Id, then apply Skip and Take; some then narrow the fetched rows in memory with FilterList.
 * The EF variants time the database call with StopwatchService and log the elapsed milliseconds,
 * while the Rev2 and Rev3 variants hand the same FilterQuery and FilterList delegates to
 * CommonFunctions helpers. InteractionHandlers raises confirmation dialogs and, on confirmation,
 * runs entries of the Commands2 lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Data.Entity;
using Prism.Interactivity.InteractionRequest;
using Prism.Logging;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ServicesModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter,
        ISlave<Sample>, ILogText, IDbQueryForMaster<Animal>, IDbQuery<Animal>, IInteractions<Animal>,
        IGroupInteractions<List<Animal>>, ITypeCommands, ITypeStatus, IRefreshModel<Animal>, IViewResource,
        IDialogBuilder, ITypeDbId, ITypeParents<Animal, Animal>, IDbName, IDataErrorInfo, ITestEntity<Animal>, 
        IStringTableConverter,IDuplicate,IStringID<Animal>, IDataRowConverter
    {
        #region publics

        public async Task<List<Animal>> FilterNFetchRev(int start,int count)
        {
            using (var ctx=new ClisCtx())
            {
                var list = new List<Animal>();
                // Keeps only animals that have at least one sample, and orders by Id so that Skip
                // and Take give stable pages; for example, start 20 and count 10 returns the 21st
                // to 30th such animal by Id.
                list = await QueryAll(ctx).Where(a=>a.Samples.Count>0).OrderBy(c => c.Id).Skip(start).Take(count).ToListAsync();
                return list;
            }
        }
        #endregion


        #region event-handling methods

        public async Task<int> CountAnimalsFilterQuery()
        {
            // Passes FilterQuery as a delegate, so the helper builds the query against its own
            // context.
            return await CommonFunctions.QFMCRev3<Animal>(FilterQuery);
        }
        public async Task<int> CountAnimalsEF()
        {
            using (var ctx=new ClisCtx())
            {
                var sw=new StopwatchService();
                var query = FilterQuery(ctx);
                sw.Start();
                // Loads every matching row instead of counting on the server, so that FilterList,
                // which runs in memory, is also reflected in the count.
                var list = await query.ToListAsync();
                sw.Stop();
                Logger.Log($"animals counting EF query took {sw.Milliseconds}", Category.Debug, Priority.High);
                list=FilterList(list);
                var count=list.Count();
                return count;
            }
        }
        public async Task<int> CountAnimalsQueryEF()
        {
            using (var ctx=new ClisCtx())
            {
                var query = FilterQuery(ctx);
                var sw=new StopwatchService();
                sw.Start();
                // Counts on the server with CountAsync, so FilterList is not applied and this
                // result can be larger than that of CountAnimalsEF.
                var count = await query.CountAsync();
                sw.Stop();
                Logger.Log($"animals counting EF query took {sw.Milliseconds}", Category.Debug, Priority.High);
                return count;
            }
        }
        public async Task<List<Animal>> FilterNFetchRev2(int start, int pageSize)
        {
            return await CommonFunctions.FQFMRev2<Animal>(start, pageSize, FilterQuery, FilterList,OrderByArg());
        }
        public async Task<List<Animal>> FilterNFetchEF(int start, int pageSize)
        {
            try
            {
                using (var ctx=new ClisCtx())
                {
                    var query = FilterQuery(ctx);
                    query=query.OrderBy(c => c.Id).Skip(start).Take(pageSize);
                    var sw = new StopwatchService();
                    sw.Start();
                    var list = await query.ToListAsync();
                    sw.Stop();
                    Logger.Log($"animal paging EF query took {sw.Milliseconds}", Category.Debug, Priority.High);
                    // FilterList runs after Skip and Take, so a page can hold fewer than pageSize
                    // items; if it drops 3 of 10 rows, the caller gets 7.
                    list = FilterList(list);
                    return list;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // On any failure the exception text is shown and null is returned, so callers must
                // check for null.
                return null;
            }
        }

        public async Task<List<int>> GetSampleIdsAsync()
        {
            using (var ctx=new ClisCtx())
            {
                // Reads only the ids of samples whose AnimalId matches this animal's Id.
                return await ctx.Samples.Where(o => o.AnimalId == Id).Select(o => o.Id).ToListAsync();
            }
        }
        #endregion

        #region defined types

        /// <summary>
        /// Holds the interaction requests that views bind to; RaiseNew and RaiseEdit raise the new
        /// and edit requests.
        /// </summary>
        private sealed class InteractionHandlers
        {
            public InteractionRequest<IConfirmation> newInteraction;
            public InteractionRequest<IConfirmation> editInteraction;

            public InteractionRequest<IConfirmation> newSampleInteraction;

            public InteractionRequest<IConfirmation> deleteInteraction;

            public void RaiseNew(Animal a)
            {
                // The dialog edits a new, empty Animal, not the argument a.
                newInteraction.Raise(new Confirmation
                {
                    Title = InteractionType.New.ToString(),
                    Content = new Animal(),
                }, c =>
                {
                    try
                    {
                        if (c.Confirmed)
                        {
                            var animal = (Animal) c.Content;
                            animal.ResetNavigation();
                            Animal.Commands2[0].Command.Execute(animal);
                            // The id is read from IdStr only after Commands2[0] has run, and the
                            // new sample below is linked to that id.
                            var id = GetId(animal.IdStr);
                            var s = new Sample()
                            {
                                LabNr = "SPG" + Sample.NextDbIdS(),
                                AnimalId = id,
                                SampleStatusId = Sample.StatusDb.FirstOrDefault(status => status.Name == "NEW SAMPLE").Id
                            };
                            // The sample command runs after the animal command, so the sample's
                            // AnimalId refers to the animal just processed.
                            Sample.Commands2[0].Command.Execute(s);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                });
            }

            public void RaiseEdit(Animal a)
            {
                editInteraction.Raise(new Confirmation
                {
                    Title = InteractionType.Edit.ToString(),
                    Content = a,
                }, c =>
                {
                    // Unlike RaiseNew, this callback has no try/catch, and it edits the passed
                    // animal itself; Commands2[1] runs only when the user confirms.
                    if (c.Confirmed)
                    {
                        ((Animal) c.Content).ResetNavigation();
                        Animal.Commands2[1].Command.Execute(((Animal) c.Content));
                    }
                });
            }
        }
        #endregion
    }
}
