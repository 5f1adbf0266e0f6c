/*
 * Runs the client-side phishing check. URLs arrive from the detector created in StartBHO and from
 * the URL sniffer, and each is screened against local white, protected and black lists. Detector
 * URLs that the lists do not settle are also compared, by colour-based image distance, with the
 * protected sites linked to their sensitive word. The constructor loads and merges the stored
 * databases and license, and it must run before Start hands the merged sensitive-word list to the
 * detector; Start then wires both URL sources and a 15-second timer. Detector URLs are analysed on
 * pool workers throttled by a shared counter, while sniffer URLs are checked inline and only
 * against the lists. Results leave through events, and a shared last-reported URL stops one URL
 * from alarming again until the timer clears it.
 */
namespace ZalsaRix
{
    using Obvevia;
    using EMDColorBasedIMGDistance;
    using AlneTix.BhoUrlDetector;
    using AlneTix.LocalDB;
    using AlneTix.UrlSniffer;
    using System;
    using System.Collections;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;

    public class ClientKernal
    {
        // Fields
        private static IBhoUrlDetector bho;
        /// <summary>
        /// Backing delegates for the events below. The methods invoke them directly, so each stays
        /// null until a handler is attached through its event, and invoking one that is still null
        /// throws NullReferenceException.
        /// </summary>
        private ClientKernal.OnAddDetectedPhishingURLHandle OnAddDetectedPhishingURLEvent;
        private ClientKernal.OnAddSuspectedURLHandle OnAddSuspectedURLEvent;
        private ClientKernal.OnCheckLicenseHandler OnCheckLicenseEvent;
        private ClientKernal.OnNewPhishingReportProgressInfoHandle OnNewPhishingReportProgressInfoEvent;
        private ClientKernal.OnNewUpdateProgressInfoHandle OnNewUpdateProgressInfoEvent;
        private ClientKernal.OnNoNetworkCardHandler OnNoNetworkCardEvent;
        private ClientKernal.OnRefreshConsoleDataHandle OnRefreshConsoleDataEvent;
        private ClientKernal.onRemindUpdateHandler OnRemindUpdateEvent;
        private ClientKernal.onShowSoftAlarmHandler OnShowSoftAlarmEvent;
        private ClientKernal.onShowStrictAlarmHandler OnShowStrictAlarmEvent;
        /// <summary>
        /// Last URL that raised an alarm or was sent to the server. It is read and written by the
        /// pool workers, the sniffer callback, the report threads and the timer. The sentinel
        /// string set in the constructor and by the timer means nothing is being suppressed.
        /// </summary>
        private string previouslyReportedURL;
        public LocalDB localDB;
        private bool check_version;
        /// <summary>
        /// Count of queued or running analysis workers. It is raised in
        /// DetectPhishingFromThreadPool and lowered in each worker's finally block.
        /// </summary>
        private int ThreadNumber;
        private System.Timers.Timer timer;
        /// <summary>
        /// Static like bho, so the detector and sniffer are shared by all ClientKernal instances
        /// and a later Start replaces those of an earlier one. Stop acts on whichever pair was
        /// started last.
        /// </summary>
        private static IUrlSniffer urlSniffer;
        /// <summary>
        /// Built-in program version stamp set in the constructor. UpdatePhishingDefDB compares its
        /// ticks with the version returned by GetProgramVersion.
        /// </summary>
        public readonly DateTime version;

