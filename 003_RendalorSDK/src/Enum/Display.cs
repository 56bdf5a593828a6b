/*
 * String-backed display type of a pattern, compared by its text like Pattern.
 */
namespace Rendalor.SDK.Enum
{
    internal class Display
    {
        public static readonly Display Digit = new Display("Digit");
        public static readonly Display Segment = new Display("Segment");
        public static readonly Display Special = new Display("Special");

        private readonly string _value;

        private Display(string value)
        {
            _value = value;
        }

        public static Display GetType(string value)
        {
            return new Display(value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Display;
            return other != null && _value == other._value;
        }

        public override int GetHashCode()
        {
            return _value == null ? 0 : _value.GetHashCode();
        }
    }
}
