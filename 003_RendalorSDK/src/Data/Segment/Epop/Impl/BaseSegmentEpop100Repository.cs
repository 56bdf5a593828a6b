/*
 * Turns an Epop100Entity into hex for a segment display: digit data followed by twelve sign
 * states. GetData joins the subclass's GetData0 with GetData1, makes one cell per character and
 * hands the cells to a BaseSegmentService. GetSign collects GetSign0 to GetSign11, in that order,
 * for the same service. Subclasses fix how Data0 is laid out and which signs depend on it by
 * overriding GetData0 and GetSign5, and some override other signs too. Any exception in the public
 * steps is wrapped in a new SdkException carrying the original's text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Data.Segment.Impl;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;
using Result = Rendalor.SDK.Result;

namespace Rendalor.SDK.Data.Segment.Epop.Impl
{
    internal abstract class BaseSegmentEpop100Repository : ISegmentEpop100Repository
    {
        #region Protected Fields

        /// <summary>
        /// Shared by GetData and GetSign, and created once per repository in the constructor.
        /// </summary>
        protected readonly IBaseSegmentService baseSegment;

        #endregion

        #region Public Constructors

        public BaseSegmentEpop100Repository()
        {
            // Both repositories come from Assembler, and each repository instance builds its own
            // service.
            baseSegment = new BaseSegmentService(Assembler.CreateBaseSegmentRespository(), Assembler.CreateBaseSignRespository());
        }

        #endregion

        #region Public Methods

        public virtual string GetData(Epop100Entity segment)
        {
            try
            {
                var list = new List<BaseSegment>();
                var gettingData = new StringBuilder();
                // In the normal case GetData0 and GetData1 give five characters each, ten cells in
                // all. Their order here is the order of the cells passed to GetHexSegment.
                gettingData.Append(GetData0(segment));
                gettingData.Append(GetData1(segment));
                string data = gettingData.ToString();
                foreach (var ch in data)
                {
                    var baseSegment = new BaseSegment();
                    string s = ch.ToString(CultureInfo.InvariantCulture);
                    // "X" marks a blank cell, stored as value 1 with Hide. Any other character is
                    // parsed as one hex digit and shown; a character outside 0-9 and A-F makes
                    // Convert.ToInt32 throw, and that exception is wrapped below.
                    if (s.Equals("X"))
                    {
                        baseSegment.HexData = 1;
                        baseSegment.SegmentStatus = SegmentStatus.Hide;
                    }
                    else
                    {
                        baseSegment.HexData = Convert.ToInt32(s, 16);
                        baseSegment.SegmentStatus = SegmentStatus.Show;
                    }
                    list.Add(baseSegment);
                }
                return this.baseSegment.GetHexSegment(list);
            }
            catch (Exception e)
            {
                // Every exception, including an SdkException from GetData0 or GetData1, is
                // rethrown as a new SdkException whose message is the full text of the original.
                throw new SdkException(e.ToString());
            }
        }

        public abstract string GetData0(Epop100Entity segment);

        /// <summary>
        /// Lays out Data1 in five cells. Null or empty gives five blanks. Without a dot, ".00" is
        /// appended; then dots are removed and the result is left-padded with X to five characters.
        /// Examples: "12.5" gives "XX125", and "7" becomes "7.00" and then "XX700". PadLeft never
        /// shortens, so longer input yields more than five cells.
        /// </summary>
        public virtual string GetData1(Epop100Entity segment)
        {
            string result = segment.Data1;
            if (string.IsNullOrEmpty(result))
            {
                return "XXXXX";
            }
            if (!Utils.IsHexString(result))
            {
                throw new SdkException(Result.InvalidData, "Invalid data {0}:", segment.Data1);
            }
            if (!Utils.HasDotString(result))
            {
                result += ".00";
            }
            result = result.Replace(".", string.Empty);
            result = result.PadLeft(5, 'X');
            return result;
        }

        public virtual string GetHexData(Epop100Entity segment)
        {
            try
            {
                var strBuilder = new StringBuilder();
                strBuilder.Append(GetData(segment));
                // The digit hex comes first and the sign hex second.
                strBuilder.Append(GetSign(segment));
                return strBuilder.ToString();
            }
            catch (Exception e)
            {
                throw new SdkException(e.ToString());
            }
        }

        public virtual string GetSign(Epop100Entity segment)
        {
            try
            {
                // The twelve states are added in index order 0 to 11. Their position in the list
                // is what GetHexSign receives, so reordering these lines changes the output.
                var baseSign = new BaseSign();
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign0(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign1(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign2(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign3(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign4(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign5(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign6(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign7(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign8(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign9(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign10(segment)});
                baseSign.BaseBinaries.Add(new BaseSignBinary{SignStatus = GetSign11(segment)});
                return baseSegment.GetHexSign(baseSign);
            }
            catch (Exception ex)
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Signs 0 to 3 follow ShowSale: true flashes, false shows and null hides.
        /// </summary>
        public virtual SignStatus GetSign0(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowSale != null)
            {
                result = segment.ShowSale.Value ? SignStatus.Flash : SignStatus.Show;
            }
            return result;
        }

        public virtual SignStatus GetSign1(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowSale != null)
            {
                result = segment.ShowSale.Value ? SignStatus.Flash : SignStatus.Show;
            }
            return result;
        }

        /// <summary>
        /// Sign 10 follows ShowKilogram and is shown only when it is true.
        /// </summary>
        public virtual SignStatus GetSign10(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowKilogram != null)
            {
                result = segment.ShowKilogram.Value ? SignStatus.Show : SignStatus.Hide;
            }
            return result;
        }

        /// <summary>
        /// Sign 11 follows ShowGe and is shown only when it is true.
        /// </summary>
        public virtual SignStatus GetSign11(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowGe != null)
            {
                result = segment.ShowGe.Value ? SignStatus.Show : SignStatus.Hide;
            }
            return result;
        }

        public virtual SignStatus GetSign2(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowSale != null)
            {
                result = segment.ShowSale.Value ? SignStatus.Flash : SignStatus.Show;
            }
            return result;
        }

        public virtual SignStatus GetSign3(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowSale != null)
            {
                result = segment.ShowSale.Value ? SignStatus.Flash : SignStatus.Show;
            }
            return result;
        }

        /// <summary>
        /// Sign 4 stays hidden unless a model overrides it.
        /// </summary>
        public virtual SignStatus GetSign4(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            return result;
        }

        /// <summary>
        /// Each model decides sign 5, either from Data0 or by keeping it hidden.
        /// </summary>
        public abstract SignStatus GetSign5(Epop100Entity segment);

        public virtual SignStatus GetSign6(Epop100Entity segment)
        {
            // Signs 6 and 7 are shown whenever Utils.HasValue accepts Data1.
            SignStatus result = Utils.HasValue(segment.Data1) ? SignStatus.Show : SignStatus.Hide;
            return result;
        }

        public virtual SignStatus GetSign7(Epop100Entity segment)
        {
            SignStatus result = Utils.HasValue(segment.Data1) ? SignStatus.Show : SignStatus.Hide;
            return result;
        }

        /// <summary>
        /// Sign 8 follows ShowGram and is shown only when it is true.
        /// </summary>
        public virtual SignStatus GetSign8(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowGram != null)
            {
                result = segment.ShowGram.Value ? SignStatus.Show : SignStatus.Hide;
            }
            return result;
        }

        /// <summary>
        /// Sign 9 follows ShowYuan and is shown only when it is true.
        /// </summary>
        public virtual SignStatus GetSign9(Epop100Entity segment)
        {
            SignStatus result = SignStatus.Hide;
            if (segment.ShowYuan != null)
            {
                result = segment.ShowYuan.Value ? SignStatus.Show : SignStatus.Hide;
            }
            return result;
        }

        #endregion
    }
}
