using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Rendalor.SDK;
using Rendalor.SDK.Common.Imaging;
using Rendalor.SDK.Core;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Event;
using Rendalor.SDK.Exceptions;
using Xunit;
using Font = Rendalor.SDK.Enum.Font;

namespace Rendalor.Tests
{
    [Collection("2 server")]
    public class ServerTests
    {
        private static TagEntity Tag(string tagId, Pattern pattern, params DataEntity[] data)
        {
            return new TagEntity { TagId = tagId, Pattern = pattern, DataList = data.ToList() };
        }

        private static DataEntity Element(Feild feild, Font font, string data, uint index = 0)
        {
            return new DataEntity { Feild = feild, Font = font, Data = data, X = 2, Y = 3, Index = index };
        }

        internal static Bitmap Checkers(int width, int height)
        {
            var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    bitmap.SetPixel(x, y, x < 8 ? Color.Black : Color.White);
            return bitmap;
        }

        [Fact]
        public void StationRegistersAndGoesOffline()
        {
            var events = new List<StationEventArg>();
            var cached = new List<CachedEventArgs>();
            Server.Instance.StationEventHandler += (s, e) => { if (e.StationId == "R8") events.Add(e); };
            Server.Instance.CacheEventHandler += (s, e) => { if (e.StationId == "R8") cached.Add(e); };
            using (new Station("R8"))
            {
                Assert.Contains("R8", Server.Instance.GetOnlineStationList);
                Assert.DoesNotContain("R8", Server.Instance.GetWorkingStationList);
            }
            Station.Wait(() => Server.Instance.GetOfflineStatusList.Any(s => s.StationId == "R8" && !s.Online && s.DateTime.HasValue));
            Assert.DoesNotContain("R8", Server.Instance.GetOnlineStationList);
            Assert.Equal(new[] { true, false }, events.Select(e => e.Online));
            Assert.False(cached.Single().Cached);
        }

