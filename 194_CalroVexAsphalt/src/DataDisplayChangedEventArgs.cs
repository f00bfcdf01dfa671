using System;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// The event args for the AsphaltRun.DataDisplayChanged event: what of the run's data display
    /// changed.
    /// </summary>
    public class DataDisplayChangedEventArgs : EventArgs
    {
        /// <summary>
        /// A zone was added to the results.
        /// </summary>
        public bool ZoneAdded { get; set; }

        /// <summary>
        /// The graph definition changed.
        /// </summary>
        public bool GraphDefinitionChanged { get; set; }

        /// <summary>
        /// The table definition changed.
        /// </summary>
        public bool TableDefinitionChanged { get; set; }
    }
}
