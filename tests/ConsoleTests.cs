using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AlneTix.LocalDB;
using AlneTix.SystemAlarm;
using Microsoft.Win32;
using NUnit.Framework;

namespace ZalsaRix.Tests
{
    /// <summary>
    /// The console as the program's start joins it, behind the licence gate: a stored licence,
    /// Initialize, then the window loads hidden in the tray.
    /// </summary>
    [TestFixture]
    public class ConsoleTests
    {
        private AlneTixConsole console;
        private ClientKernal kernal;

        private static string Text(string key)
        {
            return LanguageConfigurationManager.GetInstance().GetText(key);
        }

        private static void StoreLicence()
        {
            DataBase stored = new DataBase();
            stored.LicenseOwner = "Tester";
            stored.LicenseCode = "TEST-ONLY";
            stored.SaveLicense();
        }

        private object Control(string name)
        {
            return TestEnvironment.Get(console, name);
        }

        private void Click(string handler)
        {
            TestEnvironment.Call(console, handler, null, EventArgs.Empty);
        }

        private static T OpenForm<T>() where T : Form
        {
            foreach (Form form in Application.OpenForms)
                if (form is T && form.Visible) return (T)form;
            return null;
        }

        [SetUp]
        public void Open()
        {
            TestEnvironment.FirstStart();
            StoreLicence();
            console = new AlneTixConsole(true);
            Assert.IsTrue(console.CheckLicense());
            console.Initialize();
            console.Show();
            ((System.Timers.Timer)Control("updateTrigger")).Stop();
            kernal = (ClientKernal)Control("kernal");
        }

        [TearDown]
        public void Close()
        {
            kernal.Stop();
            console.Dispose();
            foreach (Form form in new ArrayList(Application.OpenForms))
                form.Close();
            TestEnvironment.FirstStart();
        }

        /// <summary>
        /// Starts an update and runs it to its end, the reminder of the newer program at the
        /// service; returns the texts of the message boxes it showed.
        /// </summary>
        private ArrayList Update(MethodInvoker start)
        {
            using (Dialogs dialogs = new Dialogs("OK"))
            {
                start();
                Assert.IsTrue(TestEnvironment.WaitFor(delegate { return ((TextBox)Control("textBox1")).Text.Contains("Current Version:") && ((Button)Control("button5")).Enabled && dialogs.Messages.Contains(Text("hintTip9")); }, 20000));
                return dialogs.Messages;
            }
        }

        [Test]
        public void WithNoStoredLicenceTheServiceDecidesAndARefusedCodeEndsTheStart()
        {
            TestEnvironment.FirstStart();
            AlneTixConsole gate = new AlneTixConsole(true);
            using (Dialogs dialogs = new Dialogs("OK"))
            {
                dialogs.Owner = "Alice";
                dialogs.Code = "CODE-1";
                Assert.IsFalse(gate.CheckLicense());
                Assert.AreEqual(new string[] { Text("hintTip10") }, dialogs.Messages.ToArray());
            }
            AlneTixConsole cancelled = new AlneTixConsole(true);
            using (new Dialogs("OK"))
            {
                Assert.IsFalse(cancelled.CheckLicense());
            }
        }

        [Test]
        public void TheTrayOpensAndHidesTheWindowAndClosingOnlyHidesIt()
        {
            Assert.IsFalse(console.Visible);
            Click("menuItem3_Click");
            Assert.IsTrue(console.Visible);
            console.Close();
            Assert.IsFalse(console.Visible);
            Click("alnetix_notifyIcon1_DoubleClick");
            Assert.IsTrue(console.Visible);
            Click("menuItem9_Click");
            Assert.IsFalse(console.Visible);
        }

        [Test]
        public void StoppingProtectionStopsTheDetectorsAndHidesTheTabs()
        {
            Click("menuItem3_Click");
            TcpClient browser = new TcpClient("127.0.0.1", 8742);
            browser.ReceiveTimeout = 10000;
            Click("menuItem10_Click");
            Assert.IsFalse(((TabControl)Control("tabControl1")).Visible);
            // The open browser connection is closed too.
            Assert.AreEqual(0, browser.GetStream().Read(new byte[1], 0, 1));
            browser.Close();
            TcpListener port = new TcpListener(IPAddress.Loopback, 8742);
            port.Start();
            port.Stop();
            Click("menuItem1_Click");
            Assert.IsTrue(((TabControl)Control("tabControl1")).Visible);
            Assert.Throws<SocketException>(delegate { port.Start(); });
        }

