using System;

namespace AsphaltAdd
{
    /// <summary>
    /// The asphalt app's activity switcher as seen by the shared panels: which activity is shown,
    /// its handler, and a notice when the activity changes.
    /// </summary>
    public interface IAsphaltActivities
    {
        event EventHandler ActivityChanged;

        AsphaltActivityType CurrentActivity { get; }

        IAsphaltActivityHandler ActivityHandler { get; }
    }
}
