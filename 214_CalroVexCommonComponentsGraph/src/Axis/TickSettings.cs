/*
 * Holds one immutable set of axis tick settings behind ITickSettings: whether a tick interval
 * count was given, that count, the interval size and a label offset.
 */
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.Graph.Axis
{
    #region Struct TickSettings

    /// <summary>
    /// Every field is readonly, so a copy never changes after construction; a default instance has
    /// false and zeros throughout.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    internal struct TickSettings : ITickSettings
    {
        private readonly bool _tickIntervalCountSpecified;
        private readonly int _tickIntervalCount;
        private readonly double _tickInterval;
        private readonly double _labelOffset;

        /// <summary>
        /// Stores each argument as given, with no range checks, so zero or negative values pass
        /// straight through.
        /// </summary>
        public TickSettings(bool tickIntervalCountSpecified,
                            int tickIntervalCount,
                            double tickInterval,
                            double labelOffset)
        {
            _tickIntervalCountSpecified = tickIntervalCountSpecified;
            _tickIntervalCount = tickIntervalCount;
            _tickInterval = tickInterval;
            _labelOffset = labelOffset;
        }

        public bool TickIntervalCountSpecified => _tickIntervalCountSpecified;
        public int TickIntervalCount => _tickIntervalCount;
        public double TickInterval => _tickInterval;
        public double LabelOffset => _labelOffset;
    }

    #endregion
}
