using CalroVex.CommonComponents.General;

namespace CalroVex.Utils
{
    /// <summary>
    /// The event that spawned a request to change the physical view.
    /// </summary>
    public class PhysicalViewChangedEventArgs : SingleEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PhysicalViewChangedEventArgs"/> class.
        /// </summary>
        public PhysicalViewChangedEventArgs()
            : base(100)
        {
        }

        /// <summary>
        /// Gets or sets the old physical view.
        /// </summary>
        /// <value>
        /// The old physical view.
        /// </value>
        public IAppView OldPhysicalView { get; set; }

        /// <summary>
        /// Gets or sets the new physical view.
        /// </summary>
        /// <value>
        /// The new physical view.
        /// </value>
        public IAppView NewPhysicalView { get; set; }
    }
}
