using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Net;

namespace CSHTMLToIMG
{
    /// <summary>
    /// Renders a web page to an image file with headless Chromium and reads it back.
    /// </summary>
    public class CSHTMLToIMG
    {
        /// <summary>
        /// Writes the page at url into img_path, waiting at most timeout ms, and returns a copy of
        /// the image that holds no lock on the file, or null when no image came.
        /// </summary>
        public Bitmap ConvertHTMLToIMG(string url, string img_path, int timeout, string crawler_path)
        {
            // The callers pass addresses without their scheme.
            if (url.IndexOf("://") < 0)
            {
                url = "http://" + url;
            }
            // Chromium would render its own error page, so a page that cannot be fetched gives no
            // image.
            try
            {
                WebRequest.Create(url).GetResponse().Close();
            }
            catch (WebException)
            {
                return null;
            }
            // Each render gets its own profile folder, so several pages can render at once.
            string profile = Path.Combine(Path.GetTempPath(), "CSHTMLToIMG-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo info = new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --disable-background-networking --disable-component-update --disable-sync --no-first-run --hide-scrollbars --user-data-dir=\"" + profile + "\" --screenshot=\"" + img_path + "\" --window-size=1024,768 \"" + url + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            try
            {
                using (Process chromium = Process.Start(info))
                {
                    chromium.OutputDataReceived += delegate { };
                    chromium.ErrorDataReceived += delegate { };
                    chromium.BeginOutputReadLine();
                    chromium.BeginErrorReadLine();
                    if (!chromium.WaitForExit(timeout))
                    {
                        chromium.Kill();
                        return null;
                    }
                }
                if (!File.Exists(img_path))
                {
                    return null;
                }
                using (Image img = Image.FromFile(img_path))
                {
                    return new Bitmap(img);
                }
            }
            finally
            {
                try { Directory.Delete(profile, true); } catch { }
            }
        }
    }
}
