/*
 * Typed per-user settings built on ApplicationSettingsBase. Each property reads and writes the
 * entry of its own name through the indexer and casts it to its type. The attribute supplies the
 * value used until one is stored. Default is the single synchronized instance that callers share.
 */
namespace PelroLix.Properties {
    using System.Configuration;

    /// <summary>
    /// The program's user settings (scanner and compression choices), kept per user by Save.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase {
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized, and
        /// every caller shares this one object through Default.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Changes stay in memory until Save is called on this instance.
        /// </summary>
        public static Settings Default {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Each property's name must match its indexer key, because a key with no defined setting
        /// makes the indexer throw.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string name {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string deviceId {
            get { return (string)this["deviceId"]; }
            set { this["deviceId"] = value; }
        }

        /// <summary>
        /// The DefaultSettingValue text is converted to the property's type, so "False" becomes
        /// false and "300" becomes the int 300.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool useAdf {
            get { return (bool)this["useAdf"]; }
            set { this["useAdf"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int wiaIntent {
            get { return (int)this["wiaIntent"]; }
            set { this["wiaIntent"] = value; }
        }

        /// <summary>
        /// resolution starts at 300, while every other int setting starts at 0.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public int resolution {
            get { return (int)this["resolution"]; }
            set { this["resolution"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int pageSize {
            get { return (int)this["pageSize"]; }
            set { this["pageSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int align {
            get { return (int)this["align"]; }
            set { this["align"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int source {
            get { return (int)this["source"]; }
            set { this["source"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int scale {
            get { return (int)this["scale"]; }
            set { this["scale"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("JPG")]
        public string imageFormat {
            get { return (string)this["imageFormat"]; }
            set { this["imageFormat"] = value; }
        }

        /// <summary>
        /// usingWia is the only bool setting that starts as true.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool usingWia {
            get { return (bool)this["usingWia"]; }
            set { this["usingWia"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int contrast {
            get { return (int)this["contrast"]; }
            set { this["contrast"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int brightness {
            get { return (int)this["brightness"]; }
            set { this["brightness"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool useNativeUI {
            get { return (bool)this["useNativeUI"]; }
            set { this["useNativeUI"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool group4Compress {
            get { return (bool)this["group4Compress"]; }
            set { this["group4Compress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int percentageCompress {
            get { return (int)this["percentageCompress"]; }
            set { this["percentageCompress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool forceA4 {
            get { return (bool)this["forceA4"]; }
            set { this["forceA4"] = value; }
        }
    }
}
