using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.IOModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Assign an used column name in CSV to the corresponding property 
    /// used in this application for specified step.
    /// This let to match columns in CSV with properties when their names vary.
    /// E.g. Animal may have a property Experiment in application 
    /// while in CSV the column is named 'Experiment blah blah blah'        
    /// </summary>
    public class MappingCsv : IDbQuery<MappingCsv>, IRefreshModel<MappingCsv>
    {     
        // keys
        public Int32 Id { get; set; }
        public Int32 Step { get; set; }
      
        // used column name in CSV attached to the corresponding model property
        public String Name { get; set; }

        // settings for CsvReader uploaded at once        
        public Byte[] AnimalFile { get; set; }
        public Byte[] SampleFile { get; set; }
        public Byte[] TestFile { get; set; }

        /// <summary>
        /// Returns an unexecuted query. The caller owns ctx and must enumerate the query before
        /// disposing it.
        /// </summary>
        public IQueryable<MappingCsv> QueryAll(DbContext ctx)
        {
            return ctx.Set<MappingCsv>();
        }
        
        public async Task<List<string>> QueryStepNames(Int32 step)
        {
            var names = new List<string>();
            // The query is awaited inside the using block, so the rows are read before the context
            // is disposed. A step with no mappings gives an empty list.
            using (var ctx = new ClisCtx())
            {
                names = await ctx.Set<MappingCsv>()
                                 .Where(m => m.Step == step)
                                 .Select(m => m.Name)
                                 .ToListAsync();
            }
            
            return names;
        }

        /// <summary>
        /// If any changes to this model or its child models or 
        /// underlying SQL-server then call this method to synchronize 
        /// the observe collection from the database.
        /// </summary>
        /// <returns></returns>
        public async Task<List<MappingCsv>> RefreshModel()
        {
            var all = new List<MappingCsv>();
            IDbService serv = new DbService();
            using (var ctx = new ClisCtx())
            {
                // The cast throws InvalidCastException unless the service returns a
                // List<MappingCsv> instance. The items are read before the context is disposed.
                all = (List<MappingCsv>)await serv.GetItemsIncludeAllAsync<MappingCsv>(ctx);
            }
            return all;
        }
    }
}
