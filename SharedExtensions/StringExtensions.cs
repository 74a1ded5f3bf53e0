using System;
using System.Linq;

namespace SharedExtensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when Value equals one of Values, e.g. "Pbx".IsOneOf("Status", "Pbx").
        /// </summary>
        public static bool IsOneOf<T>(this T Value, params T[] Values)
        {
            return Values.Contains(Value);
        }

        /// <summary>
        /// The first Length characters, or the whole string when it is shorter.
        /// </summary>
        public static string Left(this string Value, int Length)
        {
            return Value.Length <= Length ? Value : Value.Substring(0, Length);
        }

        public static bool Contains(this string Value, string Part, StringComparison Comparison)
        {
            return Value.IndexOf(Part, Comparison) >= 0;
        }
    }
}
