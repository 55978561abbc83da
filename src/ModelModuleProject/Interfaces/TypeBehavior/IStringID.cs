/*
 * Exposes the string id, a delegate for matching in memory and an expression IQueryable providers
 * can translate.
 */
using System;
using System.Linq.Expressions;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IStringID<T>
    {
        string StringId { get; }

        Func<T, bool> StringIdPredicate(string id);
        Expression<Func<T, bool>> StringIdExpression(string id);
    }
}
