namespace LinearRegression.Properties
{
    /// <summary>
    /// User settings of the regression dialog: the chart ranges and the autoscale choice.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double LabMin
        {
            get { return ((double)(this["LabMin"])); }
            set { this["LabMin"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public double LabMax
        {
            get { return ((double)(this["LabMax"])); }
            set { this["LabMax"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double MCTmin
        {
            get { return ((double)(this["MCTmin"])); }
            set { this["MCTmin"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public double MCTmax
        {
            get { return ((double)(this["MCTmax"])); }
            set { this["MCTmax"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoScale
        {
            get { return ((bool)(this["AutoScale"])); }
            set { this["AutoScale"] = value; }
        }
    }
}
