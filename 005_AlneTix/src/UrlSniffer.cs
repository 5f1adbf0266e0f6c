using System;
using System.Net;
using System.Net.Sockets;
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
    /// Captures the machine's IPv4 TCP traffic with a raw socket (which needs root) and reports,
    /// in the browser helper's line form, "1" lines for HTTP requests to port 80, "2" lines for
    /// the URLs in POP3 mail from port 110 and "3" lines for the URLs in SMTP mail to port 25.
    /// </summary>
    public class UrlSniffer : IUrlSniffer
    {
        public event UrlArriveEventHandler OnUrlArrive;

        private static readonly Regex MailURL = new Regex(@"(https?://|www\.)[^\s""'<>]+", RegexOptions.IgnoreCase);
        private static readonly Regex HttpRequest = new Regex(@"^[A-Z]+ (\S+) HTTP/1\.[01]\r\n(?:.*\r\n)*?Host: *(\S+)\r\n", RegexOptions.IgnoreCase);
        private Socket socket;

        public void StartSniffer()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Tcp);
            Thread captureThread = new Thread(new ParameterizedThreadStart(Capture));
            captureThread.IsBackground = true;
            captureThread.Start(socket);
        }

        public void StopSniffer()
        {
            socket.Close();
        }

        private void Capture(object state)
        {
            Socket capture = (Socket)state;
            byte[] packet = new byte[65536];
            try
            {
                while (true)
                {
                    int length = capture.Receive(packet);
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
                        Match request = HttpRequest.Match(payload);
                        if (request.Success)
                            Report("1", "http://" + request.Groups[2].Value + request.Groups[1].Value);
                    }
                    else if (sourcePort == 110 || destinationPort == 25)
                    {
                        foreach (Match url in MailURL.Matches(payload))
                            Report(sourcePort == 110 ? "2" : "3", url.Value);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // StopSniffer closed the socket.
            }
            catch (SocketException)
            {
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
