using CalroVex.CommonComponents.General;

namespace CalroVex.Utils
{
    /// <summary>
    /// Raised through a view settings' events when a part of the settings changes: which part,
    /// and the settings it belongs to.
    /// </summary>
    public class AppViewSettingsEventArgs : SingleEventArgs
    {
        /// <summary>
        /// The event type of every AppViewSettingsEventArgs, for finding them in a
        /// MultipleEventArgs.
        /// </summary>
        public const int AppViewSettingsEventType = 1000;

        public AppViewSettingsEventArgs(AppViewSettingsPart part, IAppViewSettings viewSettings)
            : base(AppViewSettingsEventType)
        {
            Part = part;
            ViewSettings = viewSettings;
        }

        public AppViewSettingsPart Part { get; private set; }

        public IAppViewSettings ViewSettings { get; private set; }
    }
}
