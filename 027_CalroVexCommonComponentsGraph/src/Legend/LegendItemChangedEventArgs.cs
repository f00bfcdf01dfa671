using System;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Information about a legend item value that has been modified
    /// </summary>
    public class LegendItemChangedEventArgs : EventArgs
    {
        /// <summary>
        /// true if the color of the legend item has been changed
        /// </summary>
        public bool ColorChanged { get; set; }

        /// <summary>
        /// The old text
        /// </summary>
        public string OldText { get; set; }

        /// <summary>
        /// The new text
        /// </summary>
        public string NewText { get; set; }

        /// <summary>
        /// The index for the modified legend item
        /// </summary>
        public int ItemIndex { get; set; }
    }
}
