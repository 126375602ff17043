namespace DraroRio.Classes
{
    /// <summary>
    /// The actions HotKeys.Test maps keys to; the main window registers their handlers.
    /// </summary>
    public enum HotKeyMethod
    {
        SelectNextControl,
        ShowPeeker,
        ShowLicenseReport,
        ToggleUnitMenu,
        ShowAssembliesList,
        ToggleRollReport,
        CloseAllConnections,
        ToggleChinesemode,
        ChangeToLite,
        ToggleTimeDisplay,
        ToggleToolsMenu,
        ToggleDemoMode,
        DemoWebBreak,
        DemoWebSplice,
        ToggleVerboseMode,
        ShowCommsTrace
    }
}
