using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AlneTix.LocalDB;
using NUnit.Framework;

namespace ZalsaRix.Tests
{
    [TestFixture]
    public class LocalDBTests
    {
        private AlneTix.LocalDB.LocalDB db;

        [SetUp]
        public void SetUp()
        {
            TestEnvironment.FirstStart();
            db = new AlneTix.LocalDB.LocalDB();
        }

        [Test]
        public void ProtectedPagesComeFromTheServiceWithTheirThresholds()
        {
            Assert.IsTrue(db.UpdateProtectedWebLinkList());
            Assert.AreEqual(new string[] { "127.0.0.1:8743/bank.html" }, db.GetRelevantWebLinksOfSensitiveWord("bank").ToArray());
            Assert.AreEqual(20, db.GetEMDFromProtectedURL("127.0.0.1:8743/bank.html"));
            Assert.IsTrue(db.ThresholdStable("127.0.0.1:8743/bank.html"));
            Assert.IsFalse(db.ThresholdStable("127.0.0.1:8743/shop.html"));
            Assert.IsTrue(db.IsInProtectedList("127.0.0.1:8743/shop.html"));
            Assert.IsFalse(db.IsInProtectedList("127.0.0.1:8743/news.html"));
            Assert.AreEqual(-1, db.GetEMDFromProtectedURL("127.0.0.1:8743/news.html"));
            Assert.AreEqual(new string[] { "bank", "shop" }, db.GetSensitiveWordList().ToArray());
        }

        [Test]
        public void BlackWhiteAndWhiteDomainListsComeFromTheService()
        {
            Assert.IsTrue(db.UpdateWBList());
            Assert.IsTrue(db.IsInBlackList("HTTP://Evil.Example/login/"));
            Assert.AreEqual("127.0.0.1:8743/bank.html", db.GetProtectedURLFromPhishingURL("evil.example/login"));
            Assert.IsTrue(db.IsInWhiteList("http://127.0.0.1:8743/safe.html"));
            // An address in the query string is not the site, with or without the scheme.
            Assert.IsFalse(db.IsInWhiteList("http://phish.example/?next=http://127.0.0.1:8743/safe.html"));
            Assert.IsFalse(db.IsInWhiteList("phish.example/?next=http://127.0.0.1:8743/safe.html"));
            Assert.IsTrue(db.IsInWhiteDomainNameList("good.example"));
            Assert.IsFalse(db.IsInBlackList("good.example"));
            Assert.AreEqual(new DateTime(2008, 6, 1), db.getDataBase().db_version.ToUniversalTime().Date);
        }

        [Test]
        public void CustomizedWordsAreMergedIntoTheWorkingSetAsUnstable()
        {
            DataBase customized = new DataBase();
            ProtectedURLSet set = new ProtectedURLSet();
            set.Add("http://www.Paypal.example/", new ProtectedURL("http://www.Paypal.example/", 30, true));
            set.Add("unassigned", new ProtectedURL("unassigned", 30, true));
            customized.sen_word_url_list.Add("PayPal", set);
            db.setCustomizedDataBase(customized);
            Assert.IsTrue(db.UpdateProtectedWebLinkList());
            Assert.AreEqual(new string[] { "www.paypal.example" }, db.GetRelevantWebLinksOfSensitiveWord("paypal").ToArray());
            Assert.AreEqual(30, db.GetEMDFromProtectedURL("www.paypal.example"));
            Assert.IsFalse(db.ThresholdStable("www.paypal.example"));
            // The copy kept as the service's database holds none of the user's pages.
            Assert.IsFalse(db.getAutoProtectedDataBase().sen_word_url_list.Contains("paypal"));

            Obvevia.Serializer.SerializeObject(db.getAutoProtectedDataBase(), "AutoProtecedDataBase.dat", true);
            AlneTix.LocalDB.LocalDB restarted = new AlneTix.LocalDB.LocalDB();
            restarted.setCustomizedDataBase(customized);
            Assert.IsTrue(restarted.MergeCustomizedAndAutoDB());
            Assert.IsTrue(restarted.IsInProtectedList("127.0.0.1:8743/bank.html"));
            Assert.IsTrue(restarted.IsInProtectedList("www.paypal.example"));
        }

        [Test]
        public void EveryCustomizedPageOfAWordReachesTheServiceUnderTheWordInLowerCase()
        {
            int customized = TestEnvironment.ServiceRows("customized").Count;
            ArrayList pages = new ArrayList();
            pages.Add("www.paypal.example");
            pages.Add("paypal.example/login");
            db.SendCustomizedProtectedURLs("PayPal", pages, "", "");
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return TestEnvironment.ServiceRows("customized").Count == customized + 2; }, 5000));
            System.Data.DataRowCollection rows = TestEnvironment.ServiceRows("customized");
            Assert.AreEqual("paypal", rows[rows.Count - 1]["sen_word"]);
            Assert.AreEqual("paypal.example/login", rows[rows.Count - 1]["url"]);
        }

        [Test]
        public void ReportsSentInQuickSuccessionEachReachTheService()
        {
            int reported = TestEnvironment.ServiceRows("suspected").Count;
            db.SendToPhishingDefDBSvr("www.bank.example", "www.phish1.example", 10);
            db.SendToPhishingDefDBSvr("www.shop.example", "www.phish2.example", 20);
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return TestEnvironment.ServiceRows("suspected").Count == reported + 2; }, 5000));
            System.Data.DataRowCollection rows = TestEnvironment.ServiceRows("suspected");
            string[] sent = new string[] { rows[reported]["purl"] + " " + rows[reported]["url"], rows[reported + 1]["purl"] + " " + rows[reported + 1]["url"] };
            Array.Sort(sent);
            Assert.AreEqual(new string[] { "www.bank.example www.phish1.example", "www.shop.example www.phish2.example" }, sent);
        }

        [Test]
        public void WithTheServiceDownEveryCallFallsBack()
        {
            Assert.IsTrue(db.UpdateProtectedWebLinkList());
            LocalDB.RalleTiaAlneTix.PhishingDefService proxy = (LocalDB.RalleTiaAlneTix.PhishingDefService)TestEnvironment.Get(db, "objWebService");
            proxy.Url = "http://127.0.0.1:1/PhishingDefService.asmx";
            Assert.IsFalse(db.UpdateProtectedWebLinkList());
            // The protected pages fetched before stay, in the working set and in the service's copy.
            Assert.AreEqual(new string[] { "127.0.0.1:8743/bank.html" }, db.GetRelevantWebLinksOfSensitiveWord("bank").ToArray());
            Assert.IsTrue(db.getAutoProtectedDataBase().sen_word_url_list.Contains("bank"));
            Assert.IsFalse(db.UpdateWBList());
            Assert.AreEqual("", db.DBCheckLicense());
            Assert.AreEqual(DateTime.MinValue, db.GetProgramVersion());
        }
    }
}
