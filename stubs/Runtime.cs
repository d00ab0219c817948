// Stand-in for the Boo and UnityScript runtime types that the scripts call.
using System.Collections.Generic;
using System.Globalization;

namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>
        /// Compares with object.Equals, so boxed numbers of different types, such as 1 and 1.0, are
        /// unequal here, unlike the Boo runtime, which compares numbers by value.
        /// </summary>
        public static bool EqualityOperator(object lhs, object rhs) { return Equals(lhs, rhs); }

        /// <summary>Boo truthiness: null, false, zero and the empty string are false.</summary>
        public static bool ToBool(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return s.Length > 0;
                case System.IConvertible c: return c.ToDouble(CultureInfo.InvariantCulture) != 0;
                default: return true;
            }
        }

        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
    }
}

namespace UnityScript.Lang
{
    public class Array
    {
        private readonly List<object> items = new List<object>();
        public Array() { }
        public static implicit operator Array(string[] values)
        {
            var a = new Array();
            a.items.AddRange(values);
            return a;
        }
        public object this[int index] { get { return items[index]; } }
        public int length { get { return items.Count; } }
        public void Push(object value) { items.Add(value); }
        public void RemoveAt(int index) { items.RemoveAt(index); }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return (int)parseFloat(value); }

        public static float parseFloat(string value)
        {
            return float.TryParse(value?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
        }
    }
}
