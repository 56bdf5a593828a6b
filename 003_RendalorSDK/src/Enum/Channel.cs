/*
 * String-backed channel a pack is sent on, compared by its text like Pattern.
 */
namespace Rendalor.SDK.Enum
{
    internal class Channel
    {
        public static readonly Channel Main = new Channel("Main");

        private readonly string _value;

        private Channel(string value)
        {
            _value = value;
        }

        public static Channel GetType(string value)
        {
            return new Channel(value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Channel;
            return other != null && _value == other._value;
        }

        public override int GetHashCode()
        {
            return _value == null ? 0 : _value.GetHashCode();
        }
    }
}
