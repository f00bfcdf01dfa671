namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Holds the settings that are required for generating sub ticks
    /// </summary>
    internal struct SubTickSettings : ISubTickSettings
    {
        /// <summary>
        /// Immutable value snapshot; the fields are set only in the constructor, so a copy handed
        /// out by GetSubTickSettings cannot change later.
        /// </summary>
        private readonly bool _displayed;
        private readonly int _subTickIntervalCount;
        private readonly double _subTickInterval;
        private readonly bool _tickIntervalCountSpecified;

        /// <summary>
        /// The constructor for SubTickSettings
        /// </summary>
        /// <param name="displayed">A flag for if the sub-ticks are displayed</param>
        /// <param name="subTickIntervalCount">How many sub-ticks between the main ticks</param>
        /// <param name="subTickInterval">The size of a sub-tick</param>
        /// <param name="tickIntervalCountSpecified">The tickIntervalCount specified flag</param>
        public SubTickSettings(
            bool displayed,
            int subTickIntervalCount,
            double subTickInterval = 0.0,
            bool tickIntervalCountSpecified = true)
        {
            // The constructor does not check its arguments. The count and interval are stored as
            // given.
            _displayed = displayed;
            _subTickIntervalCount = subTickIntervalCount;
            // Stays 0.0 when the caller passes only the display flag and count, as the log-scale
            // path does with a count of 9.
            _subTickInterval = subTickInterval;
            _tickIntervalCountSpecified = tickIntervalCountSpecified;
        }

        /// <summary>
        /// Whether the sub-ticks are displayed.
        /// </summary>
        public bool Displayed => _displayed;

        /// <summary>
        /// How many sub-intervals there are between the main ticks.
        /// </summary>
        public int SubTickIntervalCount => _subTickIntervalCount;

        /// <summary>
        /// The size of one sub-tick.
        /// </summary>
        public double SubTickInterval => _subTickInterval;

        /// <summary>
        /// The TickIntervalCount specified flag.
        /// </summary>
        public bool TickIntervalCountSpecified => _tickIntervalCountSpecified;

    }
}
