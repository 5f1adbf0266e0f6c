// Stand-in for the phishing-definition and licence web service that LocalDB and the console call
// through LocalDB.RalleTiaAlneTix.PhishingDefService. It answers those SOAP calls on 127.0.0.1 and
// keeps its rows in one plain XML data file. As a licence server stand-in it refuses every code.
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PhishingDefService
{
    public class Program
    {
        private const string Ns = "http://tempuri.org/";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private static DataSet data;
        private static string dataFile;

        // PhishingDefService.exe [port] [data file]
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PhishingDefService.xml");
            data = CreateTables();
            data.ReadXml(dataFile, XmlReadMode.IgnoreSchema);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("PhishingDefService listening on 127.0.0.1:" + port + ", data in " + dataFile);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private static DataSet CreateTables()
        {
            DataSet ds = new DataSet("PhishingDef");
            AddTable(ds, "protected", "url", "sen_word", "threshold:int", "status_id:int");
            AddTable(ds, "black", "url", "purl");
            AddTable(ds, "white", "url");
            AddTable(ds, "wdn", "wdn");
            AddTable(ds, "version", "db_version:date", "program_version:date");
            AddTable(ds, "suspected", "license", "purl", "url", "owner", "emd:double");
            AddTable(ds, "customized", "sen_word", "url", "owner", "license");
            AddTable(ds, "destroyed", "license");
            return ds;
        }

        private static void AddTable(DataSet ds, string name, params string[] columns)
        {
            DataTable table = ds.Tables.Add(name);
            foreach (string column in columns)
            {
                string[] parts = column.Split(':');
                Type type = parts.Length == 1 ? typeof(string) : parts[1] == "int" ? typeof(int) : parts[1] == "double" ? typeof(double) : typeof(DateTime);
                table.Columns.Add(parts[0], type);
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", SoapNs);
            XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
            object result = Call(call.LocalName, call);

            context.Response.ContentType = "text/xml; charset=utf-8";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, settings))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteStartElement("soap", "Body", SoapNs);
                writer.WriteStartElement(call.LocalName + "Response", Ns);
                if (result != null)
                {
                    XmlSerializerNamespaces none = new XmlSerializerNamespaces();
                    none.Add("", Ns);
                    XmlRootAttribute root = new XmlRootAttribute(call.LocalName + "Result");
                    root.Namespace = Ns;
                    new XmlSerializer(result.GetType(), root).Serialize(writer, result, none);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        private static string Arg(XmlElement call, string name)
        {
            foreach (XmlNode node in call.ChildNodes)
            {
                if (node.LocalName == name)
                    return node.InnerText;
            }
            return "";
        }

        private static object Call(string method, XmlElement call)
        {
            lock (data)
            {
                switch (method)
                {
                    case "dsGetProtectedWithSenWord": return Rows("protected");
                    case "dsGetBlack": return Rows("black");
                    case "dsGetWhite": return Rows("white");
                    case "dsGetActiveWhiteDomainName": return Rows("wdn");
                    case "GetCurrentDBVersion": return Version("db_version");
                    case "GetCurrentAlneTixVersion": return Version("program_version");
                    case "CheckLicense": return "INVALID";
                    case "InsertSuspected":
                        Store("suspected", Arg(call, "strLicense"), Arg(call, "strProtectedUrl"), Arg(call, "strSuspectedUrl"), Arg(call, "strOwner"), XmlConvert.ToDouble(Arg(call, "emd")));
                        return null;
                    case "InsertCustomizedProtected":
                        foreach (XmlNode url in call["objArrProtectedURL", Ns].ChildNodes)
                        {
                            Store("customized", Arg(call, "strSenWord"), url.InnerText, Arg(call, "strOwner"), Arg(call, "strLicense"));
                        }
                        return null;
                    case "DestroyLicense":
                        Store("destroyed", Arg(call, "strLicense"));
                        return null;
                    default:
                        throw new InvalidOperationException("Unknown method " + method);
                }
            }
        }

        private static DataSet Rows(string table)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(data.Tables[table].Copy());
            return ds;
        }

        private static DateTime Version(string column)
        {
            DataTable table = data.Tables["version"];
            return table.Rows.Count == 0 ? new DateTime(2000, 1, 1) : (DateTime)table.Rows[0][column];
        }

        private static void Store(string table, params object[] values)
        {
            data.Tables[table].Rows.Add(values);
            data.WriteXml(dataFile);
        }
    }
}
