// Stand-in for UnityScript's Array: a growable list of objects with a JavaScript-like surface.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();

        public int length { get { return items.Count; } }
        public void Add(object value) { items.Add(value); }

        /// <summary>Removes and returns the first item, or null when there is none.</summary>
        public object Shift()
        {
            if (items.Count == 0) return null;
            object first = items[0];
            items.RemoveAt(0);
            return first;
        }

        public object this[int index] { get { return items[index]; } }
    }
}