        [Test]
        public void AutoStartWritesAndDeletesTheRunValue()
        {
            string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            Click("menuItem11_Click");
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(run))
                Assert.AreEqual(Application.StartupPath + "\\ZalsaRix.exe", key.GetValue("ReasonableAntiPhishing"));
            Click("menuItem12_Click");
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(run))
                Assert.IsNull(key.GetValue("ReasonableAntiPhishing"));
        }

        [Test]
        public void UpdateFetchesTheDefinitionsSendsCustomizedPagesAndSavesTheDatabase()
        {
            DataBase customized = kernal.localDB.getCustomizedDataBase();
            ProtectedURLSet set = new ProtectedURLSet();
            set.Add("www.mybank.example", new ProtectedURL("www.mybank.example", 20, true));
            customized.sen_word_url_list.Add("mybank", set);
            customized.sen_word_list.Add("mybank");
            File.Delete("AutoProtecedDataBase.dat");

            // As at start: the update runs 5 s after the timer starts, then every hour.
            System.Timers.Timer trigger = (System.Timers.Timer)Control("updateTrigger");
            Update(delegate { trigger.Start(); });
            Assert.IsTrue(trigger.AutoReset && trigger.Interval == 3600000);
            trigger.Stop();
            Assert.AreEqual(new object[] { "bank", "shop" }, new ArrayList(((ListBox)Control("listBox4")).Items).ToArray());
            Assert.AreEqual(Text("hintTip10"), ((Label)Control("LicenseExpire")).Text);
            Assert.IsTrue(File.Exists("AutoProtecedDataBase.dat"));
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return TestEnvironment.ServiceRows("customized").Count > 0; }, 5000));
            DataRowCollection rows = TestEnvironment.ServiceRows("customized");
            Assert.AreEqual("www.mybank.example", rows[rows.Count - 1]["url"]);
        }

        [Test]
        public void ANewerProgramAtTheServiceShowsTheWindowAndTheReminder()
        {
            // The service stand-in's program version is 2008-01-01, the program's 2007-04-13.
            Assert.IsFalse(console.Visible);
            Assert.AreEqual(new object[] { Text("hintTip9") }, Update(delegate { Click("button5_Click"); }).ToArray());
            Assert.IsTrue(console.Visible);
        }

        [Test]
        public void EachAlarmOpensNamingItsURL()
        {
            Thread detector = new Thread(delegate()
            {
                TestEnvironment.Call(console, "kernal_OnShowStrictAlarm", "evil.example/login");
                TestEnvironment.Call(console, "kernal_OnShowSoftAlarm", "shop.example/fake");
            });
            detector.Start();
            ArrayList shown = new ArrayList();
            Assert.IsTrue(TestEnvironment.WaitFor(delegate
            {
                shown.Clear();
                foreach (Form form in Application.OpenForms)
                    if (form is AlarmForm && form.Visible)
                        shown.Add(((TextBox)TestEnvironment.Get(form, "txtURL")).Text + " " + ((Label)TestEnvironment.Get(form, "lblAlarm")).BackColor.Name);
                return shown.Count == 2;
            }, 5000));
            Assert.AreEqual(new string[] { "evil.example/login Red", "shop.example/fake DarkOrange" }, shown.ToArray());
        }

        [Test]
        public void TheAutoProtectedTabShowsEachWordsPagesAndThresholds()
        {
            Update(delegate { Click("button5_Click"); });
            ((ListBox)Control("listBox4")).SelectedItem = "bank";
            Assert.AreEqual(new object[] { "127.0.0.1:8743/bank.html" }, new ArrayList(((ListBox)Control("listBox5")).Items).ToArray());
            Assert.AreEqual(80, ((TrackBar)Control("trackBar1")).Value);
            // A database with no word list leaves the tab as it was.
            kernal.localDB.getAutoProtectedDataBase().sen_word_url_list = null;
            TestEnvironment.Call(console, "RefreshConsoleData");
            Assert.AreEqual(2, ((ListBox)Control("listBox4")).Items.Count);
        }

        [Test]
        public void CustomizedWordsAndPagesAreAddedEditedAndDeleted()
        {
            DataBase customized = kernal.localDB.getCustomizedDataBase();
            ListBox words = (ListBox)Control("listBox7"), pages = (ListBox)Control("listBox6");
            using (Dialogs dialogs = new Dialogs("Yes"))
            {
                foreach (string word in new string[] { "Paypal", "bank", "PAYPAL" })
                {
                    Click("button1_Click");
                    SenWordAdd add = OpenForm<SenWordAdd>();
                    ((TextBox)TestEnvironment.Get(add, "txtSenWordAdd")).Text = word;
                    TestEnvironment.Call(add, "btnSenWordAddOK_Click", null, EventArgs.Empty);
                    TestEnvironment.WaitFor(delegate { return dialogs.Messages.Count > 0; }, word == "PAYPAL" ? 2000 : 0);
                    add.Close();
                }
                Assert.AreEqual(new object[] { "\"PAYPAL\"" + Text("hintTip7") }, dialogs.Messages.ToArray());
                Assert.AreEqual(new object[] { "Paypal", "bank" }, new ArrayList(words.Items).ToArray());
                Assert.AreEqual(new object[] { "bank", "Paypal" }, customized.sen_word_list.ToArray());

                words.SelectedItem = "Paypal";
                Click("btnSenEdit_Click");
                SenWordEdit edit = OpenForm<SenWordEdit>();
                ((TextBox)TestEnvironment.Get(edit, "txtSenWordEdit")).Text = "Pay";
                TestEnvironment.Call(edit, "btnSenWordEditOK_Click", null, EventArgs.Empty);
                Assert.AreEqual(new object[] { "Pay", "bank" }, new ArrayList(words.Items).ToArray());
                Assert.AreEqual(new object[] { "bank", "Pay" }, customized.sen_word_list.ToArray());
                Assert.IsTrue(customized.sen_word_url_list.ContainsKey("Pay") && !customized.sen_word_url_list.ContainsKey("Paypal"));

                Click("btnProtectAdd_Click");
                ProtectWebAdd addPage = OpenForm<ProtectWebAdd>();
                ((TextBox)TestEnvironment.Get(addPage, "txtProtectWebAdd")).Text = "www.pay.example";
                TestEnvironment.Call(addPage, "btnProtectWebAddOK_Click", null, EventArgs.Empty);
                ProtectedURLSet set = (ProtectedURLSet)customized.sen_word_url_list["Pay"];
                Assert.AreEqual(80, ((TrackBar)Control("trackBar2")).Value);
                ((NumericUpDown)Control("numericUpDown2")).Value = 70;
                Assert.AreEqual(30, ((ProtectedURL)set["www.pay.example"]).emd);
                ((TrackBar)Control("trackBar2")).Value = 90;
                Assert.AreEqual(10, ((ProtectedURL)set["www.pay.example"]).emd);

                Click("btnProtectEdit_Click");
                ProtectWebEdit editPage = OpenForm<ProtectWebEdit>();
                ((TextBox)TestEnvironment.Get(editPage, "txtProtectWebEdit")).Text = "www.pay2.example";
                TestEnvironment.Call(editPage, "btnProtectWebEditOK_Click", null, EventArgs.Empty);
                Assert.AreEqual(new object[] { "www.pay2.example" }, new ArrayList(pages.Items).ToArray());
                Assert.AreEqual(10, ((ProtectedURL)set["www.pay2.example"]).emd);
                Assert.IsFalse(set.Contains("www.pay.example"));

                Click("btnProtectDelete_Click");
                Assert.AreEqual(0, set.Count + pages.Items.Count);
                words.SelectedItem = "Pay";
                Click("btnSenDelete_Click");
                Assert.AreEqual(new object[] { "bank" }, new ArrayList(words.Items).ToArray());
                Assert.AreEqual(new object[] { "bank" }, customized.sen_word_list.ToArray());
                Assert.IsFalse(customized.sen_word_url_list.ContainsKey("Pay"));
            }
        }

        private static Process Run(string arguments, bool wait)
        {
            ProcessStartInfo start = new ProcessStartInfo("ip", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            Process process = Process.Start(start);
            if (wait) process.WaitForExit();
            return process;
        }

        [Test]
        public void NetworkURLsFillTheMonitorsAndABlacklistedOneAlarmsAndFillsTheGrid()
        {
            kernal.localDB.UpdateWBList();
            // The web, POP3 and SMTP servers stand in another network namespace, so that this
            // machine's requests and mail leave through a real interface.
            string inside = "netns exec zalsarix-test ";
            Run("netns add zalsarix-test", true);
            ArrayList servers = new ArrayList();
            try
            {
                Run("link add zalsarix0 type veth peer name zalsarix1 netns zalsarix-test", true);
                Run("addr add 10.77.0.1/24 dev zalsarix0", true);
                Run("link set zalsarix0 up", true);
                Run(inside + "ip addr add 10.77.0.2/24 dev zalsarix1", true);
                Run(inside + "ip link set zalsarix1 up", true);
                foreach (int port in new int[] { 80, 110, 25 })
                    servers.Add(Run(inside + "nc -l 10.77.0.2 " + port, false));
                ((Process)servers[1]).StandardInput.Write("+OK\r\nSubject: your account\r\n\r\nPlease log in at http://www.pop.example/a now.\r\n.\r\n");
                ((Process)servers[1]).StandardInput.Close();

                using (TcpClient web = TestEnvironment.Connect("10.77.0.2", 80))
                    TestEnvironment.Write(web, "GET /login HTTP/1.1\r\nHost: evil.example\r\nAccept: */*\r\n\r\n");
                using (TcpClient mailbox = TestEnvironment.Connect("10.77.0.2", 110))
                    mailbox.GetStream().Read(new byte[512], 0, 512);
                using (TcpClient mail = TestEnvironment.Connect("10.77.0.2", 25))
                    TestEnvironment.Write(mail, "DATA\r\nSee http://www.smtp.example/b\r\n.\r\n");
                ListBox http = (ListBox)Control("listBox1"), pop3 = (ListBox)Control("listBox2"), smtp = (ListBox)Control("listBox3");
                Assert.IsTrue(TestEnvironment.WaitFor(delegate { return http.Items.Count > 0 && pop3.Items.Count > 0 && smtp.Items.Count > 0 && OpenForm<AlarmForm>() != null; }, 10000));
                Assert.AreEqual(new object[] { "http://evil.example/login" }, new ArrayList(http.Items).ToArray());
                Assert.AreEqual(new object[] { "http://www.pop.example/a" }, new ArrayList(pop3.Items).ToArray());
                Assert.AreEqual(new object[] { "http://www.smtp.example/b" }, new ArrayList(smtp.Items).ToArray());
                DataTable grid = (DataTable)((DataGrid)Control("dgURL")).DataSource;
                Assert.AreEqual(new object[] { "127.0.0.1:8743/bank.html", "evil.example/login" }, grid.Rows[0].ItemArray);
                Assert.AreEqual("evil.example/login", ((TextBox)TestEnvironment.Get(OpenForm<AlarmForm>(), "txtURL")).Text);
            }
            finally
            {
                foreach (Process server in servers)
                    if (!server.HasExited) server.Kill();
                Run("netns delete zalsarix-test", true);
            }
        }

        [Test]
        public void TheHttpListKeepsTheNewestFiftyAndShowsAndHides()
        {
            ListBox http = (ListBox)Control("listBox1");
            Thread detector = new Thread(delegate() { TestEnvironment.Call(console, "kernal_OnAddSuspectedURL", "1:>http://first.example/"); });
            detector.Start();
            detector.Join();
            // A detector's URL is added on the window's thread, once its messages are handled.
            Assert.AreEqual(0, http.Items.Count);
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return http.Items.Count == 1; }, 2000));
            for (int i = 0; i < 60; i++)
                TestEnvironment.Call(console, "AddSuspectedURL", "1:>http://site" + i + ".example/");
            Assert.AreEqual(50, http.Items.Count);
            Assert.AreEqual("http://site10.example/", http.Items[0]);
            Click("menuItem3_Click");
            ((TabControl)Control("tabControl1")).SelectedTab = (TabPage)Control("tabPage6");
            ((TabControl)Control("tabControl2")).SelectedTab = (TabPage)Control("tabPage1");
            TestEnvironment.Call(console, "lnkHTTPHide_LinkClicked", null, null);
            Assert.IsFalse(http.Visible);
            TestEnvironment.Call(console, "lnkHTTPShow_LinkClicked", null, null);
            Assert.IsTrue(http.Visible);
        }

        [Test]
        public void AReportedURLReachesTheServiceAndTextThatIsNoURLFails()
        {
            console.updateReportList();
            TextBox url = (TextBox)Control("textBoxReportedURL"), info = (TextBox)Control("textBoxReportInfo");
            url.Text = "not a url";
            Click("btnPhishingReport_Click");
            StringAssert.StartsWith("Fail to report", info.Text);

            int reported = TestEnvironment.ServiceRows("suspected").Count;
            url.Text = "http://www.phish.com/login.html";
            ((ComboBox)Control("comboBox1")).SelectedIndex = 0;
            // On the report page, as under a debugger on Windows: a control touched from another
            // thread throws.
            Click("menuItem3_Click");
            ((TabControl)Control("tabControl1")).SelectedTab = (TabPage)Control("tabPage6");
            ((TabControl)Control("tabControl2")).SelectedTab = (TabPage)Control("tabPage5");
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                Click("btnPhishingReport_Click");
                Assert.IsTrue(TestEnvironment.WaitFor(delegate { return TestEnvironment.ServiceRows("suspected").Count > reported && info.Text.Contains("Reported at"); }, 5000));
            }
            finally
            {
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            }
            DataRowCollection rows = TestEnvironment.ServiceRows("suspected");
            Assert.AreEqual("http://www.phish.com/login.html", rows[rows.Count - 1]["url"]);
            Assert.AreEqual("UnAssigned", rows[rows.Count - 1]["purl"]);
        }

        [Test]
        public void ARefusedLicenceIsNotSavedAndDestroyingItClearsEveryCopy()
        {
            TextBox code = (TextBox)Control("textBoxLicenseCode");
            Assert.AreEqual("TEST-ONLY", code.Text);
            using (Dialogs dialogs = new Dialogs("Yes"))
            {
                Click("btnLicenseSave_Click");
                Assert.IsTrue(code.Enabled);
                code.Text = "NEW-CODE";
                Click("btnLicenseSave_Click");
                Assert.IsTrue(TestEnvironment.WaitFor(delegate { return dialogs.Messages.Contains(Text("hintTip10")); }, 3000));
                Assert.AreEqual("TEST-ONLY", kernal.localDB.getAutoProtectedDataBase().LicenseCode);

                Click("button2_Click_1");
                Assert.IsTrue(TestEnvironment.WaitFor(delegate { return kernal.localDB.getAutoProtectedDataBase().LicenseCode == "" && TestEnvironment.ServiceRows("destroyed").Count > 0; }, 10000));
                Assert.AreEqual(5, dialogs.Messages.Count);
            }
            Assert.AreEqual("", kernal.localDB.getDataBase().LicenseCode);
            Assert.IsNull(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ReasonableAntiPhishing"));
            DataRowCollection destroyed = TestEnvironment.ServiceRows("destroyed");
            Assert.AreEqual("TEST-ONLY", destroyed[destroyed.Count - 1]["license"]);
        }

        [Test]
        public void ALanguageChangeReachesEveryTextAndIsKept()
        {
            ComboBox language = (ComboBox)Control("languageChoose");
            try
            {
                language.SelectedIndex = 2;
                Assert.AreEqual("カスタマイズ", ((TabPage)Control("tabPage9")).Text);
                Assert.AreEqual("保護を停止", ((MenuItem)Control("menuItem10")).Text);
                Assert.AreEqual("バージョン情報", ((LinkLabel)Control("lnkAbout")).Text);
                Assert.AreEqual("jp-JP", File.ReadAllText("Language.cfg"));
            }
            finally
            {
                language.SelectedIndex = 0;
            }
            Assert.AreEqual("Customized", ((TabPage)Control("tabPage9")).Text);
        }

        [Test]
        public void AboutOpensFromTheTrayAndFromTheLink()
        {
            Click("menuItem2_Click");
            About about = OpenForm<About>();
            Assert.AreEqual(((Label)Control("LicenseExpire")).Text, about.LicenseLabel.Text);
            about.Close();
            System.Windows.Forms.Timer close = new System.Windows.Forms.Timer();
            close.Interval = 200;
            string release = null;
            close.Tick += delegate { About modal = OpenForm<About>(); if (modal != null) { release = modal.ReleaseLabel.Text; modal.Close(); } };
            close.Start();
            TestEnvironment.Call(console, "lnkAbout_LinkClicked", null, null);
            close.Stop();
            Assert.AreEqual(kernal.version.ToShortDateString(), release);
        }

        [Test]
        public void HelpOpensTheHelpFileInTheViewer()
        {
            string viewer = Path.Combine(Path.GetTempPath(), "help-viewer.sh"), opened = Path.Combine(Path.GetTempPath(), "help-opened.txt");
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$*\" >> " + opened + "\n");
            File.Delete(opened);
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            Click("menuItem8_Click");
            TestEnvironment.Call(console, "lnkHelp_LinkClicked", null, null);
            Assert.IsTrue(TestEnvironment.WaitFor(delegate { return File.Exists(opened) && File.ReadAllLines(opened).Length == 2; }, 5000));
            foreach (string line in File.ReadAllLines(opened))
                StringAssert.EndsWith("Reasonable Anti-Phishing Help.chm", line);
        }
    }
}
