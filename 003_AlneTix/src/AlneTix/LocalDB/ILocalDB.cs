using System;
using System.Collections;

namespace AlneTix.LocalDB
{
    public interface ILocalDB
    {
        void setAutoProtectedDataBase(DataBase autoProtectedDatabase);
        void setCustomizedDataBase(DataBase customizedDatabase);
        DataBase getAutoProtectedDataBase();
        DataBase getCustomizedDataBase();
        DataBase getDataBase();
        void setDataBase(DataBase objDataBase);
        bool MergeCustomizedAndAutoDB();
        bool UpdateProtectedWebLinkList();
        void SendToPhishingDefDBSvr(string strProtectedUrl, string strSuspectedUrl, double emd);
        ArrayList GetRelevantWebLinksOfSensitiveWord(string sensitiveWord);
        bool ThresholdStable(string url);
        bool IsInWhiteList(String url);
        bool UpdateWBList();
        ArrayList GetSensitiveWordList();
        bool IsInBlackList(string url);
        string GetProtectedURLFromPhishingURL(string url);
        bool IsInProtectedList(String url);
        int GetEMDFromProtectedURL(string protectedUrl);
        bool IsInWhiteDomainNameList(String wdn);
        void SendCustomizedProtectedURLs(string sensitiveWord, ArrayList protectedURLs, string strUserID, string strUserLicense);
        string DBCheckLicense();
        DateTime GetProgramVersion();
    }
}
