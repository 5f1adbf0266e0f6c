using System;
using System.IO;
using System.Drawing;

namespace EMDColorBasedIMGDistance
{
    /// <summary>
    /// On-disk screenshot cache under log_dir + "IMGCache", with one file per URL named from
    /// url.GetHashCode().
    /// </summary>
    public class IMGCache
    {
        private static System.Object syncRoot = new System.Object();

        public IMGCache()
        { }
        public static bool IsInIMGCache(string url, string log_dir, double outdate_hours)
        {
            // The lock covers the exists, age and delete steps together with GetIMGFromCache and
            // SaveIMGToIMGCache.
            lock (syncRoot)
            {
                string dir = GetFilePathAndName(url, log_dir);
                FileInfo FI = new FileInfo(dir);
                if (FI.Exists == true)
                {
                    // Age is measured from the file's last write. An expired file is deleted so
                    // the caller renders the page again.
                    DateTime date_now = FI.LastWriteTime;
                    if (date_now.AddHours(outdate_hours).CompareTo(DateTime.Now) < 0)
                    {
                        File.Delete(FI.FullName);
                        return false;
                    }
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        public static Bitmap GetIMGFromCache(string url, string log_dir)
        {
            lock (syncRoot)
            {
                string dir = GetFilePathAndName(url, log_dir);
                Bitmap img;
                try
                {
                    // Copies into a new Bitmap and returns that copy; the Image from FromFile is
                    // released at once. A file that fails to load gives null.
                    using (Image source = Bitmap.FromFile(dir))
                    {
                        img = new Bitmap(source);
                    }
                    return img;
                }
                catch
                {
                    return null;
                }
            }
        }
        public static void SaveIMGToIMGCache(Bitmap img, string url, string log_dir)
        {
            lock (syncRoot)
            {
                string dir = GetFilePathAndName(url, log_dir);
                img.Save(dir);
            }
        }
        /// <summary>
        /// log_dir is concatenated directly, so it must end with a path separator.
        /// </summary>
        public static string GetFilePathAndName(string url, string log_dir)
        {
            DirectoryInfo Dir = null;
            try
            {
                Dir = new DirectoryInfo(log_dir + "IMGCache");
                // Setting Attributes throws if the directory does not exist yet; the catch then
                // creates it.
                Dir.Attributes = FileAttributes.Hidden;

                if (!Directory.Exists(log_dir + "IMGCache"))
                { Dir.Create(); }
            }
            catch
            {
                Dir.Create();
            }
            // String.GetHashCode is not guaranteed stable across runtimes or processes, and two
            // URLs can collide onto one file.
            string dir = url.GetHashCode().ToString();
            dir = log_dir + "IMGCache/" + dir + ".jpg";
            return dir;
        }
    }
}
