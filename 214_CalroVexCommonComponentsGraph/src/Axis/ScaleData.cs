using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Container structure for preset auto ranging setting
    /// <remarks>
    /// MinRange.MaxRange are the "zones" for the raw min/max values
    /// NumberOfTickIntervals is the number of tick intervals within the zone
    /// </remarks>
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    internal struct ScaleData
    {
        private readonly double _minimumRange;
        private readonly double _maximumRange;
        private readonly int _numberOfTickIntervals;

        /// <summary>
        /// The zone bounds are not checked against each other; a minimum above the maximum is
        /// stored unchanged.
        /// </summary>
        public ScaleData(double minimumRange, double maximumRange, int numberOfTickIntervals)
        {
            _minimumRange = minimumRange;
            _maximumRange = maximumRange;
            _numberOfTickIntervals = numberOfTickIntervals;
        }

        public double MinRange => _minimumRange;
        public double MaxRange => _maximumRange;
        public int NumberOfTickIntervals => _numberOfTickIntervals;

        /// <summary>
        /// Marked non-localizable so the fixed type name is never offered for translation.
        /// </summary>
        [Localizable(false)]
        public override string ToString()
        {
            // Returns a constant label, not the zone values, so two different zones print
            // identically.
            return "ScaleData";
        }
    }
}
