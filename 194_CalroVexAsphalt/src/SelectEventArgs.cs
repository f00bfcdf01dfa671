using System;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// The event args for the ActivityHandlerBase.SelectionChanged event.
    /// </summary>
    public class SelectEventArgs : EventArgs
    {
        /// <summary>
        /// The selected tag.
        /// </summary>
        public string Tag { get; set; }
    }
}
