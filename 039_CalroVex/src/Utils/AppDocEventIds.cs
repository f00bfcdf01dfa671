namespace CalroVex.Utils
{
    /// <summary>
    /// Event ids of the document event args; each is the value of the matching AppDocEventType.
    /// </summary>
    public enum AppDocEventIds
    {
        DisplayFileNameChanged1 = AppDocEventType.DisplayFileNameChanged,
        ImageChanged2 = AppDocEventType.ImageChanged,
        ViewAdded3 = AppDocEventType.ViewAdded,
        ViewRemoved4 = AppDocEventType.ViewRemoved,
        AllViewsRemoved5 = AppDocEventType.AllViewsRemoved,
        AllViewsButOneRemoved6 = AppDocEventType.AllViewsButOneRemoved,
        ActiveViewChanged7 = AppDocEventType.ActiveViewChanged,
        RunningStateChanged = AppDocEventType.GraphVariablesChanged + 1
    }
}
