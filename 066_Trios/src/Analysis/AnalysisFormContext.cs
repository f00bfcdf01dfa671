namespace Trios.Analysis
{
    /// <summary>
    /// The tab AnalysisSettingsContent2 first shows, by where the settings are opened from.
    /// </summary>
    public static class AnalysisFormContext
    {
        /// <summary>Opened by a script: starts on the first (cursors) tab.</summary>
        public const int Scripting = AnalysisSettingsContent2.CursorsTabIndex;
    }
}