        [Fact]
        public void AsciiPackOfEveryElementComesBackAsResults()
        {
            var imageFile = Path.Combine(Path.GetTempPath(), "rendalor-test-logo.bmp");
            Checkers(16, 8).Save(imageFile, ImageFormat.Bmp);
            var tags = new List<TagEntity>
            {
                Tag("A00001", Pattern.UpdatedPattern,
                    Element(Feild.Text, Font.f12px, "AB中"),
                    Element(Feild.Price, Font.p24px, "12.50"),
                    new DataEntity { Feild = Feild.Barcode, Font = Font.Code128Ext, Data = "123", DataExt = 32 },
                    Element(Feild.Line, Font.Hline, "120"),
                    Element(Feild.Battery, Font.Battery, "9"),
                    Element(Feild.QRCode, Font.q21px, "hello"),
                    Element(Feild.Image, Font.Image, imageFile),
                    Element(Feild.Text, Font.f12px, new string('A', 260))),
                Tag("A00002", Pattern.UpdatedUicode1Pattern, Element(Feild.Text, Font.u12px, "中"), Element(Feild.Flash, Font.Flash, "10")),
                Tag("A00003", Pattern.UpdatedUicode2Pattern, Element(Feild.Text, Font.u16px, "Ab"))
            };
            var extdata = new object();
            using (var station = new Station("R9"))
            {
                Assert.Same(Result.Ok, Server.Instance.SetData("R9", tags));
                var result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.Process(extdata));

                var pack = station.ReadPack();
                Assert.StartsWith(string.Format("@{0:X6}A0000100021100", pack.Length - 7), pack);
                Assert.Contains("4142D6D0", pack);
                Assert.Contains("313233", pack);
                Assert.Contains("0078", pack);
                Assert.Contains("4E2D", pack);
                Assert.Contains("000A", pack);
                Assert.EndsWith("|001AA0000305080200030800410062", pack);
                Assert.Contains("F0020003024141414141", pack);

                station.Answer(Station.Record("A00001"), Station.Record("A00002"), Station.Record("A00003"));
                var args = Station.Await(result);
                Assert.Same(extdata, args.ExtData);
                Assert.Equal(Work.UpdateData, args.Work);
                Assert.Equal(new[] { "A00001", "A00002", "A00003" }, args.ResultList.Select(r => r.TagId));

                // An answer longer than the 2048 bytes of one read comes back whole.
                var many = Enumerable.Range(0x100, 120).Select(i => Tag(i.ToString("X6"), Pattern.UpdatedPattern, Element(Feild.Text, Font.f12px, "A"))).ToList();
                result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.SetData("R9", many));
                Assert.Same(Result.Ok, Server.Instance.Process());
                station.ReadPack();
                station.Answer(many.Select(t => Station.Record(t.TagId)).ToArray());
                Assert.Equal(120, Station.Await(result).ResultList.Count);
            }
            Assert.Throws<SdkException>(() => Server.Instance.SetData("R9", new List<TagEntity> { Tag("A00005", Pattern.UpdatedPattern, Element(Feild.QRCode, Font.q21px, new string('x', 100))) }));
        }

        [Fact]
        public void PixelPackCarriesImageBitsInHtSegments()
        {
            var bitmap = Checkers(212, 104);
            var tags = new List<TagEntity>
            {
                Tag("B00001", Pattern.UpdatedPattern, Element(Feild.Text, Font.f12px, ImageReader.GetImageData(0, bitmap))),
                Tag("B00002", Pattern.UpdatedPattern, new DataEntity { Feild = Feild.Text, Font = Font.f12px, DataImage = bitmap })
            };
            using (var station = new Station("R0"))
            {
                Assert.Same(Result.Ok, Server.Instance.SetData("R0", tags, ProtocolType.Pixel, TimerMode.T40s));
                var result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.Process());

                var pack = station.ReadPack();
                Assert.StartsWith("29000000020111HT*09R0B000010001000040HT$", pack.Substring(7));
                var twoRows = "FF" + new string('0', 52) + "FF" + new string('0', 52);
                Assert.Contains("HT&3CB00001340101" + twoRows, pack);
                Assert.Contains("HT&3CB00002340101" + twoRows, pack);
                Assert.Contains("HT#3CB00002343401", pack);
                Assert.EndsWith("HT!06B00001000132", pack);

                station.Answer(Station.Record("B00001"), Station.Record("B00002"));
                Assert.Equal(2, Station.Await(result).ResultList.Count);
            }
        }

        [Fact]
        public void SegmentTagsAreEncodedAsDigitsAndSigns()
        {
            var tags = new List<TagEntity>
            {
                Tag("C00001", Pattern.UpdatedSegment,
                    Element(Feild.Text, Font.f12px, "12.34", 0), Element(Feild.Text, Font.f12px, "5", 1),
                    Element(Feild.Text, Font.f12px, "6", 2), Element(Feild.Text, Font.f12px, "7", 3)),
                Tag("C00002", Pattern.UpdatedEPop1,
                    new[] { "1.5", "3", "1", "0", "1", "0", "" }.Select((d, i) => Element(Feild.Text, Font.f12px, d, (uint)i)).ToArray()),
                Tag("C00003", Pattern.OffSegment)
            };
            using (var station = new Station("R1"))
            {
                Assert.Same(Result.Ok, Server.Instance.SetData("R1", tags));
                var result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.Process());

                var pack = station.ReadPack();
                Assert.Contains("C000010D414141410102030441414105414141064141410740404040555400000000|", pack);
                Assert.Contains("C000020E", pack);
                Assert.EndsWith("C0000311FF", pack);

                station.Answer(Station.Record("C00001"), Station.Record("C00002"), Station.Record("C00003"));
                Assert.Equal(3, Station.Await(result).ResultList.Count);
            }
        }

        [Fact]
        public void DisplayIdIsReportedAsItsWork()
        {
            using (var station = new Station("R2"))
            {
                Assert.Same(Result.Ok, Server.Instance.SetDisplayId("R2", "D00001"));
                var result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.Process());

                Assert.Equal("@00001CD0000100001100000AD000010930", station.ReadPack());
                station.Answer(Station.Record("D00001"));
                Assert.Equal(Work.DisplayId, Station.Await(result).Work);
            }
        }

        [Fact]
        public void WakeUpTimesAreSentAtOnce()
        {
            using (var station = new Station("R3"))
            {
                var result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.SetWakeUpTimeStart("R3", new TimeEntity { TagId = "E00001", SetTime = 0x1E }));
                Assert.EndsWith("000EE000011200001E", station.ReadPack());
                station.Answer(Station.Record("E00001"));
                Station.Await(result);

                result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.SetWakeUpTimeEnd("R3", 5));
                Assert.EndsWith("000E00000013000005", station.ReadPack());
                station.Answer(Station.Record("000000"));
                Station.Await(result);
            }
        }

        [Fact]
        public void WakeUpAndWorkCommandsCarryTheTagIds()
        {
            using (var station = new Station("R4"))
            {
                var result = station.NextResult();
                Assert.Same(Result.Ok, Server.Instance.Wakeup("R4", new List<string> { "F00001", "F00002" }));
                Assert.Same(Result.Ok, Server.Instance.Process());
                var command = station.ReadPack();
                Assert.StartsWith("0A000000020101HT*09R4F000010001", command);
                Assert.Contains("HT#3CF00001", command);
                Assert.Contains("HT#3CF00002", command);
                station.Answer(Station.Record("F00001"), Station.Record("F00002"));
                Station.Await(result);

                result = station.NextResult();
                var tags = new List<TagEntity> { new TagEntity { TagId = "F0000B" }, new TagEntity { TagId = "F00001" } };
                Assert.Same(Result.Ok, Server.Instance.SetWrork("R4", tags, 30, true));
                Assert.Same(Result.Ok, Server.Instance.Process());
                Assert.StartsWith("0A000000020101HT*09R4F00001000A001E41", station.ReadPack());
                station.Answer(Station.Record("F00001"), Station.Record("F0000B"));
                Station.Await(result);
            }
        }
    }
}
