/*
 * Holds the two map service addresses and the analytics choice per user; the defaults apply until
 * a value is saved.
 */
namespace ProjectMap.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's user settings, kept by the .NET settings store and changed under Settings > Defaults.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One synchronized instance, shared by the whole program, through which every setting is
        /// read and written.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("https://gis.roads-agency.example/arcgis/rest/services/TIMS/MapServer")]
        public string TIMSMapServiceURL
        {
            get { return (string)this["TIMSMapServiceURL"]; }
            set { this["TIMSMapServiceURL"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("https://services.arcgisonline.com/arcgis/rest/services/World_Street_Map/MapServer")]
        public string BasemapServiceURL
        {
            get { return (string)this["BasemapServiceURL"]; }
            set { this["BasemapServiceURL"] = value; }
        }

        /// <summary>
        /// The default string "True" is converted to the bool, so analytics stay on until turned
        /// off.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool SendAnalytics
        {
            get { return (bool)this["SendAnalytics"]; }
            set { this["SendAnalytics"] = value; }
        }
    }
}
