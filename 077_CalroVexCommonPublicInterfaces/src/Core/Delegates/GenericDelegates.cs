namespace CalroVex.Common.PublicInterfaces.Core.Delegates
{
    /// <summary>
    /// Definition of event handler part.
    /// This event handler does not define typing for the event invoking object.
    /// </summary>
    /// <typeparam name="T">Type of event args.</typeparam>
    /// <param name="sender">The object raising the event.</param>
    /// <param name="value">Event arguments.</param>
    public delegate void GenericEventHandler<in T>(object sender, T value);
}
