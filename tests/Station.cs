// Plays a base station on loopback, by the wire format of shared/gaps.md: registers, reads the
// packs the server sends and answers them with result records.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rendalor.SDK.Core;
using Rendalor.SDK.Event;
using Xunit;

namespace Rendalor.Tests
{
    internal sealed class Station : IDisposable
    {
        private static readonly Lazy<int> ServerPort = new Lazy<int>(StartServer);
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;

        public Station(string id) : this(id, ServerPort.Value)
        {
        }

        public Station(string id, int port)
        {
            Id = id;
            _client = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 15000 };
            _stream = _client.GetStream();
            Write(id + ",0,0");
            Assert.StartsWith("ok \"", Read(1) + ReadAvailable());
            Wait(() => Server.Instance.GetOnlineStationList.Contains(id));
        }

        public string Id { get; private set; }

        /// <summary>
        /// A pack as the server sent it: "@" + 6 hex length + body, or an unframed command.
        /// </summary>
        public string ReadPack()
        {
            var head = Read(1);
            if (head != "@")
            {
                return head + ReadAvailable();
            }
            var length = Read(6);
            return head + length + Read(Convert.ToInt32(length, 16));
        }

        /// <summary>
        /// Sends result records (18 hex characters a tag), reads the server's "$" and waits until
        /// the station is idle.
        /// </summary>
        public void Answer(params string[] records)
        {
            var data = string.Concat(records);
            Write(string.Format("@{0:X4}{1}", data.Length, data));
            Assert.Equal("$", Read(1));
            // The station is idle again, ready for the next pack, once it has left the working list.
            Wait(() => !Server.Instance.GetWorkingStationList.Contains(Id));
            Thread.Sleep(100);
        }

        /// <summary>
        /// Completes with the next result event of this station.
        /// </summary>
        public Task<ResultEventArgs> NextResult()
        {
            var source = new TaskCompletionSource<ResultEventArgs>();
            EventHandler<ResultEventArgs> handler = null;
            handler = (sender, args) =>
            {
                if (args.ResultList.Any(r => r.StationId == Id))
                {
                    Server.Instance.ResultEventHandler -= handler;
                    source.TrySetResult(args);
                }
            };
            Server.Instance.ResultEventHandler += handler;
            return source.Task;
        }

        public static T Await<T>(Task<T> task)
        {
            Assert.True(task.Wait(20000), "no result event");
            return task.Result;
        }

        public static void Wait(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(condition());
        }

        public void Dispose()
        {
            _client.Close();
        }

        private void Write(string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            _stream.Write(bytes, 0, bytes.Length);
        }

        private string Read(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = _stream.Read(buffer, read, count - read);
                Assert.True(n > 0, "connection closed");
                read += n;
            }
            return Encoding.ASCII.GetString(buffer);
        }

        private string ReadAvailable()
        {
            var sb = new StringBuilder();
            Thread.Sleep(300);
            while (_client.Available > 0)
            {
                sb.Append(Read(_client.Available));
                Thread.Sleep(100);
            }
            return sb.ToString();
        }

        private static int StartServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Assert.True(Server.Instance.StartService("127.0.0.1", (uint)port).Success);
            return port;
        }

        public static string Record(string tagId, string status = "00", string power = "00", string signal = "C4")
        {
            return tagId + status + power + signal + "000000";
        }
    }
}
