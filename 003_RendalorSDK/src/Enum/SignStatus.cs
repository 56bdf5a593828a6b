/*
 * String-backed state of one segment symbol, as its two bits.
 */
namespace Rendalor.SDK.Enum
{
    internal class SignStatus
    {
        public static readonly SignStatus Hide = new SignStatus("00");
        public static readonly SignStatus Show = new SignStatus("01");
        public static readonly SignStatus Flash = new SignStatus("10");

        private readonly string _value;

        private SignStatus(string value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
