using System;
using System.Collections;

namespace AlneTix.LocalDB
{
    /// <summary>
    /// The protected pages of one sensitive word, keyed by URL.
    /// </summary>
    [Serializable]
    public class ProtectedURLSet : SortedList
    {
    }

    /// <summary>
    /// A protected page and its threshold, stored as emd = 100 - threshold.
    /// </summary>
    [Serializable]
    public class ProtectedURL
    {
        public string URL;
        public int emd;
        public bool isStable;

        public ProtectedURL(string url, int emd, bool isStable)
        {
            this.URL = url;
            this.emd = emd;
            this.isStable = isStable;
        }
    }
}
