namespace BrowseWave.Properties
{
    /// <summary>
    /// User settings of the main window (kept by ApplicationSettingsBase in the user's user.config).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 50")]
        public global::System.Drawing.Point WindowLocation
        {
            get
            {
                return ((global::System.Drawing.Point)(this["WindowLocation"]));
            }
            set
            {
                this["WindowLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024, 720")]
        public global::System.Drawing.Size WindowSize
        {
            get
            {
                return ((global::System.Drawing.Size)(this["WindowSize"]));
            }
            set
            {
                this["WindowSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("280")]
        public int SplitterDistanceY
        {
            get
            {
                return ((int)(this["SplitterDistanceY"]));
            }
            set
            {
                this["SplitterDistanceY"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("260")]
        public int SplitterDistanceX
        {
            get
            {
                return ((int)(this["SplitterDistanceX"]));
            }
            set
            {
                this["SplitterDistanceX"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>240</string>\r\n  <string>150</string>\r\n  <string>120</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection ColumnWidths
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["ColumnWidths"]));
            }
            set
            {
                this["ColumnWidths"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string NodeIndecs
        {
            get
            {
                return ((string)(this["NodeIndecs"]));
            }
            set
            {
                this["NodeIndecs"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastFolder
        {
            get
            {
                return ((string)(this["LastFolder"]));
            }
            set
            {
                this["LastFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SavePathForAc
        {
            get
            {
                return ((string)(this["SavePathForAc"]));
            }
            set
            {
                this["SavePathForAc"] = value;
            }
        }
    }
}
