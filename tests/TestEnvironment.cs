using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlneTix.LocalDB;
using NUnit.Framework;

namespace ZalsaRix.Tests
{
    /// <summary>
    /// Starts the pages the tests visit (127.0.0.1:8743) and the service stand-in (127.0.0.1:8741,
    /// on a copy of data/PhishingDefService.xml) once for the whole run.
    /// </summary>
    [SetUpFixture]
    public class TestEnvironment
    {
        public const string Pages = "http://127.0.0.1:8743/";
        public static string ServiceData;
        private static Process service;
        private static HttpListener pages;

        public static readonly Hashtable Html = new Hashtable();

        static TestEnvironment()
        {
            Html["bank.html"] = Page("#1a4da0", "#f0c020", "Bank of Example, login");
            Html["fake-bank.html"] = Page("#1a4da0", "#f0c020", "Bank of Exarnple, login");
            Html["fake-bank2.html"] = Page("#1a4da0", "#f0c020", "Bank of Exannple, login");
            Html["shop.html"] = Page("#20a040", "#c02020", "Shop of Example");
            Html["fake-shop.html"] = Page("#20a040", "#c02020", "Shop of Exarnple");
            Html["news.html"] = Page("#ffffff", "#ffffff", "News about a bank");
            Html["plain.html"] = Page("#ffffff", "#ffffff", "Nothing to see");
            Html["safe.html"] = Page("#ffffff", "#ffffff", "Safe");
        }

        private static string Page(string background, string box, string text)
        {
            return "<html><body style=\"margin:0;background:" + background + "\"><div style=\"background:" + box + ";height:300px;width:500px\">" + text + "</div></body></html>";
        }

        [SetUp]
        public void Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            KeepTestSettings();
            pages = new HttpListener();
            pages.Prefixes.Add(Pages);
            pages.Start();
            Thread server = new Thread(ServePages);
            server.IsBackground = true;
            server.Start();

            ServiceData = Path.Combine(Path.GetTempPath(), "ZalsaRix.Tests.PhishingDefService.xml");
            File.Copy(Path.Combine("TestData", "PhishingDefService.xml"), ServiceData, true);
            service = StartService(8741, ServiceData);
        }

        /// <summary>
        /// Under NUnit, Mono's web services set up their own configuration system the first time a
        /// proxy is made, which hides the settings of ZalsaRix.Tests.dll.config from everything
        /// after it (a program's own .config stays readable). The test domain keeps its own.
        /// </summary>
        private static void KeepTestSettings()
        {
            FieldInfo configSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.IsNotNull(System.Configuration.ConfigurationManager.AppSettings["BhoUrlDetectorPort"]);
            object own = configSystem.GetValue(null);
            try { new LocalDB.RalleTiaAlneTix.PhishingDefService(); }
            catch (ArgumentNullException) { }
            configSystem.SetValue(null, own);
        }

        [TearDown]
        public void Stop()
        {
            service.Kill();
            pages.Stop();
        }

        public static Process StartService(int port, string data)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "PhishingDefService.exe " + port + " \"" + data + "\"");
            start.UseShellExecute = false;
            Process p = Process.Start(start);
            Connect("127.0.0.1", port).Close();
            return p;
        }

        /// <summary>
        /// Connects to a server once it listens, at most 10 s after the first try.
        /// </summary>
        public static TcpClient Connect(string host, int port)
        {
            for (int i = 0; ; i++)
            {
                try { return new TcpClient(host, port); }
                catch (SocketException) { if (i == 100) throw; Thread.Sleep(100); }
            }
        }

        public static void Write(TcpClient client, string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            client.GetStream().Write(data, 0, data.Length);
        }

        private static void ServePages()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = pages.GetContext();
                    string html = Html[context.Request.Url.AbsolutePath.TrimStart('/')] as string;
                    if (html == null) context.Response.StatusCode = 404;
                    else
                    {
                        byte[] body = Encoding.UTF8.GetBytes(html);
                        context.Response.ContentType = "text/html";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    context.Response.Close();
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// No stored databases and no licence in the registry: the program's first start.
        /// </summary>
        public static void FirstStart()
        {
            File.Delete("AutoProtecedDataBase.dat");
            File.Delete("CustomizedDataBase.dat");
            new DataBase().DestroyLicense();
        }

        /// <summary>
        /// The rows of one table of the service stand-in's data file.
        /// </summary>
        public static System.Data.DataRowCollection ServiceRows(string table)
        {
            System.Data.DataSet data = new System.Data.DataSet();
            // The stand-in may be writing the file just now.
            for (int i = 0; ; i++)
            {
                try { data.ReadXml(ServiceData); break; }
                catch (System.Xml.XmlException) { if (i == 20) throw; Thread.Sleep(50); data = new System.Data.DataSet(); }
            }
            return data.Tables.Contains(table) ? data.Tables[table].Rows : new System.Data.DataTable().Rows;
        }

        public static object Get(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Pumps the message loop until the condition holds, at most timeout ms.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeout)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Answers the modal windows that open while it is in use: each message box gets the given
    /// button (or OK where it has none) and its text is kept; a licence dialog gets the given owner and code.
    /// </summary>
    public class Dialogs : IDisposable
    {
        public readonly ArrayList Messages = new ArrayList();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private readonly string answer;
        public string Owner = "", Code = "";

        public Dialogs(string answer)
        {
            this.answer = answer;
            timer.Interval = 100;
            timer.Tick += Answer;
            timer.Start();
        }

        private void Answer(object sender, EventArgs e)
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Messages.Add(text.GetValue(form));
                    Button chosen = null;
                    foreach (Control control in form.Controls)
                        if (control is Button && (control.Text == answer || (chosen == null && control.Text == "OK"))) chosen = (Button)control;
                    chosen.PerformClick();
                }
                else if (form is LicenseDialog && form.Visible)
                {
                    ((TextBox)TestEnvironment.Get(form, "txtOwner")).Text = Owner;
                    ((TextBox)TestEnvironment.Get(form, "txtLicense")).Text = Code;
                    ((Button)TestEnvironment.Get(form, "btnOK")).PerformClick();
                }
            }
        }

        public void Dispose()
        {
            timer.Stop();
        }
    }
}
