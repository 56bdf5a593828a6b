using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ESL_Com;
using Xunit;

namespace Rendalor.Tests
{
    [Collection("3 label service")]
    public class SendServiceTests
    {
        private static readonly BlockingCollection<string> Messages = new BlockingCollection<string>();
        private static readonly SendService Service = Start();

        private static SendService Start()
        {
            var service = new SendService();
            service.GetResult += Messages.Add;
            Assert.True(service.StartServe());
            return service;
        }

        private static readonly string Bitmap = Service.GetBase64FromBit(ServerTests.Checkers(16, 16));

        private static string Tags(params string[] keys)
        {
            return "{" + string.Join(",", keys.Select(k => "\"" + k + "\":{\"Bitmap\":\"" + Bitmap + "\"}")) + "}";
        }

        /// <summary>
        /// The next result message that names the station, after the queue of the last send is empty.
        /// </summary>
        private static string Message(string station)
        {
            string message;
            do
            {
                Assert.True(Messages.TryTake(out message, 20000), "no result message");
            } while (!message.Contains("\"" + station + "/"));
            Station.Wait(() => SendService.queue_sendData.Count == 0);
            return message;
        }

        private static string Ok(string key)
        {
            return "\"" + key + "\":{\"status\":\"Ok\",\"battery\":100,\"signal\":-60}";
        }

        [Fact]
        public void IsOnLineTellsRegisteredStations()
        {
            using (new Station("L2"))
            {
                Assert.True(Service.IsOnLine("L2"));
                Assert.False(Service.IsOnLine("ZZ"));
            }
        }

        [Fact]
        public void SendTagsQueuesThePacksAndReportsEachResult()
        {
            using (var station = new Station("L3"))
            {
                Assert.Equal("{\"result\":\"Ok\"}", Service.SendTags_T10(Tags("L3/A00001", "L3/A00002")));
                var pack = station.ReadPack();
                Assert.StartsWith("0A000000020111HT*09L3A00001", pack.Substring(7));
                station.Answer(Station.Record("A00001"), Station.Record("A00002"));
                Assert.Equal("{" + Ok("L3/A00001") + "," + Ok("L3/A00002") + "}", Message("L3"));
                Assert.Equal("{}", Service.GetAllTagResult());

                Assert.Equal("{\"result\":\"Ok\"}", Service.SendTags_T40(Tags("L3/A00003")));
                Assert.StartsWith("29000000010111HT*09L3A00003", station.ReadPack().Substring(7));
                station.Answer(Station.Record("A00003"));
                Assert.Equal("{" + Ok("L3/A00003") + "}", Message("L3"));
            }
        }

        [Fact]
        public void QueuedPacksKeepTheirTimerAndAFailedPackFreesTheQueue()
        {
            using (var station = new Station("L8"))
            {
                // Eleven tags go as ten and one; a T40 call in between leaves the second pack at T10.
                var keys = Enumerable.Range(1, 11).Select(i => "L8/A000" + i.ToString("X2")).ToArray();
                Assert.Equal("{\"result\":\"Ok\"}", Service.SendTags_T10(Tags(keys)));
                Assert.StartsWith("0A0000000A0111", station.ReadPack().Substring(7));
                Assert.Equal("{\"result\":\"Ok\"}", Service.SendTags_T40(Tags("X8/A00001")));
                station.Answer(keys.Take(10).Select(k => Station.Record(k.Substring(3))).ToArray());
                Assert.StartsWith("0A000000010111HT*09L8A0000B", station.ReadPack().Substring(7));
                station.Answer(Station.Record("A0000B"));
                Message("L8");
                Assert.Equal("{" + Ok("L8/A0000B") + "}", Message("L8"));

                // The station is busy with a pack it has not answered: the queued tag fails and the
                // queue goes on.
                Assert.Equal("{\"result\":\"Success\"}", Service.SendLabels_T10(Tags("L8/A00021")));
                station.ReadPack();
                Assert.Equal("{\"result\":\"Ok\"}", Service.SendTags_T10(Tags("L8/A00022")));
                Station.Wait(() => SendService.queue_sendData.Count == 0);
                Assert.Equal("{\"L8/A00022\":{\"status\":\"Failed\",\"battery\":0,\"signal\":-255}}", Service.GetAllTagResult());
            }
        }

        [Fact]
        public void TagsOfAnOfflineStationFailAndAreGathered()
        {
            Assert.Equal("{\"result\":\"Ok\"}", Service.SendTags_T10(Tags("X6/A00009")));
            var failed = "{\"X6/A00009\":{\"status\":\"Failed\",\"battery\":0,\"signal\":-255}}";
            Assert.Equal(failed, Message("X6"));
            Assert.Equal(failed, Service.GetAllTagResult());
        }

        [Fact]
        public void SendLabelsSendsOneStationInOnePack()
        {
            using (var station = new Station("L4"))
            {
                Assert.Equal("{\"result\":\"Success\"}", Service.SendLabels_T40(Tags("L4/A00001", "L4/A00002")));
                Assert.StartsWith("29000000020111HT*09L4A00001", station.ReadPack().Substring(7));
                station.Answer(Station.Record("A00001"), Station.Record("A00002"));
                Assert.Equal("{" + Ok("L4/A00001") + "," + Ok("L4/A00002") + "}", Message("L4"));
            }
            var error = Assert.Throws<Exception>(() => Service.SendLabels_T10(Tags("L4/A00001", "L9/A00002")));
            Assert.Contains("The same package can not have other station!", error.Message);
        }

        [Fact]
        public void ResultJsonTellsOkFailedAndBattery()
        {
            using (var station = new Station("L7"))
            {
                Assert.Equal("{\"result\":\"Success\"}", Service.SendLabels_T10(Tags("L7/A00001", "L7/A00002")));
                Assert.StartsWith("0A", station.ReadPack().Substring(7));
                station.Answer(Station.Record("A00001"), Station.Record("A00002", "01", "01", "1E"));
                Assert.Equal("{" + Ok("L7/A00001") + ",\"L7/A00002\":{\"status\":\"Failed\",\"battery\":0,\"signal\":30}}", Message("L7"));
            }
        }

        [Fact]
        public void SetDataSendsOneLabel()
        {
            using (var station = new Station("L5"))
            {
                Assert.Equal("ok", Service.SetData("{\"Station\":\"L5\",\"TagId\":\"A00005\",\"Bitmap\":\"" + Bitmap + "\"}"));
                Assert.Contains("HT#3CA00005", station.ReadPack());
                station.Answer(Station.Record("A00005"));
                Assert.Equal("{" + Ok("L5/A00005") + "}", Message("L5"));
            }
            Assert.Equal("fail", Service.SetData("{\"Station\":\"L5\"}"));
        }

        [Fact]
        public void BitmapGoesToBase64AndBack()
        {
            var bitmap = Service.GetBitFromBase64(Bitmap);
            Assert.Equal(new Size(16, 16), bitmap.Size);
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(7, 3).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(8, 3).ToArgb());
        }

        [Fact]
        public void TagsTooFarApartAreRegrouped()
        {
            var tags = new[] { "000010", "01000E", "01000F", "010010" }.Select(id => new jsonData { Station = "01", TagId = id }).ToList();
            var groups = Service.ExcepTag(tags);
            Assert.Equal(new[] { "000010", "01000E" }, groups[0].Select(t => t.TagId));
            Assert.Equal(new[] { "01000F", "010010" }, groups[1].Select(t => t.TagId));
        }
    }
}
