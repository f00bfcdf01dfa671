using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    /// <summary>
    /// This class provides python scripting to access the limit pool for
    /// an instrument.
    /// </summary>
    internal class InstrumentLimitsProxy
    {
        /// <summary>
        ///  Gets the limit pool for this instrument interface.
        /// </summary>
        public ILimitsPool Limits { get; protected set; }
        /// <summary>
        /// Creates a new instance of the <see cref="InstrumentLimitsProxy"/> class. This
        /// provides a specific limit pool for each instrument.
        /// </summary>
        /// <param name="instr">The instrument on which to apply limit checks</param>
        public InstrumentLimitsProxy(IInstrument instr)
        {
            // Instruments without data support get an empty, private pool, so every limit query on
            // them reports no limit rather than failing.
            if (instr is IInstrumentDataSupport)
                Limits = (instr as IInstrumentDataSupport).Limits;
            else
                Limits = new LimitsPool();
        }

        /// <summary>
        ///  Determines if a limit value is defined.
        /// </summary>
        /// <param name="id">Unique identifier of the limit</param>
        /// <returns></returns>
        /// while limit pool is unrelated to calibration, it is handy to have this interface
        /// here to get limit values for calibration.
        public bool HasLimit( Guid id)
        {
            // Guards the other queries: when this is false the getters below return NaN unless the
            // pool writes a value.
            return Limits.HasLimit(id);
        }
        /// <summary>
        /// Get the maximum value of a limit
        /// </summary>
        /// <param name="id">unique id of the limit</param>
        /// <returns>maximum value</returns>
        /// while limit pool is unrelated to calibration, it is handy to have this interface
        /// here to get limit values for calibration.
        public double GetMaxValue( Guid id)
        {
            // The maximum is the high error limit; the pool throws for an id it does not hold.
            double value = Double.NaN;
            Limits.GetLimit(id, LimitCheck.HiError, out value);
            return value;
        }

        /// <summary>
        /// Get the minimum value of a limit
        /// </summary>
        /// <param name="id">unique id of the limit</param>
        /// <returns>minmum value</returns>
        /// while limit pool is unrelated to calibration, it is handy to have this interface
        /// here to get limit values for calibration.
        public double GetMinValue( Guid id)
        {
            // The minimum is the low error limit; the pool throws for an id it does not hold.
            double value = Double.NaN;
            Limits.GetLimit(id, LimitCheck.LoError, out value);
            return value;
        }

        /// <summary>
        /// check if the value is within certain range defined by a limit
        /// </summary>
        /// <param name="x">any value</param>
        /// <param name="id">value of the limit</param>
        /// <returns>True if x is within limit</returns>
        /// while limit pool is unrelated to calibration, it is handy to have this interface
        /// here to get limit values for calibration.
        public bool InRange(double x, Guid id)
        {
            // An undefined limit accepts every value. Bounds are exclusive: with min 0 and max
            // 100, x = 0 and x = 100 both fail and x = 50 passes; a NaN bound fails every x.
            return (!HasLimit(id) || ((GetMaxValue(id) > x) && (GetMinValue(id) < x)));
        }
    }
}
