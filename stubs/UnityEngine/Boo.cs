// Stand-in for the Boo and UnityScript runtime libraries (Boo.Lang and
// UnityScript.Lang) that UnityScript-compiled code calls: written for this port from those
// calls. It is not the real runtime.
using System;
using System.Collections.Generic;

namespace Boo.Lang
{
    /// <summary>A callable value (UnityScript functions passed as values).</summary>
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace UnityScript.Lang
{
    /// <summary>The UnityScript (JavaScript) Array: grows when set past its end; a read past the
    /// end gives null.</summary>
    public class Array
    {
        readonly List<object> items = new List<object>();

        public object this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : null; }
            set
            {
                if (index < 0) throw new IndexOutOfRangeException("Array index " + index);
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }

        public int length { get { return items.Count; } }
        public int Count { get { return items.Count; } }

        public void Add(object value) { items.Add(value); }
        public object pop()
        {
            if (items.Count == 0) return null;
            object v = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            return v;
        }
    }
}
