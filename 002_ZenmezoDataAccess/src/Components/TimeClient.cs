/*
 * Asks an NTP server for the current UTC time over UDP and reports whether the local clock lies
 * within 15 minutes of it. TryGetIsTimeCorrect calls TryGetServerTime, which wraps Connect and
 * turns any exception into a false result.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Zenmezo.DataAccess.Components
{
    public class TimeClient
    {
        const double ThresholdMinutes = 15;

        public static bool TryGetIsTimeCorrect(out bool isTimeCorrect)
        {
            DateTime serverTime;
            var result = TryGetServerTime(out serverTime);
            // On failure serverTime is DateTime.MinValue, so the difference is huge and
            // isTimeCorrect comes out false; only the return value separates a failed query from a
            // skewed clock.
            var timeDiff = serverTime - DateTime.UtcNow;
            isTimeCorrect = Math.Abs(timeDiff.TotalMinutes) < ThresholdMinutes;
            return result;
        }


        static bool TryGetServerTime(out DateTime serverTime)
        {
            var result = false;
            try
            {
                serverTime = Connect();
                result = true;
            }
            catch
            {
                serverTime = DateTime.MinValue;
            }

            return result;
        }

        static DateTime Connect()
        {
            var ntpData = new byte[48];
            // 0x1B marks an NTP version 3 client request; the other bytes stay zero.
            ntpData[0] = 0x1B;

            // The host is a setting (pool.ntp.org by default); the socket below speaks IPv4.
            var address = Dns.GetHostAddresses(Properties.Settings.Default.TimeServerHost).First(a => a.AddressFamily == AddressFamily.InterNetwork);

            var ipEndpoint = new IPEndPoint(address, 123);

            ulong intPart, fractPart;
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(ipEndpoint);
                // A reply that never arrives makes Receive throw after five seconds instead of
                // blocking, and TryGetServerTime catches that.
                socket.ReceiveTimeout = 5000;

                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }

            // Bytes 40 to 47 hold the server's transmit timestamp: whole seconds since 1900, then
            // a 32-bit binary fraction.
            intPart = BitConverter.ToUInt32(ntpData, 40);
            fractPart = BitConverter.ToUInt32(ntpData, 44);

            // NTP fields are big-endian, while BitConverter reads them in machine order, so they
            // are byte-reversed here.
            intPart = SwapEndianness(intPart);
            fractPart = SwapEndianness(fractPart);

            // The fraction counts 1/2^32 seconds, so 0x80000000 adds 500 ms.
            var milliseconds = intPart * 1000 + (fractPart * 1000) / 0x100000000L;

            var networkDateTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds((long)milliseconds);

            return networkDateTime;
        }

        static uint SwapEndianness(ulong x)
        {
            return (uint)(((x & 0xff) << 24) +
                          ((x & 0xff00) << 8) +
                          ((x & 0xff0000) >> 8) +
                          ((x & 0xff000000) >> 24));
        }
    }
}
