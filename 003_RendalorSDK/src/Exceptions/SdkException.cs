using System;

namespace Rendalor.SDK.Exceptions
{
    /// <summary>
    /// Error raised inside the SDK; the Result form puts the result's name before the message.
    /// </summary>
    [Serializable]
    public class SdkException : Exception
    {
        public SdkException(string message) : base(message)
        {
        }

        public SdkException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public SdkException(Result result, string format, params object[] args)
            : base(string.Format("{0}: {1}", result, string.Format(format, args)))
        {
        }
    }
}