        // Events
        public event ClientKernal.OnAddDetectedPhishingURLHandle OnAddDetectedPhishingURL
        {
            // Combines the new handler into a fresh delegate and publishes it with CompareExchange
            // only if the field still holds the value that was read. If another writer got in
            // first, the loop re-reads and retries. Every event below repeats this pattern inside
            // lock(this), which serializes the accessors of all ten events on one instance.
            add
            {
                lock (this)
                {
                    ClientKernal.OnAddDetectedPhishingURLHandle handle = this.OnAddDetectedPhishingURLEvent;
                    ClientKernal.OnAddDetectedPhishingURLHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnAddDetectedPhishingURLHandle handle3 = (ClientKernal.OnAddDetectedPhishingURLHandle)Delegate.Combine(handle2, value);
                        // CompareExchange returns the field's value from before the attempt. When
                        // that equals handle2, the swap happened and the loop ends.
                        handle = Interlocked.CompareExchange<ClientKernal.OnAddDetectedPhishingURLHandle>(ref this.OnAddDetectedPhishingURLEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
            // Delegate.Remove returns the list unchanged when the handler is not in it. It returns
            // null once the last handler is gone, which puts the field back into the state where
            // invoking it throws.
            remove
            {
                lock (this)
                {
                    ClientKernal.OnAddDetectedPhishingURLHandle handle = this.OnAddDetectedPhishingURLEvent;
                    ClientKernal.OnAddDetectedPhishingURLHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnAddDetectedPhishingURLHandle handle3 = (ClientKernal.OnAddDetectedPhishingURLHandle)Delegate.Remove(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnAddDetectedPhishingURLHandle>(ref this.OnAddDetectedPhishingURLEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
        }

        public event ClientKernal.OnAddSuspectedURLHandle OnAddSuspectedURL
        {
            add
            {
                lock (this)
                {
                    ClientKernal.OnAddSuspectedURLHandle handle = this.OnAddSuspectedURLEvent;
                    ClientKernal.OnAddSuspectedURLHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnAddSuspectedURLHandle handle3 = (ClientKernal.OnAddSuspectedURLHandle)Delegate.Combine(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnAddSuspectedURLHandle>(ref this.OnAddSuspectedURLEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.OnAddSuspectedURLHandle handle = this.OnAddSuspectedURLEvent;
                    ClientKernal.OnAddSuspectedURLHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnAddSuspectedURLHandle handle3 = (ClientKernal.OnAddSuspectedURLHandle)Delegate.Remove(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnAddSuspectedURLHandle>(ref this.OnAddSuspectedURLEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
        }

        public event ClientKernal.OnCheckLicenseHandler OnCheckLicense
        {
            add
            {
                lock (this)
                {
                    ClientKernal.OnCheckLicenseHandler handle = this.OnCheckLicenseEvent;
                    ClientKernal.OnCheckLicenseHandler handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnCheckLicenseHandler handle3 = (ClientKernal.OnCheckLicenseHandler)Delegate.Combine(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnCheckLicenseHandler>(ref this.OnCheckLicenseEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.OnCheckLicenseHandler handle = this.OnCheckLicenseEvent;
                    ClientKernal.OnCheckLicenseHandler handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnCheckLicenseHandler handle3 = (ClientKernal.OnCheckLicenseHandler)Delegate.Remove(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnCheckLicenseHandler>(ref this.OnCheckLicenseEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
        }

        public event ClientKernal.OnNewPhishingReportProgressInfoHandle OnNewPhishingReportProgressInfo
        {
            add
            {
                lock (this)
                {
                    ClientKernal.OnNewPhishingReportProgressInfoHandle handle = this.OnNewPhishingReportProgressInfoEvent;
                    ClientKernal.OnNewPhishingReportProgressInfoHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnNewPhishingReportProgressInfoHandle handle3 = (ClientKernal.OnNewPhishingReportProgressInfoHandle)Delegate.Combine(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnNewPhishingReportProgressInfoHandle>(ref this.OnNewPhishingReportProgressInfoEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.OnNewPhishingReportProgressInfoHandle handle = this.OnNewPhishingReportProgressInfoEvent;
                    ClientKernal.OnNewPhishingReportProgressInfoHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnNewPhishingReportProgressInfoHandle handle3 = (ClientKernal.OnNewPhishingReportProgressInfoHandle)Delegate.Remove(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnNewPhishingReportProgressInfoHandle>(ref this.OnNewPhishingReportProgressInfoEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
        }

        public event ClientKernal.OnNewUpdateProgressInfoHandle OnNewUpdateProgressInfo
        {
            add
            {
                lock (this)
                {
                    ClientKernal.OnNewUpdateProgressInfoHandle handle = this.OnNewUpdateProgressInfoEvent;
                    ClientKernal.OnNewUpdateProgressInfoHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnNewUpdateProgressInfoHandle handle3 = (ClientKernal.OnNewUpdateProgressInfoHandle)Delegate.Combine(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnNewUpdateProgressInfoHandle>(ref this.OnNewUpdateProgressInfoEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.OnNewUpdateProgressInfoHandle handle = this.OnNewUpdateProgressInfoEvent;
                    ClientKernal.OnNewUpdateProgressInfoHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnNewUpdateProgressInfoHandle handle3 = (ClientKernal.OnNewUpdateProgressInfoHandle)Delegate.Remove(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnNewUpdateProgressInfoHandle>(ref this.OnNewUpdateProgressInfoEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
        }

        public event ClientKernal.OnNoNetworkCardHandler OnNoNetworkCard
        {
            add
            {
                lock (this)
                {
                    ClientKernal.OnNoNetworkCardHandler handle = this.OnNoNetworkCardEvent;
                    ClientKernal.OnNoNetworkCardHandler handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnNoNetworkCardHandler handle3 = (ClientKernal.OnNoNetworkCardHandler)Delegate.Combine(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnNoNetworkCardHandler>(ref this.OnNoNetworkCardEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.OnNoNetworkCardHandler handle = this.OnNoNetworkCardEvent;
                    ClientKernal.OnNoNetworkCardHandler handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnNoNetworkCardHandler handle3 = (ClientKernal.OnNoNetworkCardHandler)Delegate.Remove(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnNoNetworkCardHandler>(ref this.OnNoNetworkCardEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
        }

        public event ClientKernal.OnRefreshConsoleDataHandle OnRefreshConsoleData
        {
            add
            {
                lock (this)
                {
                    ClientKernal.OnRefreshConsoleDataHandle handle = this.OnRefreshConsoleDataEvent;
                    ClientKernal.OnRefreshConsoleDataHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnRefreshConsoleDataHandle handle3 = (ClientKernal.OnRefreshConsoleDataHandle)Delegate.Combine(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnRefreshConsoleDataHandle>(ref this.OnRefreshConsoleDataEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.OnRefreshConsoleDataHandle handle = this.OnRefreshConsoleDataEvent;
                    ClientKernal.OnRefreshConsoleDataHandle handle2;
                    do
                    {
                        handle2 = handle;
                        ClientKernal.OnRefreshConsoleDataHandle handle3 = (ClientKernal.OnRefreshConsoleDataHandle)Delegate.Remove(handle2, value);
                        handle = Interlocked.CompareExchange<ClientKernal.OnRefreshConsoleDataHandle>(ref this.OnRefreshConsoleDataEvent, handle3, handle2);
                    }
                    while (handle != handle2);
                }
            }
        }

        public event ClientKernal.onRemindUpdateHandler OnRemindUpdate
        {
            add
            {
                lock (this)
                {
                    ClientKernal.onRemindUpdateHandler handler = this.OnRemindUpdateEvent;
                    ClientKernal.onRemindUpdateHandler handler2;
                    do
                    {
                        handler2 = handler;
                        ClientKernal.onRemindUpdateHandler handler3 = (ClientKernal.onRemindUpdateHandler)Delegate.Combine(handler2, value);
                        handler = Interlocked.CompareExchange<ClientKernal.onRemindUpdateHandler>(ref this.OnRemindUpdateEvent, handler3, handler2);
                    }
                    while (handler != handler2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.onRemindUpdateHandler handler = this.OnRemindUpdateEvent;
                    ClientKernal.onRemindUpdateHandler handler2;
                    do
                    {
                        handler2 = handler;
                        ClientKernal.onRemindUpdateHandler handler3 = (ClientKernal.onRemindUpdateHandler)Delegate.Remove(handler2, value);
                        handler = Interlocked.CompareExchange<ClientKernal.onRemindUpdateHandler>(ref this.OnRemindUpdateEvent, handler3, handler2);
                    }
                    while (handler != handler2);
                }
            }
        }

        public event ClientKernal.onShowSoftAlarmHandler OnShowSoftAlarm
        {
            add
            {
                lock (this)
                {
                    ClientKernal.onShowSoftAlarmHandler handler = this.OnShowSoftAlarmEvent;
                    ClientKernal.onShowSoftAlarmHandler handler2;
                    do
                    {
                        handler2 = handler;
                        ClientKernal.onShowSoftAlarmHandler handler3 = (ClientKernal.onShowSoftAlarmHandler)Delegate.Combine(handler2, value);
                        handler = Interlocked.CompareExchange<ClientKernal.onShowSoftAlarmHandler>(ref this.OnShowSoftAlarmEvent, handler3, handler2);
                    }
                    while (handler != handler2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.onShowSoftAlarmHandler handler = this.OnShowSoftAlarmEvent;
                    ClientKernal.onShowSoftAlarmHandler handler2;
                    do
                    {
                        handler2 = handler;
                        ClientKernal.onShowSoftAlarmHandler handler3 = (ClientKernal.onShowSoftAlarmHandler)Delegate.Remove(handler2, value);
                        handler = Interlocked.CompareExchange<ClientKernal.onShowSoftAlarmHandler>(ref this.OnShowSoftAlarmEvent, handler3, handler2);
                    }
                    while (handler != handler2);
                }
            }
        }

        public event ClientKernal.onShowStrictAlarmHandler OnShowStrictAlarm
        {
            add
            {
                lock (this)
                {
                    ClientKernal.onShowStrictAlarmHandler handler = this.OnShowStrictAlarmEvent;
                    ClientKernal.onShowStrictAlarmHandler handler2;
                    do
                    {
                        handler2 = handler;
                        ClientKernal.onShowStrictAlarmHandler handler3 = (ClientKernal.onShowStrictAlarmHandler)Delegate.Combine(handler2, value);
                        handler = Interlocked.CompareExchange<ClientKernal.onShowStrictAlarmHandler>(ref this.OnShowStrictAlarmEvent, handler3, handler2);
                    }
                    while (handler != handler2);
                }
            }
            remove
            {
                lock (this)
                {
                    ClientKernal.onShowStrictAlarmHandler handler = this.OnShowStrictAlarmEvent;
                    ClientKernal.onShowStrictAlarmHandler handler2;
                    do
                    {
                        handler2 = handler;
                        ClientKernal.onShowStrictAlarmHandler handler3 = (ClientKernal.onShowStrictAlarmHandler)Delegate.Remove(handler2, value);
                        handler = Interlocked.CompareExchange<ClientKernal.onShowStrictAlarmHandler>(ref this.OnShowStrictAlarmEvent, handler3, handler2);
                    }
                    while (handler != handler2);
                }
            }
        }

        // Methods
        public ClientKernal()
        {
            // Created first because both loaded databases and the license step are handed to it.
            this.localDB = new LocalDB();
            // Starting with the sentinel means the first detected URL is never taken as already
            // reported.
            this.previouslyReportedURL = "xxxxxxxxxxx";
            this.version = new DateTime(2007, 4, 13, 0, 0, 0, 0);
            this.check_version = false;
            // A relative path, so the file is looked up in the process's current directory, not
            // necessarily beside the executable.
            if (File.Exists("AutoProtecedDataBase.dat"))
            {
                try
                {
                    this.localDB.setAutoProtectedDataBase(Serializer.DeSerializeObject("AutoProtecedDataBase.dat", true) as DataBase);
                }
                catch
                {
                    // A file that fails to deserialize is deleted, so the next start does not fail
                    // on it again.
                    File.Delete("AutoProtecedDataBase.dat");
                }
            }
            if (File.Exists("CustomizedDataBase.dat"))
            {
                try
                {
                    this.localDB.setCustomizedDataBase(Serializer.DeSerializeObject("CustomizedDataBase.dat", true) as DataBase);
                }
                catch
                {
                    File.Delete("CustomizedDataBase.dat");
                }
            }
            // If the license code or owner is null, empty or whitespace only, LoadLicense fills it
            // and the database is written back to the file at once. Otherwise the stored license
            // is written out by SaveLicense.
            if (((this.localDB.getAutoProtectedDataBase().LicenseCode == null) || (this.localDB.getAutoProtectedDataBase().LicenseCode.Trim().Length == 0)) || ((this.localDB.getAutoProtectedDataBase().LicenseOwner == null) || (this.localDB.getAutoProtectedDataBase().LicenseOwner.Trim().Length == 0)))
            {
                this.localDB.getAutoProtectedDataBase().LoadLicense();
                Serializer.SerializeObject(this.localDB.getAutoProtectedDataBase(), "AutoProtecedDataBase.dat", true);
            }
            else
            {
                this.localDB.getAutoProtectedDataBase().SaveLicense();
            }
            // Runs after both loads and the license step, so the merged database that Start reads
            // for the sensitive-word list reflects both files.
            this.localDB.MergeCustomizedAndAutoDB();
            // Dns.GetHostEntry throws a SocketException if the host name cannot be resolved, and
            // that exception leaves the constructor.
            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            // A handler can be attached only after construction, so the event is raised only when
            // one is there.
            if (hostEntry.AddressList.Length == 0)
            {
                if (this.OnNoNetworkCardEvent != null)
                {
                    this.OnNoNetworkCardEvent();
                }
            }
        }

        private void AntiPhishingAlgorithmWorker(object threadObject)
        {
            try
            {
                string detectedURL = threadObject as string;
                string topDomain = detectedURL.Substring(2, detectedURL.IndexOf(">") - 2);
                string url = detectedURL.Substring(detectedURL.IndexOf(">") + 1);
                url = NativeCallUtilities.RemoveProtocol(url);
                string detectedTopDomain1 = NativeCallUtilities.GetTopLevelDomainName(url, true);
                string detectedTopDomain2 = NativeCallUtilities.GetTopLevelDomainName(url, false);
                string detectedDomain = NativeCallUtilities.GetDomainName(url);
                // The check ends with no event if any of these is whitelisted: the top-level
                // domain in either form (the true and false variants), the full domain, or the
                // exact URL. It also ends for about:blank and for a URL that is itself protected.
                if (this.localDB.IsInWhiteDomainNameList(detectedTopDomain1))
                {
                    return;
                }
                if (this.localDB.IsInWhiteDomainNameList(detectedTopDomain2))
                {
                    return;
                }
                if (this.localDB.IsInWhiteDomainNameList(detectedDomain))
                {
                    return;
                }
                if (this.localDB.IsInWhiteList(url))
                {
                    return;
                }
                if (url.ToLower() == "about:blank")
                {
                    return;
                }
                if (this.localDB.IsInProtectedList(url))
                {
                    return;
                }
                // Raised with the raw detector string for every URL that passes the list checks,
                // including one already reported.
                this.OnAddSuspectedURLEvent(detectedURL);
                // Suppresses repeat alarms for the URL last reported until the timer resets the
                // sentinel.
                if (this.previouslyReportedURL != url)
                {
                    // A blacklisted URL raises a strict alarm at once, with the protected site
                    // looked up from the phishing entry; no image comparison runs.
                    if (this.localDB.IsInBlackList(url))
                    {
                        this.previouslyReportedURL = url;
                        string item = this.localDB.GetProtectedURLFromPhishingURL(url);
                        // The detected argument is the URL with its protocol removed, not the raw
                        // detector string.
                        this.OnAddDetectedPhishingURLEvent(item, url);
                        this.ShowStrictAlarm(url);
                    }
                    else
                    {
                        // Otherwise every protected link tied to the sensitive word is compared
                        // with the URL. A URL can match several links and so raise several events
                        // in one pass.
                        ArrayList relevantLinks = this.localDB.GetRelevantWebLinksOfSensitiveWord(topDomain);
                        for (int i = 0; i < relevantLinks.Count; i++)
                        {
                            string protectedURL = relevantLinks[i].ToString();
                            // Visual distance between the two pages, where lower means more alike.
                            // The engine settings come from the merged database; the arguments
                            // after them are fixed here.
                            double emd = EMDColorIMGDistance.CalculateColorBasedEMDFromURLs(url, protectedURL, this.localDB.getDataBase().ap_engine_cfg.color_num_init, this.localDB.getDataBase().ap_engine_cfg.amplifier_init, this.localDB.getDataBase().ap_engine_cfg.cordinate_is_used, this.localDB.getDataBase().ap_engine_cfg.argb_scale_factor, this.localDB.getDataBase().ap_engine_cfg.weight_of_color, this.localDB.getDataBase().ap_engine_cfg.weight_of_cordinate, 20000, Application.StartupPath + "/", "", 1.0);
                            // Per-site threshold, used below with a fixed margin of 10. Example: a
                            // threshold of 15 accepts any distance up to 25.
                            int emdThreshold = this.localDB.GetEMDFromProtectedURL(protectedURL);
                            bool thresholdStable = this.localDB.ThresholdStable(protectedURL);
                            // With an unstable threshold, a distance within the margin is sent to
                            // the server on its own thread, and only a distance of 20 or less also
                            // alerts locally. With threshold 15, a distance of 22 is reported
                            // silently, while 18 is reported and also raises the detection event
                            // and a soft alarm.
                            if ((emd <= (emdThreshold + 10)) && !thresholdStable)
                            {
                                if (emd <= 20.0)
                                {
                                    this.OnAddDetectedPhishingURLEvent(protectedURL, url);
                                    this.ShowSoftAlarm(url);
                                }
                                // The report thread is handed this pass's values, so a later loop
                                // pass or another worker cannot change what it sends.
                                new Thread(delegate() { this.TSendToPhishingDefDBSvr(protectedURL, url, emd); }).Start();
                            }
                            // With a stable threshold, the margin test alone raises a strict alarm
                            // and marks the URL as reported; nothing is sent to the server.
                            if ((emd <= (emdThreshold + 10)) && thresholdStable)
                            {
                                this.ShowStrictAlarm(url);
                                this.previouslyReportedURL = url;
                                this.OnAddDetectedPhishingURLEvent(protectedURL, url);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on every exit, including the early returns and swallowed exceptions, so the
                // worker count always falls back.
                Interlocked.Decrement(ref this.ThreadNumber);
            }
        }

        /// <summary>
        /// Called on the detector's thread, which may block there while the worker count is high.
        /// </summary>
        private void bho_OnUrlArrive(string url)
        {
            this.DetectPhishingFromThreadPool(url);
        }

        /// <summary>
        /// Raises OnCheckLicense with the license text from the database. With no handler attached,
        /// the invocation throws NullReferenceException.
        /// </summary>
        public void CheckLicense()
        {
            string licenseInfo = this.localDB.DBCheckLicense();
            this.OnCheckLicenseEvent(licenseInfo);
        }

        private void DetectPhishingFromThreadPool(string urlFromBHO)
        {
            // Blocks the calling detector thread in one-second sleeps while more than five workers
            // are counted, so at most about six analyses run at once. The workers lower the count
            // on pool threads, so it is changed with Interlocked.
            while (this.ThreadNumber > 5)
            {
                Thread.Sleep(1000);
            }
            Interlocked.Increment(ref this.ThreadNumber);
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.AntiPhishingAlgorithmWorker), urlFromBHO);
        }

        /// <summary>
        /// Manual report of a URL, sent with distance 0.0 rather than a measured one. Any exception
        /// from sending, or from a progress handler inside the try, becomes the failure message.
        /// </summary>
        public void PhishingReport(string _reportedURL, string _reportProtectedURL)
        {
            try
            {
                this.OnNewPhishingReportProgressInfoEvent("Reporting to AntiPhishing Center...\r\n");
                this.localDB.SendToPhishingDefDBSvr(_reportProtectedURL, _reportedURL, 0.0);
                // Formats the local time with the "R" (RFC 1123) pattern.
                this.OnNewPhishingReportProgressInfoEvent(_reportedURL + "\r\nReported at " + DateTime.Now.ToString("R") + "\r\n\r\n");
            }
            catch
            {
                this.OnNewPhishingReportProgressInfoEvent("Fail to report\r\n" + _reportedURL + "\r\nPlease check the network connection and try again!\r\n");
            }
        }

        /// <summary>
        /// Sends each sensitive word of the customized database together with the keys of its
        /// protected URL set. Words whose entry is missing or not a ProtectedURLSet are skipped.
        /// There is no try block, so a send failure ends the loop and the completion message is not
        /// raised.
        /// </summary>
        public void SendCustomizedProtectedURLs()
        {
            this.OnNewUpdateProgressInfoEvent("Reporting CustomProtectedURLS...\r\n");
            foreach (object entry in this.localDB.getCustomizedDataBase().sen_word_list)
            {
                string sensitiveWord = entry as string;
                ProtectedURLSet set = this.localDB.getCustomizedDataBase().sen_word_url_list[sensitiveWord] as ProtectedURLSet;
                if (set != null)
                {
                    IList keyList = set.GetKeyList();
                    this.localDB.SendCustomizedProtectedURLs(sensitiveWord, new ArrayList(keyList), "", "");
                }
            }
            this.OnNewUpdateProgressInfoEvent("Report Complete...\r\n");
        }

        /// <summary>
        /// Both alarm methods invoke their event directly, so they need a subscriber. They run on
        /// whichever thread detected the URL: a pool worker, a report path or the sniffer's
        /// callback.
        /// </summary>
        public void ShowSoftAlarm(string suspectedURL)
        {
            this.OnShowSoftAlarmEvent(suspectedURL);
        }

        public void ShowStrictAlarm(string suspectedURL)
        {
            this.OnShowStrictAlarmEvent(suspectedURL);
        }

        /// <summary>
        /// Must follow construction, which fills the sensitive-word list the detector is started
        /// with.
        /// </summary>
        public void Start()
        {
            this.StartBHO();
            this.StartUrlSniffer();
            // Fires every 15 000 ms, repeatedly, on a pool thread, and each tick clears the
            // last-reported URL. A URL suppressed now can therefore alarm again within 15 seconds.
            // The handler is attached after the timer starts, but the first tick only comes 15
            // seconds later.
            this.timer = new System.Timers.Timer(15000.0);
            this.timer.AutoReset = true;
            this.timer.Enabled = true;
            this.timer.Start();
            this.timer.Elapsed += new ElapsedEventHandler(this.timer_Elapsed);
        }

        private void StartBHO()
        {
            // The startup folder plus a backslash is given to the detector as its base folder.
            bho = new BhoUrlDetector(Application.StartupPath + @"\");
            bho.OnUrlArrive += new AlneTix.BhoUrlDetector.UrlArriveEventHandler(this.bho_OnUrlArrive);
            // Reads the list from the merged database built in the constructor.
            bho.StartDetector(this.localDB.getDataBase().sen_word_list);
        }

        private void StartUrlSniffer()
        {
            urlSniffer = new AlneTix.UrlSniffer.UrlSniffer();
            urlSniffer.OnUrlArrive += new AlneTix.UrlSniffer.UrlArriveEventHandler(this.urlSniffer_OnUrlArrive);
            urlSniffer.StartSniffer();
        }

        /// <summary>
        /// Uses the static detector and sniffer set in Start. Before Start they are null and the
        /// call throws NullReferenceException. The timer is not touched here.
        /// </summary>
        public void Stop()
        {
            bho.StopDetector();
            urlSniffer.StopSniffer();
        }

        /// <summary>
        /// Resetting to the sentinel lets the next detection of any URL, including the last one
        /// reported, raise its alarm again.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.previouslyReportedURL != "xxxxxxxxxxx")
            {
                this.previouslyReportedURL = "xxxxxxxxxxx";
            }
        }

        /// <summary>
        /// Body of the per-pass report thread. The URL becomes the last reported only after the
        /// server call returns, so while that call runs, the same URL can still be analysed and
        /// reported again.
        /// </summary>
        private void TSendToPhishingDefDBSvr(string protectedURL, string suspectedURL, double emd)
        {
            this.localDB.SendToPhishingDefDBSvr(protectedURL, suspectedURL, emd);
            this.previouslyReportedURL = suspectedURL;
        }

        /// <summary>
        /// Checks sniffer URLs inline on the sniffer's callback, using the same string format and
        /// list tests as the worker but no image comparison. Only blacklisted URLs raise alarms
        /// here. Empty strings are ignored; with no try block, a string without '&gt;' throws back
        /// to the sniffer.
        /// </summary>
        private void urlSniffer_OnUrlArrive(string url)
        {
            string detectedURL = url;
            if (!(detectedURL == ""))
            {
                detectedURL.Substring(2, detectedURL.IndexOf(">") - 2);
                string url2 = detectedURL.Substring(detectedURL.IndexOf(">") + 1);
                url2 = NativeCallUtilities.RemoveProtocol(url2);
                string detectedTopDomain1 = NativeCallUtilities.GetTopLevelDomainName(url2, true);
                string detectedTopDomain2 = NativeCallUtilities.GetTopLevelDomainName(url2, false);
                string detectedDomain = NativeCallUtilities.GetDomainName(url2);
                // Only URLs whose top-level domain passes IsNormalTopLevelDomainName are checked;
                // the rest are dropped with no event.
                if (NativeCallUtilities.IsNormalTopLevelDomainName(detectedTopDomain1))
                {
                    if (this.localDB.IsInWhiteDomainNameList(detectedTopDomain1))
                    {
                        return;
                    }
                    if (this.localDB.IsInWhiteDomainNameList(detectedTopDomain2))
                    {
                        return;
                    }
                    if (this.localDB.IsInWhiteDomainNameList(detectedDomain))
                    {
                        return;
                    }
                    if (this.localDB.IsInWhiteList(url2))
                    {
                        return;
                    }
                    if (url2.ToLower() == "about:blank")
                    {
                        return;
                    }
                    if (this.localDB.IsInProtectedList(url2))
                    {
                        return;
                    }
                    this.OnAddSuspectedURLEvent(detectedURL);
                    // Uses the same suppression as the worker, shared through the same field.
                    if (this.previouslyReportedURL != url2)
                    {
                        if (this.localDB.IsInBlackList(url2))
                        {
                            this.previouslyReportedURL = url2;
                            string item = this.localDB.GetProtectedURLFromPhishingURL(url2);
                            this.OnAddDetectedPhishingURLEvent(item, url2);
                            this.ShowStrictAlarm(url2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the protected-site list and then the white and black lists, reporting each
        /// outcome through OnNewUpdateProgressInfo and finally OnRefreshConsoleData. Exceptions in
        /// that part are swallowed, including one from a missing handler, but the version check and
        /// the save below still run.
        /// </summary>
        public void UpdatePhishingDefDB()
        {
            try
            {
                this.OnNewUpdateProgressInfoEvent("Updating...\r\n");
                if (this.localDB.UpdateProtectedWebLinkList())
                {
                    this.OnNewUpdateProgressInfoEvent("Protected Web Sites updated.\r\n");
                }
                else
                {
                    this.OnNewUpdateProgressInfoEvent("Fail to update Protected Web Sites.\r\n");
                }
                if (this.localDB.UpdateWBList())
                {
                    this.OnNewUpdateProgressInfoEvent("Phishing Definition Database Updated.\r\n");
                }
                else
                {
                    this.OnNewUpdateProgressInfoEvent("Fail to update Phishing Definition DataBase.\r\n");
                }
                this.OnNewUpdateProgressInfoEvent("Current Version: \r\n" + this.localDB.getDataBase().db_version.ToString("R") + "\r\n\r\n");
                this.OnRefreshConsoleDataEvent();
            }
            catch
            {
            }
            // check_version is set false in the constructor and not changed in this class, so
            // every call asks for the program version.
            if (!this.check_version)
            {
                DateTime time = this.localDB.GetProgramVersion();
                // A program version with more ticks than the built-in stamp raises OnRemindUpdate.
                if (this.version.Ticks < time.Ticks)
                {
                    this.OnRemindUpdateEvent();
                }
            }
            // Saves the auto-protected database after every update attempt. The save sits outside
            // the try, so a failure here reaches the caller.
            Serializer.SerializeObject(this.localDB.getAutoProtectedDataBase(), "AutoProtecedDataBase.dat", true);
        }

        // Nested Types
        public delegate void OnAddDetectedPhishingURLHandle(string protectedURL, string detectedURL);

        /// <summary>
        /// The suspectedURL passed here is the raw detector or sniffer string, prefix and '&gt;'
        /// included, not the cleaned URL.
        /// </summary>
        public delegate void OnAddSuspectedURLHandle(string suspectedURL);

        public delegate void OnCheckLicenseHandler(string licenseInfo);

        public delegate void OnNewPhishingReportProgressInfoHandle(string progressInfo);

        public delegate void OnNewUpdateProgressInfoHandle(string progressInfo);

        /// <summary>
        /// Raised only from the constructor, and only when the host has no addresses.
        /// </summary>
        public delegate void OnNoNetworkCardHandler();

        public delegate void OnRefreshConsoleDataHandle();

        public delegate void onRemindUpdateHandler();

        /// <summary>
        /// Receives the URL with its protocol removed.
        /// </summary>
        public delegate void onShowSoftAlarmHandler(string suspectedURL);

        /// <summary>
        /// Receives the URL with its protocol removed, from the worker's blacklist or
        /// stable-threshold paths or the sniffer's blacklist path.
        /// </summary>
        public delegate void onShowStrictAlarmHandler(string suspectedURL);
    }
}
