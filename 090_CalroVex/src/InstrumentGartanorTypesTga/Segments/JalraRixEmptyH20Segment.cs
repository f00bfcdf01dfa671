using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
    /// <summary>
    /// This is a special JalraRix Segment that empties the H20 condenser.
    /// It has no parameters of its own.
    /// </summary>
    public class JalraRixEmptyH20Segment : InstrumentItemSegment
    {
        /// <summary>
        /// Adds no bytes beyond the base segment, so Length equals base.Length.
        /// </summary>
        private const int _length = 0;
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public JalraRixEmptyH20Segment()
            : base(196720u)
        {
            Name = "JalraRixEmptyH20Segment";
            UserName = Resources.EmptyCondenser;
        }

        public override object Clone()
        {
            JalraRixEmptyH20Segment newObject = new JalraRixEmptyH20Segment();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
