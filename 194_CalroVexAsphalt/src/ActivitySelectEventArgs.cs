using System;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// ActivitySelectEventArgs contains the information needed to correctly route 
    /// select messages in the asphalt application.
    /// </summary>
    public class ActivitySelectEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the activity.
        /// </summary>
        /// <value>
        /// The activity.
        /// </value>
        public string Activity { get; set; }
        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public string Tag { get; set; } //N8-335 add tag information
    }
}
