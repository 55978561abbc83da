using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Samples whose property at a dotted path equals a value, loaded as Sample.QueryAll loads them:
    /// ("Animal.Id", 7) gives the samples of animal 7.
    /// </summary>
    public static class QuerySamples
    {
        public static async Task<List<Sample>> QueryRepoAsync(string path, object value)
        {
            var sample = Expression.Parameter(typeof(Sample), "s");
            Expression property = path.Split('.').Aggregate((Expression)sample, Expression.PropertyOrField);
            var predicate = Expression.Lambda<Func<Sample, bool>>(
                Expression.Equal(property, Expression.Constant(value, property.Type)), sample);
            using (var ctx = new ClisCtx())
            {
                return await new Sample().QueryAll(ctx).Where(predicate).ToListAsync();
            }
        }
    }
}
