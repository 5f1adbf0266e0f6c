namespace ZalsaRix
{
    using System;

    /// <summary>
    /// Splits a URL into the host names that the white-domain checks compare.
    /// </summary>
    public class NativeCallUtilities
    {
        /// <summary>
        /// Drops the scheme and a trailing '/', as LocalDB stores its URLs.
        /// </summary>
        public static string RemoveProtocol(string url)
        {
            return AlneTix.LocalDB.LocalDB.RemoveProtocol(url);
        }

        /// <summary>
        /// The whole host of a URL without its scheme, path and port.
        /// </summary>
        public static string GetDomainName(string url)
        {
            string host = RemoveProtocol(url);
            int end = host.IndexOfAny(new char[] { '/', ':', '?', '#' });
            if (end >= 0)
            {
                host = host.Substring(0, end);
            }
            return host.ToLower();
        }

        /// <summary>
        /// The last two labels of the host ("bank.com" for "www.bank.com"), or with isShort false
        /// the last three ("www.bank.com").
        /// </summary>
        public static string GetTopLevelDomainName(string url, bool isShort)
        {
            string[] labels = GetDomainName(url).Split('.');
            int count = Math.Min(labels.Length, isShort ? 2 : 3);
            return String.Join(".", labels, labels.Length - count, count);
        }

        /// <summary>
        /// True when the last label is made of letters only, so an IP address is not normal.
        /// </summary>
        public static bool IsNormalTopLevelDomainName(string domainName)
        {
            string[] labels = domainName.Split('.');
            string topLevel = labels[labels.Length - 1];
            if (topLevel.Length == 0)
            {
                return false;
            }
            foreach (char c in topLevel)
            {
                if (!Char.IsLetter(c))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
