using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using AlneTix;
using CSharpEMD;
using EMDColorBasedIMGDistance;
using NUnit.Framework;

namespace ZalsaRix.Tests
{
    [TestFixture]
    public class LibraryTests
    {
        private static string Draw(string name, Color left, Color right)
        {
            using (Bitmap image = new Bitmap(40, 40))
            {
                for (int x = 0; x < 40; x++)
                    for (int y = 0; y < 40; y++)
                        image.SetPixel(x, y, x < 20 ? left : right);
                string file = Path.Combine(Path.GetTempPath(), name + ".png");
                image.Save(file);
                return file;
            }
        }

        [Test]
        public void GetEMDIsTheCostOverTheFlow()
        {
            Signature one = new Signature();
            one.AddFeatureAndWeight("0,0,0", 0.5);
            one.AddFeatureAndWeight("10,0,0", 0.5);
            Signature two = new Signature();
            two.AddFeatureAndWeight("0,0,0", 1.0);
            Assert.AreEqual(5.0, StartCSharpEMD.GetEMD(one, two, new float[,] { { 0 }, { 10 } }), 0.001);

            // Unequal totals: 1 moves over 5 and 1 over 10, a flow of 2, the smaller total.
            Signature heavy = new Signature();
            heavy.AddFeatureAndWeight("0,0,0", 3.0);
            Signature light = new Signature();
            light.AddFeatureAndWeight("3,4,0", 1.0);
            light.AddFeatureAndWeight("6,8,0", 1.0);
            Assert.AreEqual(7.5, StartCSharpEMD.GetEMD(heavy, light, new float[,] { { 5, 10 } }), 0.001);

            // More than 1000 features: 1100 move over 1 and 100 over 13, a flow of 1200.
            Signature many = new Signature();
            float[,] costs = new float[1200, 1];
            for (int i = 0; i < 1200; i++)
            {
                many.AddFeatureAndWeight("0,0,0", 1.0);
                costs[i, 0] = i < 1100 ? 1 : 13;
            }
            Signature all = new Signature();
            all.AddFeatureAndWeight("0,0,0", 1200.0);
            Assert.AreEqual(2.0, StartCSharpEMD.GetEMD(many, all, costs), 0.001);
        }

        [Test]
        public void ColourScoreIsZeroForTheSameImageAndGrowsWithTheDifference()
        {
            string redBlue = Draw("redBlue", Color.Red, Color.Blue);
            string redBlue2 = Draw("redBlue2", Color.Red, Color.Blue);
            string redNavy = Draw("redNavy", Color.Red, Color.Navy);
            string redWhite = Draw("redWhite", Color.Red, Color.White);
            Assert.AreEqual(0.0, EMDColorIMGDistance.CalculateColorBasedEMD(redBlue, redBlue2, 10, 1.0, false, 32, 1.0, 0.5), 0.001);
            double navy = EMDColorIMGDistance.CalculateColorBasedEMD(redBlue, redNavy, 10, 1.0, false, 32, 1.0, 0.5);
            double white = EMDColorIMGDistance.CalculateColorBasedEMD(redBlue, redWhite, 10, 1.0, false, 32, 1.0, 0.5);
            Assert.That(navy, Is.GreaterThan(0.0).And.LessThanOrEqualTo(100.0));
            Assert.That(white, Is.GreaterThan(navy));
            // An all-black image has no colour to compare: as far apart as can be, not the same.
            Assert.AreEqual(100.0, EMDColorIMGDistance.CalculateColorBasedEMD(Draw("black", Color.Black, Color.Black), redBlue, 10, 1.0, false, 32, 1.0, 0.5));
        }

