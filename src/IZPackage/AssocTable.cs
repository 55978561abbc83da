using System.Collections.Generic;

namespace IZPackage
{
    /// <summary>
    /// An ordered table of key/value pairs read by position: [i] is the value shown, Key(i) the
    /// key behind it (for sort columns: the property's display name and its name).
    /// </summary>
    public class AssocTable
    {
        private readonly List<KeyValuePair<object, object>> items = new List<KeyValuePair<object, object>>();

        public int Count => items.Count;

        public object this[int i] => items[i].Value;

        public object Key(int i) => items[i].Key;

        public void Add(object key, object value)
        {
            items.Add(new KeyValuePair<object, object>(key, value));
        }
    }
}
