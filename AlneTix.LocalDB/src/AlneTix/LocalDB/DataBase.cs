using System;
using System.Collections;
using Microsoft.Win32;

namespace AlneTix.LocalDB
{
    /// <summary>
    /// One phishing-definition database: the sensitive words with their protected pages, the
    /// black, white and white-domain lists, the licence and the engine settings. It is saved whole
    /// with Obvevia.Serializer.
    /// </summary>
    [Serializable]
    public class DataBase
    {
        private const string LicenseKey = @"SOFTWARE\ReasonableAntiPhishing";

        // sensitive word -> ProtectedURLSet
        public SortedList sen_word_url_list = new SortedList();
        public ArrayList sen_word_list = new ArrayList();
        public ArrayList white_list = new ArrayList();
        public ArrayList dn_white_list = new ArrayList();
        // phishing url -> protected url
        public SortedList black_list = new SortedList();
        // No definitions yet: the update asks for everything since ten years before this.
        public DateTime db_version = new DateTime(2000, 1, 1);
        public string LicenseCode;
        public string LicenseOwner;
        public APEngineConfig ap_engine_cfg = new APEngineConfig();

        /// <summary>
        /// Reads owner and code from the registry, where SaveLicense keeps them.
        /// </summary>
        public void LoadLicense()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(LicenseKey))
            {
                if (key != null)
                {
                    LicenseOwner = key.GetValue("LicenseOwner") as string;
                    LicenseCode = key.GetValue("LicenseCode") as string;
                }
            }
        }

        public void SaveLicense()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(LicenseKey))
            {
                key.SetValue("LicenseOwner", LicenseOwner == null ? "" : LicenseOwner);
                key.SetValue("LicenseCode", LicenseCode == null ? "" : LicenseCode);
            }
        }

        public void DestroyLicense()
        {
            LicenseOwner = "";
            LicenseCode = "";
            Registry.LocalMachine.DeleteSubKey(LicenseKey, false);
        }
    }

    /// <summary>
    /// Settings of the anti-phishing engine, passed to EMDColorIMGDistance.
    /// </summary>
    [Serializable]
    public class APEngineConfig
    {
        public int color_num_init = 10;
        public double amplifier_init = 1.0;
        public bool cordinate_is_used = false;
        public int argb_scale_factor = 32;
        public double weight_of_color = 1.0;
        public double weight_of_cordinate = 0.5;
    }
}
