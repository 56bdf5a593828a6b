/*
 * Listens on a TCP address, accepts base-station connections on a background task, and gives each
 * one a StationLinker that is registered with Client. Each linker's Send writes ASCII text to its
 * socket on a new task. A per-connection receive task reads whole messages and passes them to
 * linker.Recv. On any send or receive failure the error is logged, CloseByServer is called on the
 * linker, and on the receive side the socket is closed. Init is the only entry point, and every
 * connection it accepts shares the single Client created in the constructor.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Rendalor.SDK.Common.Logging;

namespace Rendalor.SDK.ApService
{
    internal class StationServer
    {
        /// <summary>
        /// Every accepted connection is handed to this one instance through Init, together with its
        /// endpoint text.
        /// </summary>
        internal readonly StationClient Client;

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public StationServer()
        {
            Client = new StationClient();
        }

        /// <summary>
        /// Returns false only when creating, binding or listening on the socket throws. Accepting
        /// runs after the method returns, so accept failures never reach the caller.
        /// </summary>
        public bool Init(string ip, uint port)
        {
            Socket socket;
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Bind(new IPEndPoint(IPAddress.Parse(ip), (int)port));
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                socket.Listen(1024);
            }
            catch
            {
                return false;
            }
            Task.Factory.StartNew(() =>
            {
                // The accept loop ends only when Accept throws; the listening socket is then
                // closed. A client whose keep-alive setup throws is closed and the loop goes on.
                while (true)
                {
                    Socket remote = null;
                    try
                    {
                        remote = socket.Accept();
                        // Turns keep-alive on, with 90000 ms of idle time before the first probe
                        // and 30000 ms between probes.
                        TcpConfig.SetKeepAliveValues(remote, true, 90000, 30000);
                    }
                    catch
                    {
                        if (remote == null)
                        {
                            break;
                        }
                        remote.Close();
                        continue;
                    }
                    var endPoint = remote.RemoteEndPoint as IPEndPoint;
                    if (endPoint == null)
                    {
                        continue;
                    }
                    var linker = new StationLinker
                    {
                        Descriptor = endPoint.ToString()
                    };
                    // Each Send call starts its own task and returns at once, so nothing here
                    // orders two overlapping sends on the same connection.
                    linker.Send = data => Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            var buf = Encoding.ASCII.GetBytes(data);
                            var pos = 0;
                            // Socket.Send may write only part of the buffer, so the loop continues
                            // from pos until every byte is out; a result of zero is treated as a
                            // failure.
                            do
                            {
                                var num = remote.Send(buf, pos, buf.Length - pos, SocketFlags.None);
                                if (num == 0)
                                    throw new Exception("result == 0");
                                pos += num;
                            } while (pos < buf.Length);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                            linker.CloseByServer();
                            linker.CloseServer = () => remote.Close();
                        }
                    });
                    // Gives the linker a way to close this connection's socket.
                    linker.CloseServer = () => remote.Close();
                    Client.Init(linker, endPoint.ToString());
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            while (true)
                            {
                                // Blocks until data is readable or the peer closes the connection.
                                // The 200 ms sleep gives more of the message time to arrive before
                                // reading.
                                remote.Poll(-1, SelectMode.SelectRead);
                                System.Threading.Thread.Sleep(200);
                                var segments = new System.Collections.Generic.List<byte[]>();
                                var buffer = new byte[2048];
                                var num = 0;

                                segments.Add(buffer);

                                // Reads into a 2048-byte buffer, doubled whenever it is full, and
                                // keeps going while more data turns up within 0.5 s (Poll takes
                                // microseconds).
                                do
                                {
                                    if (num == buffer.Length)
                                    {
                                        Array.Resize(ref buffer, buffer.Length * 2);
                                        segments[0] = buffer;
                                    }
                                    var received = remote.Receive(buffer, num, buffer.Length - num, SocketFlags.None);
                                    if (received == 0)
                                        throw new Exception("result == 0");
                                    num += received;

                                    // A message that starts with '@' carries four hex digits
                                    // giving the body length, and the total is that value plus 5.
                                    // For example, "@000A" followed by 10 characters is 15 bytes,
                                    // so reading stops early when this Receive call returned
                                    // exactly 15.
                                    if (buffer[0] == 64 && buffer.Length > 5)
                                    {
                                        var lenBuf = new byte[5];
                                        Array.Copy(buffer, lenBuf, 5);
                                        var lenStr = Encoding.ASCII.GetString(lenBuf).Substring(1);
                                        var len = Convert.ToInt32(lenStr, 16) + 5;
                                        if (received == len)
                                            break;
                                    }
                                } while (remote.Poll(500000, SelectMode.SelectRead));

                                // Swaps the full buffer for a copy cut to the num bytes actually
                                // received. The list then holds only that array, so bufData is
                                // exactly the received bytes.
                                segments.Remove(buffer);
                                var buf = new byte[num];
                                for (int i = 0; i < num; i++)
                                    buf[i] = buffer[i];
                                segments.Add(buf);

                                var bufData = new byte[segments.Sum(item => item.Length)];

                                num = 0;
                                foreach (var item in segments)
                                {
                                    item.CopyTo(bufData, num);
                                    num += item.Length;
                                }

                                // The whole read is decoded as ASCII and delivered as one string;
                                // with no Recv handler set, it is dropped.
                                if (linker.Recv != null)
                                    linker.Recv(linker, Encoding.ASCII.GetString(bufData));
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reaches here on any failure, including the peer closing (Receive
                            // returns 0), which ends this connection's loop.
                            Log.Error(ex);
                            linker.CloseByServer();
                            remote.Close();
                        }
                    });
                }
                socket.Close();
            });
            return true;
        }
    }
}
