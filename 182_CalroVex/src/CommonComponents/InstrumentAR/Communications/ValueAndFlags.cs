/*
 * Immutable pair of a double value and the ResultsValueStoredFlags stored with it; both are set
 * only by the constructor and are read-only afterwards.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Communications
{
    public struct ValueAndFlags
    {
        private readonly double _value;
        private readonly ResultsValueStoredFlags _flags;

        public ValueAndFlags(double value, ResultsValueStoredFlags flags)
        {
            _value = value;
            _flags = flags;
        }

        public double Value
        {
            get { return _value; }
        }

        public ResultsValueStoredFlags Flags
        {
            get { return _flags; }
        }
    }
}
