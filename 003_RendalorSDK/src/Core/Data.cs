using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Core
{
    /// <summary>
    /// A pack waiting for its station, with the work it does and the extdata of Process.
    /// </summary>
    internal class Data
    {
        public string SendData { get; set; }
        public string StationId { get; set; }
        public Work Work { get; set; }
        public Result Result { get; set; }
        public object ExtData { get; set; }
    }
}
