// Stand-in for the Boo and UnityScript runtime libraries (Boo.Lang, Boo.Lang.Runtime,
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

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // UnityScript "+" with a string on either side: concatenation of the string forms.
        public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
        public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, rhs == null ? "" : rhs.ToString()); }

        public static bool op_Equality(object lhs, object rhs) { return EqualityOperator(lhs, rhs); }

        /// <summary>UnityScript "==": null-safe (a destroyed engine object equals null), numbers
        /// of any type by value, otherwise Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            UnityEngine.Object ul = lhs as UnityEngine.Object, ur = rhs as UnityEngine.Object;
            if (!ReferenceEquals(ul, null) || !ReferenceEquals(ur, null))
            {
                if ((lhs == null || !ReferenceEquals(ul, null)) && (rhs == null || !ReferenceEquals(ur, null))) return ul == ur;
            }
            if (lhs == null || rhs == null) return false;
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                if (lhs is decimal || rhs is decimal) return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            }
            return lhs.Equals(rhs);
        }

        static bool IsNumber(object o)
        {
            switch (Type.GetTypeCode(o.GetType()))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double:
                case TypeCode.Decimal: case TypeCode.Char: return true;
            }
            return false;
        }

        /// <summary>Converts value to toType: as is when it already is one, numbers between number
        /// types, else an InvalidCastException.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType == null || toType.IsInstanceOfType(value)) return value;
            if (toType.IsPrimitive && IsNumber(value)) return Convert.ChangeType(value, toType);
            if (toType.IsEnum && IsNumber(value)) return Enum.ToObject(toType, value);
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }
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

    public static class Extensions
    {
        public static int get_length(string s) { return s.Length; }
    }
}
