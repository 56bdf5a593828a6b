/*
 * Values for an Epop100 display: two number strings plus nullable unit and sale flags. A null flag
 * leaves its sign hidden.
 */
namespace Rendalor.SDK.Data.Segment.Epop
{
    public class Epop100Entity
    {
        #region Public Properties

        public string Data0 { get; set; }

        public string Data1 { get; set; }

        public bool? ShowGram { get; set; }

        public bool? ShowYuan { get; set; }

        public bool? ShowKilogram { set; get; }

        public bool? ShowGe { get; set; }

        public bool? ShowSale { get; set; }

        #endregion
    }
}
