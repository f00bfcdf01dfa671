namespace CalroVex.Common.PublicInterfaces.Utils.Interfaces
{
    /// <summary>
    /// Interface to provide a switch to allow a module to request 
    /// another module to raise an event.  This allows an instack citizen 
    /// to appear out of stack.
    /// </summary>
    /// <typeparam name="TE">Type of enumerator that is used as an identifier of the event from the delegating object.</typeparam>
    /// <typeparam name="T">Type of class that carries the request information.</typeparam>
    public interface IRequestRaiseEvent<TE, T>
    {
        /// <summary>
        /// Requests the raise event.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        /// <param name="eventArgs">The event args.</param>
        void RequestRaiseEvent(TE eventId, T eventArgs);
    }
}
