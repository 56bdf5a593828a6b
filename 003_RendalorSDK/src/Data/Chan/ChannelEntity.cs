using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Chan
{
    /// <summary>
    /// A channel and its byte code.
    /// </summary>
    internal class ChannelEntity
    {
        public Channel Key { get; set; }
        public byte Value { get; set; }
    }
}
