/*
 * Provides a fixed set of named pattern instances that behave like an enum. Each instance carries
 * only its name string. Equality and hashing use that name, so a pattern built from a string
 * matches the predefined instance with the same name.
 */
using System;

namespace Rendalor.SDK.Enum
{
    public class Pattern
    {
        public static readonly Pattern UpdatedPattern = new Pattern("UpdatedPattern");
        public static readonly Pattern NonUpdatedPattern = new Pattern("NonUpdatedPattern");
        public static readonly Pattern UpdatedUicode1Pattern = new Pattern("UpdatedUicode1Pattern");
        public static readonly Pattern NonUpdatedUicode1Pattern = new Pattern("NonUpdatedUicode1Pattern");
        public static readonly Pattern UpdatedUicode2Pattern = new Pattern("UpdatedUicode2Pattern");
        public static readonly Pattern NonUpdatedUicode2Pattern = new Pattern("NonUpdatedUicode2Pattern");

        internal static readonly Pattern SetWakeUpTimeEnd = new Pattern("SetWakeUpTimeEnd");
        internal static readonly Pattern SetWakeUpTimeStart = new Pattern("SetWakeUpTimeStart");

        public static readonly Pattern UpdatedSegment = new Pattern("UpdatedSegment");
        public static readonly Pattern UpdatedEPop1 = new Pattern("UpdatedEPop1");
        public static readonly Pattern UpdatedEPop2 = new Pattern("UpdatedEPop2");
        public static readonly Pattern UpdatedEPop3 = new Pattern("UpdatedEPop3");
        internal static readonly Pattern UpdatedStationId = new Pattern("UpdatedStationId");
        public static readonly Pattern OffSegment = new Pattern("OffSegment");

        internal static readonly Pattern Count = new Pattern("Count");
        internal static readonly Pattern Frosted = new Pattern("Frosted");
        internal static readonly Pattern DisplayId = new Pattern("DisplayId");
        internal static readonly Pattern Restore = new Pattern("Restore");
        public static readonly Pattern TestComm = new Pattern("TestComm");

        /// <summary>
        /// This name is the instance's only identity. It can be null when GetType is passed null.
        /// </summary>
        private readonly string _pattern;

        private Pattern(string pattern)
        {
            _pattern = pattern;
        }

        /// <summary>
        /// Always allocates a new instance, even for a predefined name. Compare the result with
        /// Equals rather than ==, because without an operator overload == tests reference identity.
        /// </summary>
        public static Pattern GetType(string pattern)
        {
            return new Pattern(pattern);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            var c = obj as Pattern;
            // The as-cast yields null for non-Pattern objects, so those are unequal. Names are
            // compared ordinally, and two null names count as equal.
            return c != null && _pattern == c._pattern;
        }

        public override int GetHashCode()
        {
            // Null names hash to 0, which keeps hashing consistent with Equals treating two null
            // names as equal.
            if (_pattern == null) { return 0; }
            return _pattern.GetHashCode();
        }

        public override string ToString()
        {
            return _pattern;
        }

        protected bool Equals(Pattern other)
        {
            // string.Equals accepts nulls on both sides and compares ordinally, matching the
            // object overload.
            return string.Equals(_pattern, other._pattern);
        }
    }
}
