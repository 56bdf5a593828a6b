/*
 * Wraps a serial error code string as a value: equality and hashing go by the string, six known
 * codes are predefined, and ToString maps them to short labels. GetSerialError wraps any string,
 * and the result compares equal to a predefined instance that has the same text.
 */
namespace Rendalor.SDK.ApService
{
    /// <summary>
    /// 串口明细 错误码枚举
    /// </summary>
    internal class SerialError
    {
        /// <summary>
        /// Compared with string equality, which is ordinal and case-sensitive, so a lower-case
        /// version of a known code matches none of them.
        /// </summary>
        private readonly string _err;

        public SerialError(string err)
        {
            _err = err;
        }

        internal static readonly SerialError E7 = new SerialError("26F300000000E70000");
        internal static readonly SerialError E8 = new SerialError("26F300000000E80000");
        internal static readonly SerialError E9 = new SerialError("26F300000000E90000");
        internal static readonly SerialError EA = new SerialError("26F300000000EA0000");
        internal static readonly SerialError EB = new SerialError("26F300000000EB0000");
        internal static readonly SerialError EC = new SerialError("26F300000000EC0000");

        /// <summary>
        /// Always creates a new instance, so compare the result with E7 to EC through Equals; == is
        /// not overloaded and compares references.
        /// </summary>
        public static SerialError GetSerialError(string ERR)
        {
            return new SerialError(ERR);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var erro = obj as SerialError;
            if (erro == null)
            {
                return false;
            }
            return _err == erro._err;
        }

        public override int GetHashCode()
        {
            return _err.GetHashCode();
        }

        /// <summary>
        /// Only the six known codes get a label, for example "26F300000000E70000" gives "ERRE7".
        /// </summary>
        public override string ToString()
        {
            switch (_err)
            {
                case "26F300000000E70000":
                    {
                        return "ERRE7";
                    }
                case "26F300000000E80000":
                    {
                        return "ERRE8";
                    }
                case "26F300000000E90000":
                    {
                        return "ERRE9";
                    }
                case "26F300000000EA0000":
                    {
                        return "ERREA";
                    }
                case "26F300000000EB0000":
                    {
                        return "ERREB";
                    }
                case "26F300000000EC0000":
                    {
                        return "ERREC";
                    }
                default:
                    // Any other code gives an empty string, not the code itself.
                    return string.Empty;
            }
        }
    }
}
