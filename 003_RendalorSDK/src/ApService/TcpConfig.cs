/*
 * Sets per-socket TCP keep-alive timing through the KeepAliveValues IOControl. It lays the on/off
 * flag, the idle time and the probe interval (milliseconds) over a 12-byte buffer and passes that
 * buffer to the socket.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Rendalor.SDK.ApService
{
    internal class TcpConfig
    {
        /// <summary>
        /// Bytes shares memory with the three 32-bit fields, so reading Bytes gives those fields in
        /// machine byte order, at offsets 0, 4 and 8.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        struct TcpKeepAlive
        {
            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public unsafe fixed byte Bytes[12];
            [FieldOffset(0)]
            public UInt32 On_Off;
            [FieldOffset(4)]
            public UInt32 KeepaLiveTime;
            [FieldOffset(8)]
            public UInt32 KeepaLiveInterval;
        }

        public static unsafe int SetKeepAliveValues(Socket socket, bool onOff, uint keepaLiveTime, uint keepaLiveInterval)
        {
            int retVal;
            var value = new TcpKeepAlive();
            value.On_Off = Convert.ToUInt32(onOff);
            value.KeepaLiveTime = keepaLiveTime;
            value.KeepaLiveInterval = keepaLiveInterval;
            var inValue = new byte[12];
            for (var i = 0; i < 12; i++)
            {
                inValue[i] = value.Bytes[i];
            }
            // No output buffer is passed; StationServer ignores the returned count.
            retVal = socket.IOControl(IOControlCode.KeepAliveValues, inValue, null);
            return retVal;
        }
    }
}
