using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Event argument used to indicate graph axis settings have been changed and need to
    /// be updated or resized. This class is used to determine whether a graph needs to be
    /// updated when the graph scale changes.
    /// </summary>
    internal class BorderSettingsEventArgs : ObjectSettingsEventArgs
    {
        /// <summary>
        /// Kept non-public so every instance is built through the public constructor and always
        /// carries a property type.
        /// </summary>
        protected BorderSettingsEventArgs()
        {
            //Protected
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderSettingsEventArgs" /> class.
        /// </summary>
        /// <param name="needsResizing">Flag that indicates whether the object will resize.</param>
        /// <param name="visibilityChanged">Flag that indicates whether the visibility of the object
        /// has changed. </param>
        /// <param name="command">The command that issued this event.</param>
        /// <param name="propertyType">The border property that was changed.</param>
        public BorderSettingsEventArgs(ObjectNeedsResizing needsResizing,
             ObjectVisibilityChanged visibilityChanged,
             GraphCommand command, BorderPropertyType propertyType)
            : base(needsResizing, visibilityChanged, command)
        {
            // The private setter fixes the changed property for the life of the event, so every
            // handler sees the same value.
            PropertyChanged = propertyType;
        }

        /// <summary>
        /// Flag indicating the property that was changed.
        /// </summary>
        public BorderPropertyType PropertyChanged { get; private set; }

        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            // Built for diagnostics only, which is why the method is marked as not localizable.
            return "BorderSettingsEventArgs property=" + PropertyChanged + ",NeedsResizing=" +
                    NeedsResizing + ",VisibilityChanged=" + VisibilityChanged;
        }
    }
}
