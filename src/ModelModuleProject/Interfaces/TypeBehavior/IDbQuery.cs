/*
 * Builds an IQueryable over all T from the DbContext the caller passes in.
 */
using System.Data.Entity;
using System.Linq;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDbQuery<T>
    {
        IQueryable<T> QueryAll(DbContext ctx);
    }
}
