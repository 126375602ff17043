/*
 * Ties one named string setting and its default to per-unit storage. Get reads the value for a
 * unit ID from LocalSettings.Units and passes the default along. Set writes a new value under the
 * same setting name.
 */
using DraroRio;
using System.Text;

namespace DraroRio.Classes
{
    public class UnitSettingsStringClass
    {
        private string SettingName;
        private string DefaultValue;

        public UnitSettingsStringClass(string SettingName, string DefaultValue)
        {
            this.SettingName = SettingName;
            this.DefaultValue = DefaultValue;
        }

        public string Get(string UnitID)
        {
            return LocalSettings.Units.GetString(UnitID, SettingName, DefaultValue);
        }

        public void Set(string UnitID, string NewValue)
        {
            LocalSettings.Units.SetValue(UnitID, SettingName, NewValue);
        }
    }
}
