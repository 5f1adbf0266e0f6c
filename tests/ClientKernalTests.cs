using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;

namespace ZalsaRix.Tests
{
    /// <summary>
    /// ClientKernal as the console joins it: every event has a handler, the definitions come from
    /// the service, then the detectors run.
    /// </summary>
    [TestFixture]
    public class ClientKernalTests
    {
        private ClientKernal kernal;
        private ArrayList suspected, detected, strict, soft;

        [SetUp]
        public void SetUp()
        {
            TestEnvironment.FirstStart();
            kernal = new ClientKernal();
            suspected = ArrayList.Synchronized(new ArrayList());
            detected = ArrayList.Synchronized(new ArrayList());
            strict = ArrayList.Synchronized(new ArrayList());
            soft = ArrayList.Synchronized(new ArrayList());
            kernal.OnAddSuspectedURL += delegate (string url) { suspected.Add(url); };
            kernal.OnAddDetectedPhishingURL += delegate (string protectedURL, string url) { detected.Add(protectedURL + " " + url); };
            kernal.OnShowStrictAlarm += delegate (string url) { strict.Add(url); };
            kernal.OnShowSoftAlarm += delegate (string url) { soft.Add(url); };
            kernal.OnRemindUpdate += delegate { };
            kernal.OnNewUpdateProgressInfo += delegate { };
            kernal.OnRefreshConsoleData += delegate { };
            kernal.OnCheckLicense += delegate { };
            kernal.OnNewPhishingReportProgressInfo += delegate { };
            kernal.OnNoNetworkCard += delegate { };
            kernal.UpdatePhishingDefDB();
            kernal.Start();
        }

        [TearDown]
        public void TearDown()
        {
            kernal.Stop();
        }

        private static void Send(int port, string text)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", port))
                TestEnvironment.Write(client, text);
        }

        [Test]
        public void VisitedPagesAreCheckedAgainstTheListsAndThePagesTheyImitate()
        {
            string pages = TestEnvironment.Pages;
            int reported = TestEnvironment.ServiceRows("suspected").Count;
            Send(8742, "1:bank>" + pages + "safe.html\n" + "1:bank>http://www.good.example/x\n" + "1:bank>" + pages + "bank.html\n"
                + "1:bank>http://evil.example/login\n" + "1:bank>" + pages + "fake-bank.html\n" + "1:shop>" + pages + "fake-shop.html\n" + "1:bank>" + pages + "news.html\n");

            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return detected.Count >= 3 && suspected.Count >= 4 && TestEnvironment.ServiceRows("suspected").Count > reported; }, 60000), "detected: " + detected.Count);
            Thread.Sleep(2000);
            string[] all = (string[])suspected.ToArray(typeof(string));
            Array.Sort(all);
            // White list, white domain and the protected page itself stop before anything is raised.
            Assert.AreEqual(new string[] { "1:bank>" + pages + "fake-bank.html", "1:bank>" + pages + "news.html", "1:bank>http://evil.example/login", "1:shop>" + pages + "fake-shop.html" }, all);
            all = (string[])detected.ToArray(typeof(string));
            Array.Sort(all);
            Assert.AreEqual(new string[] { "127.0.0.1:8743/bank.html 127.0.0.1:8743/fake-bank.html", "127.0.0.1:8743/bank.html evil.example/login", "127.0.0.1:8743/shop.html 127.0.0.1:8743/fake-shop.html" }, all);
            all = (string[])strict.ToArray(typeof(string));
            Array.Sort(all);
            // Stable thresholds and the black list raise the strict alarm, an unstable one the soft.
            Assert.AreEqual(new string[] { "127.0.0.1:8743/fake-bank.html", "evil.example/login" }, all);
            Assert.AreEqual(new string[] { "127.0.0.1:8743/fake-shop.html" }, soft.ToArray());
            System.Data.DataRowCollection rows = TestEnvironment.ServiceRows("suspected");
            Assert.AreEqual("127.0.0.1:8743/fake-shop.html", rows[rows.Count - 1]["url"]);
            Assert.AreEqual("127.0.0.1:8743/shop.html", rows[rows.Count - 1]["purl"]);
        }

        [Test]
        public void ABrokenBrowserConnectionLeavesTheDetectorRunning()
        {
            TcpClient browser = new TcpClient("127.0.0.1", 8742);
            TestEnvironment.Write(browser, "1:none>http://www.news-daily.example/a.html\n");
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return suspected.Count == 1; }, 5000));
            // A browser that crashes resets its connection (TcpClient.Close would end it first).
            browser.LingerState = new LingerOption(true, 0);
            browser.Client.Close();
            Send(8742, "1:none>http://www.news-daily.example/b.html\n");
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return suspected.Count == 2; }, 5000));
            Assert.AreEqual("1:none>http://www.news-daily.example/b.html", suspected[1]);
        }
    }
}
