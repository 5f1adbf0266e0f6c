// Stand-in for the browser side of ZalsaRix's browser helper object, which ran inside Internet
// Explorer: it visits the pages it is given, finds the sensitive words of SenWords.txt in each,
// and reports every find to the detector as "1:" + word + ">" + URL.
// Usage: Browser.exe SENWORDS_FILE DETECTOR_PORT URL...
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Browser
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string[] senWords = File.ReadAllLines(args[0]);
            using (TcpClient detector = new TcpClient("127.0.0.1", int.Parse(args[1])))
            using (StreamWriter writer = new StreamWriter(detector.GetStream()))
            {
                for (int i = 2; i < args.Length; i++)
                {
                    string page = new WebClient().DownloadString(args[i]).ToLower();
                    foreach (string senWord in senWords)
                    {
                        if (senWord.Length > 0 && page.Contains(senWord.ToLower()))
                        {
                            writer.WriteLine("1:" + senWord + ">" + args[i]);
                            Console.WriteLine("reported " + senWord + " on " + args[i]);
                        }
                    }
                }
            }
        }
    }
}
