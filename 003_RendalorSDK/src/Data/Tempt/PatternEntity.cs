/*
 * Holds one row of the pattern table: its Pattern key, the byte code for it and the display type
 * read with it.
 */
#region

using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Tempt
{
    internal class PatternEntity
    {
        public Pattern Key { get; set; }
        public byte Value { get; set; }
        public Display DisplayType { get; set; }
    }
}
