/*
 * Per-type rules for id strings and duplicates: id predicate, duplicate equality and duplicate
 * text.
 */
using System;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ILabTypes<T>
    {
        string ReadIdStr { get; }

        Func<T, bool> IdStringPredicate(string idStr);

        bool EqualsForDuplicate(T item);

        string ToStringForDuplicate();
    }
}