        [Test]
        public void PositionCountsOnlyWhenCordinatesAreUsed()
        {
            string redBlue = Draw("redBlue", Color.Red, Color.Blue);
            string blueRed = Draw("blueRed", Color.Blue, Color.Red);
            Assert.AreEqual(0.0, EMDColorIMGDistance.CalculateColorBasedEMD(redBlue, blueRed, 10, 1.0, false, 32, 1.0, 0.5), 0.001);
            Assert.That(EMDColorIMGDistance.CalculateColorBasedEMD(redBlue, blueRed, 10, 1.0, true, 32, 1.0, 0.5), Is.GreaterThan(1.0));
            Assert.AreEqual(100.0, EMDColorIMGDistance.CalculateColorBasedEMD(Draw("black", Color.Black, Color.Black), redBlue, 10, 1.0, true, 32, 1.0, 0.5));
            using (Bitmap one = new Bitmap(redBlue))
            using (Bitmap two = new Bitmap(blueRed))
            {
                Assert.AreEqual(0.0, EMDColorIMGDistance.CalculateColorBasedEMD_ColorBased(one, two, 10, 1.0, 32), 0.001);
                Assert.That(EMDColorIMGDistance.CalculateColorBasedEMD_ColorAndCordinateBased(one, two, 10, 1.0, 32, 1.0, 0.5), Is.GreaterThan(1.0));
                // The caller's images stay its own: only the file overloads release what they load.
                Assert.AreEqual(one.Width, two.Width);
            }
        }

        [Test]
        public void PagesAreRenderedScoredAndCached()
        {
            string logDir = Path.Combine(Path.GetTempPath(), "ZalsaRixCache" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(logDir);
            string bank = TestEnvironment.Pages + "bank.html", fake = TestEnvironment.Pages + "fake-bank.html", news = TestEnvironment.Pages + "news.html";
            double alike = EMDColorIMGDistance.CalculateColorBasedEMDFromURLs(bank, fake, 10, 1.0, false, 32, 1.0, 0.5, 20000, "", logDir, 1.0);
            double unlike = EMDColorIMGDistance.CalculateColorBasedEMDFromURLs(bank, news, 10, 1.0, false, 32, 1.0, 0.5, 20000, "", logDir, 1.0);
            Assert.That(alike, Is.LessThan(5.0));
            Assert.That(unlike, Is.GreaterThan(alike + 20));

            // The news page now comes from the cache, where the bank page's image stands.
            File.Copy(IMGCache.GetFilePathAndName(bank, logDir), IMGCache.GetFilePathAndName(news, logDir), true);
            Assert.AreEqual(0.0, EMDColorIMGDistance.CalculateColorBasedEMDFromURLs(bank, news, 10, 1.0, false, 32, 1.0, 0.5, 20000, "", logDir, 1.0), 0.001);

            Assert.AreEqual(100.0, EMDColorIMGDistance.CalculateColorBasedEMDFromURLs(bank, "http://127.0.0.1:1/none.html", 10, 1.0, false, 32, 1.0, 0.5, 20000, "", logDir, 1.0));
        }

        [Test]
        public void QueuedURLArrivesOnceOnAWorkerAndRepeatsAndBlankPagesAreDropped()
        {
            URLQueue queue = new URLQueue();
            ArrayList arrived = ArrayList.Synchronized(new ArrayList());
            ManualResetEvent release = new ManualResetEvent(false);
            int testThread = Thread.CurrentThread.ManagedThreadId;
            bool onWorker = true;
            queue.OnURLArrive += delegate (URLQueue q, string url)
            {
                onWorker &= Thread.CurrentThread.ManagedThreadId != testThread;
                release.WaitOne();
                arrived.Add(url);
            };
            queue.Enqueue("first");
            Thread.Sleep(200);
            // "first" is being handled; these wait in the queue, where the repeat is dropped.
            queue.Enqueue("second");
            queue.Enqueue("second");
            queue.Enqueue("about:blank");
            release.Set();
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return arrived.Count >= 2; }, 5000));
            Thread.Sleep(300);
            Assert.AreEqual(new string[] { "first", "second" }, arrived.ToArray());
            Assert.IsTrue(onWorker);
        }
    }
}
