using System.Windows.Forms;
using SettingsHandler;

namespace DraroRio
{
    /// <summary>
    /// Settings kept per unit (by its ID or address) in 009's SettingsXML store ("UnitSettings.XML"
    /// in the company's settings folder).
    /// </summary>
    public static class LocalSettings
    {
        public static readonly SettingsXML Units = new SettingsXML("UnitSettings", Application.CompanyName, 0);
    }
}
