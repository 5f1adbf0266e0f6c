/*
 * Keeps a local store of anti-phishing lists, guarded by a lock on this instance, and syncs it
 * with a SOAP service. Three DataBase objects are held: a working set that the lookups read, a set
 * of user-customized entries, and a copy of the data fetched from the service.
 * UpdateProtectedWebLinkList and UpdateWBList rebuild the working set's protected, black, white
 * and domain lists from the service. The protected refresh then snapshots the working set into the
 * copy before laying the customized URLs on top of it, and MergeCustomizedAndAutoDB does the same
 * merge from a file on disk. Reports and uploads go to the service on their own threads, and their
 * errors are dropped.
 */
using System;
using System.Collections;
using LocalDB.RalleTiaAlneTix;

namespace AlneTix.LocalDB
{

    /// <summary>
    /// Most public methods take lock(this); the private helpers that edit the working set take no
    /// lock and are called only from inside those locks. Because the lock is reentrant, a locked
    /// method can call IsInBlackList or IsInWhiteList while it holds it.
    /// </summary>
    public class LocalDB : ILocalDB
    {
        /// <summary>
        /// Working set that both service refreshes rewrite and the protected, black and domain
        /// lookups read; MergeCustomizedAndAutoDB can replace it with an object read from disk.
        /// </summary>
        private DataBase objDataBase;
        /// <summary>
        /// User-entered entries: its protected URLs are copied into the working set as unstable,
        /// and its white list is checked alongside the working set's by IsInWhiteList.
        /// </summary>
        private DataBase customizedDatabase;
        /// <summary>
        /// Rebuilt from the working set after each fetched protected table, before customized URLs
        /// are added; its LicenseOwner and LicenseCode feed license checks and customized uploads.
        /// </summary>
        private DataBase autoProtectedDatabase;
        private PhishingDefService objWebService;
        /// <summary>
        /// All three databases start empty, so lookups made before any load or refresh find
        /// nothing.
        /// </summary>
        public LocalDB()
        {
            objDataBase = new DataBase();
            customizedDatabase = new DataBase();
            autoProtectedDatabase = new DataBase();
            objWebService = new PhishingDefService();
        }
        /// <summary>
        /// The reference is kept as passed, so later changes the caller makes to that object are
        /// seen here.
        /// </summary>
        public void setAutoProtectedDataBase(DataBase autoProtectedDatabase)
        {
            lock (this)
            {
                this.autoProtectedDatabase = autoProtectedDatabase;
            }
        }
        public void setCustomizedDataBase(DataBase customizedDatabase)
        {
            lock (this)
            {
                this.customizedDatabase = customizedDatabase;
            }
        }

        /// <summary>
        /// Returns the live object rather than a copy; changes made through it after the lock is
        /// released are not guarded by this lock.
        /// </summary>
        public DataBase getAutoProtectedDataBase()
        {
            lock (this)
            {
                return autoProtectedDatabase;
            }
        }
        public DataBase getCustomizedDataBase()
        {
            lock (this)
            {
                return customizedDatabase;
            }
        }

        public DataBase getDataBase()
        {
            lock (this)
            {
                return objDataBase;
            }
        }

        public void setDataBase(DataBase objDataBase)
        {
            lock (this)
            {
                this.objDataBase = objDataBase;
            }

        }

