using System.Linq;
using Rendalor.SDK.Common.Coding;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Data.Pack;
using Rendalor.SDK.Data.Pack.Impl;
using Rendalor.SDK.Data.Payload;
using Rendalor.SDK.Data.Payload.Segment;
using Rendalor.SDK.Data.Payload.Segment.Impl;
using Rendalor.SDK.Data.Segment;
using Rendalor.SDK.Data.Segment.Esl170;
using Rendalor.SDK.Data.Segment.Esl170.Impl;
using Rendalor.SDK.Data.Segment.Impl;
using Rendalor.SDK.Data.TagResult.Impl;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Xunit;

namespace Rendalor.Tests
{
    public class RuleTests
    {
        [Fact]
        public void UtilsReadNumbersFlagsAndHex()
        {
            Assert.Equal("12.30", Utils.getDoubleStr("12.3", 2));
            Assert.Equal("5", Utils.getDoubleStr("5", 0));
            Assert.Equal("", Utils.getDoubleStr("", 2));
            Assert.Equal(3, Utils.GetINTLenth("123.45"));
            Assert.Equal(new bool?[] { true, true, false, false, null }, new[] { "1", "true", "0", "false", "" }.Select(Utils.ConverToBool));
            Assert.True(Utils.IsHexTagId("A0000f"));
            Assert.False(Utils.IsHexTagId("A0000"));
            Assert.False(Utils.IsHexTagId("A0000G"));
            Assert.True(Utils.IsHexString("12.5"));
            Assert.False(Utils.IsHexString("12,5"));
            Assert.False(Utils.HasDotString(null));
            int value;
            Assert.True(Utils.TryParseHexNumber("FFFF", out value));
            Assert.Equal(0xFFFF, value);
            Assert.False(Utils.TryParseHexNumber("XYZ", out value));
        }

        [Fact]
        public void CodeWritesTextAsHexAndRefusesCharactersOutOfRange()
        {
            Assert.Equal("41D6D0", Code.ToGB2312("A中"));
            Assert.Equal("00414E2D", Code.ToUnicode1("A中"));
            Assert.Equal("00410062", Code.ToUnicode2("Ab"));
            Assert.Equal("1EA0", Code.ToUnicode2("\u1EA0"));
            Assert.Equal("0078", Code.ConvertIntStringToHex("120"));
            Assert.Throws<SdkException>(() => Code.ToGB2312("A\u0001"));
            Assert.Throws<SdkException>(() => Code.ToUnicode2("中"));
        }

        [Fact]
        public void SegmentDigitsAndSignsBecomeHex()
        {
            var hex = new Segment170Repository().GetHexData(new Esl170Entity { Data0 = "1.5", Data3 = "7" });
            Assert.Equal("4141414141410105" + "41414141" + "41414141" + "41414107" + "40404040" + "410400000000", hex);
            Assert.Throws<SdkException>(() => new Segment170Repository().GetHexData(new Esl170Entity { Data1 = "12345" }));

            var sign = new BaseSign();
            sign.BaseBinaries.Add(new BaseSignBinary { SignStatus = SignStatus.Flash });
            sign.BaseBinaries.Add(new BaseSignBinary { SignStatus = SignStatus.Show });
            Assert.Equal("900000000000", new BaseSignRespository().GetHexSign(sign));
        }

        [Fact]
        public void EpopPriceChoosesTheModelByItsDigits()
        {
            var repository = new PayloadSegmentRepository();
            var values = new[] { "123.45", "12.5", "1.5", "0" };
            var hex = values.Select(price => repository.GetPayloadV2(new PayloadSegmentEntity
            {
                Pattern = Pattern.UpdatedEPop1,
                Content = new[] { price, "", "", "", "", "", "" }.Select((d, i) => new SegmentEntity { Data = d, Index = (uint)i }).ToList()
            }).Substring(0, 10));
            Assert.Equal(new[] { "0102030405", "0102050041", "0105004141", "4141000000" }, hex);
        }

        [Fact]
        public void PackRefusesTagIdsTooFarApart()
        {
            var pack = new PackEntity
            {
                LoadEntity = new IPayloadEntity[]
                {
                    new PayloadSegmentEntity { TagId = "000001", Pattern = Pattern.OffSegment },
                    new PayloadSegmentEntity { TagId = "010001", Pattern = Pattern.OffSegment }
                }
            };
            Assert.Throws<SdkException>(() => new PackRespository().GetPackData(pack, false, true, ProtocolType.ASCII, TimerMode.T10s));

            pack.LoadEntity[1].TagId = "010000";
            Assert.Equal("@00002B000001FFFF1100000A00000111FF|000A01000011FF",
                new PackRespository().GetPackData(pack, false, true, ProtocolType.ASCII, TimerMode.T10s));
        }

        [Fact]
        public void ResultRecordsGiveStatusPowerAndSignal()
        {
            var results = new ResultRespository().GetResultEntities("01", "A00001" + "00" + "00" + "C4" + "000000" + "A00002" + "01" + "02" + "1E" + "000000");
            Assert.Equal(new[] { "A00001", "A00002" }, results.Select(r => r.TagId));
            Assert.Equal(new[] { TagStatus.Success, TagStatus.Faild }, results.Select(r => r.TagStatus).ToArray());
            Assert.Equal(new[] { Power.Full, Power.Low }, results.Select(r => r.Power).ToArray());
            Assert.Equal(new[] { -60, 30 }, results.Select(r => r.Signal));
            Assert.All(results, r => Assert.Equal("01", r.StationId));
        }
    }
}
