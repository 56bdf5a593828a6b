/*
 * Loads a fixed table of pattern entries from an embedded XML resource once, then answers lookups
 * either by byte code or by Pattern key. The static constructor fills the shared list before any
 * instance method runs, and each Item element becomes one PatternEntity. Both lookups scan the
 * list in order and return the first match. If no entry matches, they throw SdkException with
 * Result.InvalidPattern.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;

#endregion

namespace Rendalor.SDK.Data.Tempt.Impl
{
    internal class PatternRespository : IPatternRepository
    {
        private const string RESOURCENAME = "Pattern.xml";
        private const string ITEM = "Item";
        private const string KEY = "key";
        private const string VALUE = "value";
        private const string DISPLAY = "display";

        /// <summary>
        /// Shared by every instance and written only by the static constructor; no member here
        /// changes it afterwards.
        /// </summary>
        private static readonly IList<PatternEntity> PatternList;

        static PatternRespository()
        {
            PatternList = InitPatternList();
        }

        public PatternEntity GetPatternName(byte value)
        {
            // If two items share a byte code, the earlier one in the XML wins. The message prints
            // the code as two hex digits, so 10 shows as "0A".
            PatternEntity pattern = PatternList.FirstOrDefault(p => p.Value.Equals(value));
            if (pattern == null)
            {
                throw new SdkException(Result.InvalidPattern, "Pattern fails resolve pattern value:{0}", value.ToString("X2"));
            }
            return pattern;
        }

        public PatternEntity GetPatternValue(Pattern pattern)
        {
            PatternEntity template = PatternList.FirstOrDefault(p => p.Key.Equals(pattern));

            if (template == null)
            {
                throw new SdkException(Result.InvalidPattern, "Pattern fails to resolve pattern name:{0}", pattern.ToString());
            }

            return template;
        }

        private static IList<PatternEntity> InitPatternList()
        {
            try
            {
                var pattern = EmbeddedResources.GetXmlElement(RESOURCENAME);
                // Only direct Item children of the resource's root element are read; nested or
                // differently named elements are ignored.
                var els = pattern.Elements(ITEM).ToList();
                var list = new List<PatternEntity>();
                foreach (var el in els)
                {
                    // An absent attribute leaves that property at its default, so an Item without
                    // a value attribute gets Value 0 and can answer a lookup for 0.
                    var temp = new PatternEntity();
                    var key = el.Attribute(KEY);
                    if (key != null)
                    {
                        temp.Key = Pattern.GetType(key.Value);
                    }

                    var value = el.Attribute(VALUE);
                    if (value != null)
                    {
                        // Parsed as base 16, so "1F" gives 31. Non-hex text, or a number above FF
                        // such as "100", throws, and the catch below wraps it.
                        temp.Value = System.Convert.ToByte(value.Value, 16);
                    }
                    var display = el.Attribute(DISPLAY);
                    if (display != null)
                    {
                        temp.DisplayType = Display.GetType(display.Value);
                    }
                    list.Add(temp);
                }
                return list;
            }
            catch (System.Exception exp)
            {
                // This runs from the static constructor, so the failure reaches callers wrapped in
                // TypeInitializationException, and every later use of the type fails the same way.
                throw new SdkException("Pattern.Xml资源配置不正确", exp);
            }
        }
    }
}