        /// <summary>
        /// Copies each customized (word, URL) pair into the working set. It takes no lock itself
        /// and relies on its callers holding it.
        /// </summary>
        private void LoadCustomizedProtectedURLsToDataBase()
        {
            for (int i = 0; i < customizedDatabase.sen_word_url_list.Count; i++)
            {
                ProtectedURLSet purlSet = customizedDatabase.sen_word_url_list.GetByIndex(i) as ProtectedURLSet;
                String senword = customizedDatabase.sen_word_url_list.GetKey(i).ToString();
                for (int j = 0; j < purlSet.Count; j++)
                {
                    ProtectedURL purl = purlSet.GetByIndex(j) as ProtectedURL;
                    String protectedURL = purlSet.GetKey(j).ToString();
                    // A URL key of "unassigned", in any case, is skipped.
                    if (!protectedURL.ToLower().Equals("unassigned"))
                    {
                        // The customized emd is used as stored, while service thresholds are
                        // converted with 100 minus the value.
                        int intThreshold = purl.emd;
                        // Customized entries always count as unstable, whatever the service said
                        // about the same URL.
                        bool isStable = false;
                        if (protectedURL != null)
                        {
                            if (senword != null)
                            {
                                AddPURL(senword, protectedURL, intThreshold, isStable);
                            }
                            // Runs even when AddPURL found the pair already present, so a
                            // customized URL overrides the threshold and stability of every copy
                            // of that URL under every word.
                            UpdateProtected(protectedURL, intThreshold, isStable);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Returns false only when something throws after the file step, such as loading the
        /// customized URLs.
        /// </summary>
        public bool MergeCustomizedAndAutoDB()
        {
            lock (this)
            {
                try
                {
                    try
                    {
                        // A file that does not deserialize to a DataBase leaves null in the
                        // working set rather than throwing.
                        objDataBase = Obvevia.Serializer.DeSerializeObject("AutoProtecedDataBase.dat", true) as DataBase;
                    }
                    catch
                    {
                        // A file that cannot be read is deleted, and the working set stays as it
                        // was.
                        System.IO.File.Delete("AutoProtecedDataBase.dat");
                    }
                    LoadCustomizedProtectedURLsToDataBase();
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns true only when the service sent a table; an empty reply or any exception gives
        /// false, but the finally block still runs in every case.
        /// </summary>
        public bool UpdateProtectedWebLinkList()
        {

            lock (this)
            {
                bool fetched = false;
                try
                {

                    // The from-date sent is ten years before the stored db_version, which
                    // UpdateWBList sets.
                    System.Data.DataSet ds = objWebService.dsGetProtectedWithSenWord(objDataBase.LicenseCode, objDataBase.db_version.AddYears(-10));


                    if (ds.Tables.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                        // Both lists are emptied only once the service has sent its table, so a
                        // failed request keeps the old lists.
                        fetched = true;
                        objDataBase.sen_word_url_list.Clear();
                        objDataBase.sen_word_list.Clear();
                        foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                        {
                            String strProtectedURL = row["url"].ToString().ToLower();
                            strProtectedURL = RemoveProtocol(strProtectedURL);
                            String strSenWord = row["sen_word"].ToString().ToLower();
                            // The service's threshold is inverted into an emd: a threshold of 85
                            // becomes 15, and 100 becomes 0.
                            int intThreshold = 100 - Convert.ToInt32(row["threshold"]);
                            // Only a status_id of exactly 1 marks the URL stable; any other value
                            // leaves it unstable.
                            int isStable = Convert.ToInt32(row["status_id"]);
                            bool isNewStable = false;
                            if (!strProtectedURL.ToLower().Equals("unassigned"))
                            {
                                if (isStable == 1)
                                {
                                    isNewStable = true;
                                }
                                if (strProtectedURL != null)
                                {
                                    if (strSenWord != null)
                                    {
                                        // A URL listed under several words gets one entry per
                                        // word, and UpdateProtected then gives all of them this
                                        // row's values.
                                        AddPURL(strSenWord, strProtectedURL, intThreshold, isNewStable);
                                    }
                                    UpdateProtected(strProtectedURL, intThreshold, isNewStable);
                                }
                            }
                        }
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
                finally
                {
                    // Only a fetched table replaces the copy. A failed request keeps the copy as it
                    // was, since the working set already holds the user's sites.
                    if (fetched)
                    {
                        // The copy is built from the bytes of the working set as it stands now,
                        // before customized URLs are loaded, so it holds only the rows from the
                        // service.
                        byte[] temp = Obvevia.Serializer.SerializeToBytes(objDataBase);
                        autoProtectedDatabase = Obvevia.Serializer.DeserializeFromBytes(temp) as DataBase;
                    }
                    // Runs on every exit, including an empty reply or an exception, so the
                    // customized URLs are applied again even when nothing was fetched.
                    this.LoadCustomizedProtectedURLsToDataBase();
                }
            }
        }

        // This method adds a new Protected URL to sen_word_list if the sensitive word doesn't exist. 
        private bool AddPURL(string strSenWord, string strProtectedURL, int intNewThreshold, bool isNewStable)
        {
            strSenWord = strSenWord.ToLower();
            
            strProtectedURL = strProtectedURL.ToLower();
            strProtectedURL = RemoveProtocol(strProtectedURL);
            
            ProtectedURL purl = new ProtectedURL(strProtectedURL, intNewThreshold, isNewStable);

            if (!(objDataBase.sen_word_list.Contains(strSenWord)))
                objDataBase.sen_word_list.Add(strSenWord);

            // The first URL for a new word creates its set, keyed by the URL.
            if (!(objDataBase.sen_word_url_list.ContainsKey(strSenWord)))
            {
                ProtectedURLSet tempSet = new ProtectedURLSet();
                purl = new ProtectedURL(strProtectedURL, intNewThreshold, isNewStable);
                tempSet.Add(purl.URL, purl);
                objDataBase.sen_word_url_list.Add(strSenWord, tempSet);
                return true;
            }


            ProtectedURLSet tmpSet = (ProtectedURLSet)objDataBase.sen_word_url_list[strSenWord];
            // A URL already under this word is left untouched and false is returned; callers then
            // rely on UpdateProtected to refresh its values.
            if (tmpSet.ContainsKey(purl.URL))
            {
                return false;
            }
            tmpSet.Add(purl.URL, purl);
            return true;
        }

        // This method update the threshold of protected URL 
        private bool UpdateProtected(string strProtectedURL, int intNewEMD, bool isNewStable)
        {
            strProtectedURL = strProtectedURL.ToLower();
            strProtectedURL = RemoveProtocol(strProtectedURL);
            
            bool bFound = false;

            // Every set is scanned and every match updated, so one URL keeps a single threshold
            // and stability across all its words.
            for (int i = 0; i < objDataBase.sen_word_url_list.Count; i++)
            {
                ProtectedURLSet purlSet = (ProtectedURLSet)objDataBase.sen_word_url_list.GetByIndex(i);
                for (int j = 0; j < purlSet.Count; j++)
                {
                    ProtectedURL purl = (ProtectedURL)purlSet.GetByIndex(j);
                    if (purl.URL == strProtectedURL)
                    {
                        bFound = true;
                        purl.emd = intNewEMD;
                        purl.isStable = isNewStable;
                    }
                }
            }
            // False means no entry matched, and nothing was changed.
            if (!bFound)
                return false;
            return true;
        }

        /// <summary>
        /// Reads the license without the lock, at the moment the report runs, and drops any service
        /// error.
        /// </summary>
        private void ReportPhishing(string strProtectedUrl, string strSuspectedUrl, double emd)
        {
            try
            {
                objWebService.InsertSuspected(objDataBase.LicenseCode, strProtectedUrl, strSuspectedUrl, objDataBase.LicenseOwner, emd);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The report is sent on its own thread so the caller does not wait for the service. The
        /// thread is handed this call's values, so each report sends its own. Failures are
        /// swallowed.
        /// </summary>
        public void SendToPhishingDefDBSvr(string strProtectedUrl, string strSuspectedUrl, double emd)
        {
            System.Threading.Thread trd = new System.Threading.Thread(delegate() { ReportPhishing(strProtectedUrl, strSuspectedUrl, emd); });
            trd.Start();
        }


        /// <summary>
        /// The word is looked up exactly as given, while stored keys are lowercase; a word with no
        /// set gives an empty list.
        /// </summary>
        public ArrayList GetRelevantWebLinksOfSensitiveWord(string sensitiveWord)
        {
            lock (this)
            {
                ArrayList tmpList = new ArrayList();
                ProtectedURLSet purlSet = (ProtectedURLSet)objDataBase.sen_word_url_list[sensitiveWord];
                if (purlSet != null)
                {
                    for (int i = 0; i < purlSet.Count; i++)
                    {
                        ProtectedURL url = (ProtectedURL)purlSet.GetByIndex(i);
                        // Skips URL strings already collected, so the result holds each URL once.
                        if (!(tmpList.Contains(url.URL)))
                            tmpList.Add(url.URL);
                    }
                }
                return tmpList;
            }
        }

        /// <summary>
        /// The url is used as given. The first set with an entry for it decides, and a url found in
        /// no set counts as unstable.
        /// </summary>
        public bool ThresholdStable(string url)
        {
            lock (this)
            {
                for (int i = 0; i < objDataBase.sen_word_url_list.Count; i++)
                {
                    ProtectedURLSet purlSet = (ProtectedURLSet)objDataBase.sen_word_url_list.GetByIndex(i);
                    ProtectedURL purl = (ProtectedURL)purlSet[url];
                    if (purl != null)
                        return purl.isStable;
                }
                return false;
            }
        }

        public bool IsInWhiteList(String url)
        {
            url = url.ToLower();
            url = RemoveProtocol(url);
            
            lock (this)
            {
                bool found = false;
                // Both the working set's white list and the customized white list count.
                if (objDataBase.white_list.Contains(url) || customizedDatabase.white_list.Contains(url))
                {
                    found = true;
                }
                return found;
            }
        }

        public static String RemoveProtocol(String url)
        {
            // Only a scheme at the start is dropped, so an address in the query string stays part
            // of the address it is in, however often this runs.
            System.Text.RegularExpressions.Match scheme = System.Text.RegularExpressions.Regex.Match(url, "^[A-Za-z][A-Za-z0-9+.-]*://");
            if (scheme.Success)
            {
                url = url.Substring(scheme.Length);
            }
            if (url.EndsWith("/"))
            {
                url = url.Substring(0, url.Length - 1);
            }
            return url;
        }
        

        /// <summary>
        /// Three fetches run in turn. The result is true if at least one of them sent a table, and
        /// false on any exception, even when earlier lists were already replaced.
        /// </summary>
        public bool UpdateWBList()
        {
            lock (this)
            {
                bool isSuccessful = false;
                try
                {

                    System.Data.DataSet ds = objWebService.dsGetBlack(objDataBase.LicenseCode);
                    if (ds.Tables.Count != 0)
                    {
                        isSuccessful = true;
                        // Each list is cleared only when its own table arrived, so a missing table
                        // keeps that list as it was.
                        objDataBase.black_list.Clear();
                        foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                        {
                            // The black list maps a phishing URL to the protected URL it imitates,
                            // which GetProtectedURLFromPhishingURL later returns.
                            String url = row["url"].ToString().ToLower();
                            String purl = row["purl"].ToString().ToLower();

                            url = RemoveProtocol(url);
                            purl = RemoveProtocol(purl);
                            
                            // A URL that repeats in the table keeps its first protected URL.
                            if (!(IsInBlackList(url)))
                                objDataBase.black_list.Add(url, purl);
                        }

                    }

                    // The smallest DateTime is passed as the from-date for the whole list.
                    ds = objWebService.dsGetWhite(objDataBase.LicenseCode,DateTime.MinValue);
                    if (ds.Tables.Count != 0)
                    {
                        isSuccessful = true;
                        objDataBase.white_list.Clear();
                        foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                        {
                            String url = row["url"].ToString().ToLower();
                            url = RemoveProtocol(url);
                            // A URL already in the customized white list is not copied into the
                            // working set's list.
                            if (!(IsInWhiteList(url)))
                                objDataBase.white_list.Add(url);
                        }

                    }

                    ds = objWebService.dsGetActiveWhiteDomainName(objDataBase.LicenseCode,DateTime.MinValue);
                    if (ds.Tables.Count != 0)
                    {
                        isSuccessful = true;
                        objDataBase.dn_white_list.Clear();
                        foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                        {
                            String url = row["wdn"].ToString().ToLower();
                            url = RemoveProtocol(url);

                            if (!(IsInWhiteDomainNameList(url)))
                                objDataBase.dn_white_list.Add(url);
                        }

                    }
                    // The version is stored only after all three fetches succeed, and
                    // UpdateProtectedWebLinkList derives its from-date from it.
                    objDataBase.db_version = objWebService.GetCurrentDBVersion(objDataBase.LicenseCode);
                }
                catch
                {
                    return false;
                }
                return isSuccessful;
            }
        }

        /// <summary>
        /// Returns the working set's own list, so a caller iterating it outside the lock can see
        /// later refreshes clear and refill it.
        /// </summary>
        public ArrayList GetSensitiveWordList()
        {
            lock (this)
            {
                return objDataBase.sen_word_list;
            }
        }

        public bool IsInBlackList(string url)
        {
            url = url.ToLower();
            url = RemoveProtocol(url);
            
            lock (this)
            {
                bool found = false;
                if (objDataBase.black_list.Contains(url))
                {
                    found = true;
                }
                return found;
            }
        }
        /// <summary>
        /// The url is used as the key exactly as given, so it must already be lowercase, with no
        /// scheme and no trailing slash.
        /// </summary>
        public string GetProtectedURLFromPhishingURL(string url)
        {
            lock (this)
            {
                return (string)objDataBase.black_list[url];
            }

        }

        /// <summary>
        /// No normalization is done here; the url must match the stored form.
        /// </summary>
        public bool IsInProtectedList(String url)
        {
            lock (this)
            {
                for (int i = 0; i < objDataBase.sen_word_url_list.Count; i++)
                {
                    ProtectedURLSet purlSet = (ProtectedURLSet)objDataBase.sen_word_url_list.GetByIndex(i);
                    ProtectedURL purl = (ProtectedURL)purlSet[url];
                    if (purl != null && purl.URL == url)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Every set is checked and the last match wins; -1 means no set holds the URL.
        /// </summary>
        public int GetEMDFromProtectedURL(string protectedUrl)
        {
            lock (this)
            {
                int intThreshold = -1;
                for (int i = 0; i < objDataBase.sen_word_url_list.Count; i++)
                {
                    ProtectedURLSet purlSet = (ProtectedURLSet)objDataBase.sen_word_url_list.GetByIndex(i);
                    ProtectedURL purl = (ProtectedURL)purlSet[protectedUrl];
                    if (purl != null)
                        intThreshold = purl.emd;
                }
                return intThreshold;
            }
        }

        public bool IsInWhiteDomainNameList(String wdn)
        {
            wdn = wdn.ToLower();
            wdn = RemoveProtocol(wdn);
            
            lock (this)
            {
                bool found = false;
                if (objDataBase.dn_white_list.Contains(wdn))
                {
                    found = true;
                }
                return found;
            }
        }

        /// <summary>
        /// The sensitive word is lowercased, but the URLs are sent as their ToString text without
        /// normalization.
        /// </summary>
        public void SendCustomizedProtectedURLs(string sensitiveWord, ArrayList protectedURLs, string strUserID, string strUserLicense)
        {
            sensitiveWord = sensitiveWord.ToLower();
            lock (this)
            {
                object[] objArrProtectedURL = new object[protectedURLs.Count];
                for (int i = 0; i < protectedURLs.Count; i++)
                {
                    // The URLs are copied into an array before the thread starts, so later changes
                    // to the caller's list do not reach the upload.
                    objArrProtectedURL[i] = protectedURLs[i].ToString();
                }
                // The upload runs on a separate thread, handed this call's word and URLs. Its
                // errors are swallowed in ReportCustomizedProtected.
                System.Threading.Thread trd = new System.Threading.Thread(delegate() { ReportCustomizedProtected(sensitiveWord, objArrProtectedURL); });
                trd.Start();

            }

        }

        /// <summary>
        /// Owner and license come from the copy of the service data, read when the thread runs, not
        /// from the working set.
        /// </summary>
        private void ReportCustomizedProtected(string strSensitiveWord, object[] objArrProtectedURL)
        {
            try
            {
                objWebService.InsertCustomizedProtected(strSensitiveWord, objArrProtectedURL, autoProtectedDatabase.LicenseOwner, autoProtectedDatabase.LicenseCode);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the empty string when the service call fails.
        /// </summary>
        public string DBCheckLicense()
        {
            lock (this)
            {

                string status = "";
                try
                {
                    status = objWebService.CheckLicense(autoProtectedDatabase.LicenseCode);
                }
                catch
                {
                }
                return status;
            }
        }

        /// <summary>
        /// Uses the working set's license code, while DBCheckLicense uses the copy's.
        /// </summary>
        public DateTime GetProgramVersion()
        {
            lock (this)
            {
                try
                {
                    return objWebService.GetCurrentAlneTixVersion(objDataBase.LicenseCode);
                }
                catch
                {
                    // The smallest DateTime is returned when the version could not be fetched.
                    return DateTime.MinValue;
                }

            }
        }
    }
}
