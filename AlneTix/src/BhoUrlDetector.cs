using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AlneTix.BhoUrlDetector
{
    public delegate void UrlArriveEventHandler(string url);

    public interface IBhoUrlDetector
    {
        event UrlArriveEventHandler OnUrlArrive;
        void StartDetector(ArrayList senWords);
        void StopDetector();
    }

    /// <summary>
    /// The program's side of the browser helper: it hands the sensitive words to the browser in
    /// SenWords.txt under path, takes the browser's reports, one line a page ("1", one character,
    /// the sensitive word, "&gt;", the URL) on 127.0.0.1 at the port named by the .config, and
    /// raises them through a URLQueue.
    /// </summary>
    public class BhoUrlDetector : IBhoUrlDetector
    {
        public event UrlArriveEventHandler OnUrlArrive;

        private string path;
        private URLQueue urlQueue = new URLQueue();
        private TcpListener listener;
        private ArrayList browsers = ArrayList.Synchronized(new ArrayList());

        public BhoUrlDetector(string path)
        {
            this.path = path;
            urlQueue.OnURLArrive += new URLQueue.URLArriveHandler(urlQueue_OnURLArrive);
        }

        public void StartDetector(ArrayList senWords)
        {
            using (StreamWriter writer = new StreamWriter(path + "SenWords.txt"))
            {
                foreach (object senWord in senWords)
                    writer.WriteLine(senWord);
            }
            listener = new TcpListener(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["BhoUrlDetectorPort"]));
            listener.Start();
            Thread acceptThread = new Thread(new ParameterizedThreadStart(AcceptReports));
            acceptThread.IsBackground = true;
            acceptThread.Start(listener);
        }

        public void StopDetector()
        {
            listener.Stop();
            foreach (TcpClient browser in browsers.ToArray())
                browser.Close();
        }

        private void AcceptReports(object state)
        {
            TcpListener acceptor = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient browser = acceptor.AcceptTcpClient();
                    browsers.Add(browser);
                    Thread readThread = new Thread(new ParameterizedThreadStart(ReadReports));
                    readThread.IsBackground = true;
                    readThread.Start(browser);
                }
            }
            catch (SocketException)
            {
                // StopDetector closed the listener.
            }
            catch (InvalidOperationException)
            {
                // StopDetector stopped the listener before it was waited on.
            }
        }

        private void ReadReports(object state)
        {
            TcpClient browser = (TcpClient)state;
            try
            {
                using (StreamReader reader = new StreamReader(browser.GetStream()))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length > 0)
                            urlQueue.Enqueue(line);
                    }
                }
            }
            catch (IOException)
            {
                // The browser's connection broke.
            }
            catch (InvalidOperationException)
            {
                // StopDetector closed the connection.
            }
            finally
            {
                browsers.Remove(browser);
                browser.Close();
            }
        }

        private void urlQueue_OnURLArrive(URLQueue url_queue, string url)
        {
            UrlArriveEventHandler handler = OnUrlArrive;
            if (handler != null)
                handler(url);
        }
    }
}
