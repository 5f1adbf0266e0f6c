using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AlneTix.BhoUrlDetector;
using AlneTix.SystemAlarm;
using NUnit.Framework;

namespace ZalsaRix.Tests
{
    [TestFixture]
    public class DetectorTests
    {
        [Test]
        public void TheBrowserReportsOnlyPagesWithASensitiveWordAndTheDetectorRaisesEachOnce()
        {
            string path = Path.Combine(Path.GetTempPath(), "ZalsaRixBho" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(path);
            BhoUrlDetector detector = new BhoUrlDetector(path);
            ArrayList arrived = ArrayList.Synchronized(new ArrayList());
            detector.OnUrlArrive += delegate (string url) { arrived.Add(url); };
            detector.StarDetector(new ArrayList { "bank", "shop" });

            Process browser = Process.Start(new ProcessStartInfo("mono", "Browser.exe " + path + "SenWords.txt 8742 " + TestEnvironment.Pages + "news.html " + TestEnvironment.Pages + "plain.html") { UseShellExecute = false });
            Assert.IsTrue(browser.WaitForExit(20000));
            Assert.IsTrue(TestEnvironment.WaitFor(() => arrived.Count > 0, 5000));
            System.Threading.Thread.Sleep(300);
            Assert.AreEqual(new string[] { "1:bank>" + TestEnvironment.Pages + "news.html" }, arrived.ToArray());

            detector.StopDetector();
            TcpListener free = new TcpListener(IPAddress.Loopback, 8742);
            free.Start();
            free.Stop();
        }

        [Test]
        public void EachAlarmOpensNamingItsURL()
        {
            AlarmForm.ShowStrictAlarm("evil.example/login");
            AlarmForm.ShowSoftAlarm("shop.example/fake");
            ArrayList shown = new ArrayList();
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form is AlarmForm)
                {
                    shown.Add(((TextBox)TestEnvironment.Get(form, "txtURL")).Text + " " + ((Label)TestEnvironment.Get(form, "lblAlarm")).BackColor.Name);
                    form.Close();
                }
            }
            Assert.AreEqual(new string[] { "evil.example/login Red", "shop.example/fake DarkOrange" }, shown.ToArray());
        }
    }
}
