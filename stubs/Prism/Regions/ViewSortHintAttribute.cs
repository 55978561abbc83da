// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;

namespace Prism.Regions
{
    /// <summary>
    /// Gives a view class a key that a region's default SortComparison orders views by
    /// (ordinal string comparison).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint)
        {
            Hint = hint;
        }

        public string Hint { get; }
    }
}
