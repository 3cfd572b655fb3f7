using System.Configuration;

namespace Galdara.ENCAnalyzeTool.Properties
{
    /// <summary>
    /// The tolerances and folders are the user's, saved when the window closes. The others are
    /// the program's, read from its .exe.config: SCAMIN and CSCL are comma lists in the same
    /// order, from the smallest scale to the largest, the recommended compilation scales and, for
    /// each, the recommended SCAMIN one less than it; a log setting of "1" turns that log on.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("50")]
        public int SearchTolerance
        {
            get { return (int)this["SearchTolerance"]; }
            set { this["SearchTolerance"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int DifferenceTolerance
        {
            get { return (int)this["DifferenceTolerance"]; }
            set { this["DifferenceTolerance"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ENCDir
        {
            get { return (string)this["ENCDir"]; }
            set { this["ENCDir"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OutDir
        {
            get { return (string)this["OutDir"]; }
            set { this["OutDir"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("9999999,3499999,1499999,699999,349999,179999,89999,44999,21999,11999,7999,3999,2999,1999,999")]
        public string SCAMIN
        {
            get { return (string)this["SCAMIN"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("10000000,3500000,1500000,700000,350000,180000,90000,45000,22000,12000,8000,4000,3000,2000,1000")]
        public string CSCL
        {
            get { return (string)this["CSCL"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public string ReadLogs
        {
            get { return (string)this["ReadLogs"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public string WriteLogs
        {
            get { return (string)this["WriteLogs"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public string TestLogs
        {
            get { return (string)this["TestLogs"]; }
        }
    }
}
