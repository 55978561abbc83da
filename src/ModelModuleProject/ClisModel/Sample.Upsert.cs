/*
 * Sets a sample's status from its stored tests and DNA concentration and saves it, and runs status
 * calculation over batches of samples. The batch methods either reload each sample from the
 * database by LabNr or take the stored copy held by an update decision. They then call
 * CalculateStatusAsync with the caller's shared context and service. Lookups that open their own
 * ClisCtx dispose it before returning.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText, IDataErrorInfo, IStringTableConverter, IDbQueryForMaster<Sample>, IDbQuery<Sample>, IInteractions<Sample>, IGroupInteractions<List<Sample>>, IDialogBuilder, ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>, ISlave<Test>, ISlave<Animal>, ITypeStatus, IFilter, IViewResource
    {
        #region Methods
        /// <summary>
        /// Collects the Ids of tests whose SampleId equals this sample's Id, using a short-lived
        /// context, and returns an empty list if there are none.
        /// </summary>
        public async Task<List<int>> SlaveIdsAsync()
        {
            using (var ctx = new ClisCtx())
            {
                return await ctx.Tests.Where(o => o.SampleId == Id).Select(o => o.Id).ToListAsync();
            }
        }

        #endregion

        #region Static Methods

        public async Task UpsertAsync(DbContext ctx, IOModuleProject.IDbService dal)
        {
            try
            {
                // Counts this sample's tests with CallRate above 0.7, querying through the context
                // passed in.
                int Count = await ctx.Set<Test>().Where(o => o.SampleId == Id && o.CallRate > 0.7).CountAsync();

                // Traced through the branches, a non-null DNAConcentration picks the first status
                // with IsFreezed true and a null one picks the first with IsFreezed false; for
                // example, a null concentration with 3 passing tests reaches the final else.
                if (DNAConcentration == null && Count==0)
                {
                    SampleStatusId = Sample.StatusDb.FirstOrDefault(o => o.IsFreezed == false).Id;
                }
                else if (DNAConcentration != null && Count==0)
                {
                    SampleStatusId = Sample.StatusDb.FirstOrDefault(o => o.IsFreezed == true).Id;
                }
                else if (DNAConcentration != null && Count > 0)
                {
                    SampleStatusId = Sample.StatusDb.FirstOrDefault(o => o.IsFreezed == true).Id;
                }
                else
                {
                    SampleStatusId = Sample.StatusDb.FirstOrDefault(o => o.IsFreezed == false).Id;
                }

                // The update runs only after a status has been assigned.
                await dal.UpdateAsync(this, ctx);

            }
            catch (Exception error)
            {
                // Any failure, including StatusDb having no matching status so that .Id throws, is
                // shown to the user and not rethrown.
                MessageBox.Show(error.ToString());
            }
        }

        public async Task<Sample> SampleByIdAsync()
        {
            using (var ctx = new ClisCtx())
            {
                // Matches on LabNr rather than Id and returns null when no row has it.
                Sample fromDb = await ctx.Samples.FirstOrDefaultAsync(o => o.LabNr == LabNr);
                return fromDb;
            }
        }

        public static async Task UpsertListAsync(List<Sample> list, IOModuleProject.IDbService dal, ClisCtx ctx)
        {
            foreach (var s in list)
            {
                // Each lookup opens its own context, separate from ctx.
                var fromDb = await s.SampleByIdAsync();
                if (fromDb != null)
                {
                    // Samples not found in the database are skipped.
                    await fromDb.CalculateStatusAsync(ctx, dal);
                }
            }
        }

        public static async Task UpsertListAsync(ObservableCollection<UpdateDecision<Sample>> list, IOModuleProject.IDbService dal, ClisCtx ctx)
        {
            foreach (var s in list)
            {
                // Only decisions marked Save that also hold a stored copy are processed.
                if (s.Save)
                {
                    if (s.FromDb != null)
                    {
                        await s.FromDb.CalculateStatusAsync(ctx, dal);
                    }
                }
                
            }
        }
        #endregion
    }
}
