namespace GA
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Security.Cryptography;
    using System.Text;
    using ProjectMap.Properties;

    /// <summary>
    /// Usage analytics: one Measurement Protocol event a user action, when the user allows it.
    /// </summary>
    public static class GAMethods
    {
        public static bool sendAnalyticsCheck()
        {
            return Settings.Default.SendAnalytics;
        }

        public static FormUrlEncodedContent getHTTPvalue(string version, string trackingID, string t, string appStandard, string appName, string appVersion, string action)
        {
            return new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "v", version },
                { "tid", trackingID },
                { "cid", ClientID() },
                { "t", t },
                { "ec", appStandard },
                { "ea", action },
                { "an", appName },
                { "av", appVersion },
            });
        }

        // Anonymous and the same at every start for this user on this machine
        private static string ClientID()
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName))).ToString();
            }
        }
    }
}
