using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace AlneTix.UrlSniffer
{
    public delegate void UrlArriveEventHandler(string url);

    public interface IUrlSniffer
    {
        event UrlArriveEventHandler OnUrlArrive;
        void StartSniffer();
        void StopSniffer();
    }

    /// <summary>
    /// Captures the machine's IPv4 TCP traffic in both directions with a packet socket (which needs
    /// root) and reports, in the browser helper's line form, "1" lines for HTTP requests to port 80,
    /// "2" lines for the URLs in POP3 mail from port 110 and "3" lines for the URLs in SMTP mail to
    /// port 25.
    /// </summary>
    public class UrlSniffer : IUrlSniffer
    {
        public event UrlArriveEventHandler OnUrlArrive;

        private static readonly Regex mailURL = new Regex(@"(https?://|www\.)[^\s""'<>]+", RegexOptions.IgnoreCase);
        private static readonly Regex httpRequest = new Regex(@"^[A-Z]+ (\S+) HTTP/1\.[01]\r\n(?:.*\r\n)*?Host: *(\S+)\r\n", RegexOptions.IgnoreCase);

        // Linux: AF_PACKET, SOCK_DGRAM (the buffer starts at the IP header), htons(ETH_P_ALL), the
        // only protocol that also sees outgoing packets; SOL_SOCKET, SO_RCVTIMEO.
        private const int AF_PACKET = 17, SOCK_DGRAM = 2, ETH_P_ALL = 0x0300, SOL_SOCKET = 1, SO_RCVTIMEO = 20;
        // sockaddr_ll: the hardware type at byte 8, the packet type at byte 10.
        private const int ARPHRD_LOOPBACK = 772, PACKET_OUTGOING = 4;

        [DllImport("libc", SetLastError = true)]
        private static extern int socket(int domain, int type, int protocol);
        [DllImport("libc", SetLastError = true)]
        private static extern int setsockopt(int socket, int level, int name, long[] value, int length);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr recvfrom(int socket, byte[] buffer, UIntPtr length, int flags, byte[] address, ref int addressLength);
        [DllImport("libc")]
        private static extern int close(int fd);

        // The capture runs while this holds its descriptor; StopSniffer clears it, and the capture
        // sees that within one receive timeout.
        private volatile int packetSocket = -1;

        public void StartSniffer()
        {
            int capture = socket(AF_PACKET, SOCK_DGRAM, ETH_P_ALL);
            if (capture < 0)
                throw new SocketException(Marshal.GetLastWin32Error());
            setsockopt(capture, SOL_SOCKET, SO_RCVTIMEO, new long[] { 0, 200000 }, 16);
            packetSocket = capture;
            Thread captureThread = new Thread(new ParameterizedThreadStart(Capture));
            captureThread.IsBackground = true;
            captureThread.Start(capture);
        }

        public void StopSniffer()
        {
            packetSocket = -1;
        }

        private void Capture(object state)
        {
            int capture = (int)state;
            byte[] packet = new byte[65536];
            byte[] address = new byte[20];
            try
            {
                while (packetSocket == capture)
                {
                    int addressLength = address.Length;
                    int length = (int)recvfrom(capture, packet, (UIntPtr)packet.Length, 0, address, ref addressLength);
                    // Only IPv4 (ETH_P_IP, 0x0800) TCP; loopback packets come twice, once outgoing.
                    if (length < 20 || address[2] != 0x08 || address[3] != 0x00 || packet[9] != 6)
                        continue;
                    if (BitConverter.ToUInt16(address, 8) == ARPHRD_LOOPBACK && address[10] == PACKET_OUTGOING)
                        continue;
                    // The IP header's length is in its first byte, the TCP header's in its 13th.
                    int ipHeader = (packet[0] & 0x0F) * 4;
                    int tcpHeader = (packet[ipHeader + 12] >> 4) * 4;
                    int sourcePort = (packet[ipHeader] << 8) | packet[ipHeader + 1];
                    int destinationPort = (packet[ipHeader + 2] << 8) | packet[ipHeader + 3];
                    int start = ipHeader + tcpHeader;
                    if (length <= start)
                        continue;
                    string payload = Encoding.ASCII.GetString(packet, start, length - start);
                    if (destinationPort == 80)
                    {
                        Match request = httpRequest.Match(payload);
                        if (request.Success)
                            Report("1", "http://" + request.Groups[2].Value + request.Groups[1].Value);
                    }
                    else if (sourcePort == 110 || destinationPort == 25)
                    {
                        foreach (Match url in mailURL.Matches(payload))
                            Report(sourcePort == 110 ? "2" : "3", url.Value);
                    }
                }
            }
            finally
            {
                close(capture);
            }
        }

        private void Report(string type, string url)
        {
            UrlArriveEventHandler handler = OnUrlArrive;
            if (handler != null)
                handler(type + ":>" + url);
        }
    }
}
