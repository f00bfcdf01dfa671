/*
 * Gives BalanceFlowSegment a default flow of 10.0 within 0 to 200. The static defaults are shared
 * by all instances and read each time the short constructor runs.
 */
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class SABalanceFlowSegment : BalanceFlowSegment
    {
        #region Constructors
        private static double _defaultValue = 10.0;
        private static double _minValue = 0.0;
        private static double _maxValue = 200.0;

        #endregion

        public SABalanceFlowSegment(IUnitsService unitService, IMercuryInstrument instrumentService ) :
            this(unitService, instrumentService, _defaultValue, _minValue, _maxValue)
        {
        }

        /// <summary>
        /// Passes the value and limits straight through to the base.
        /// </summary>
        public SABalanceFlowSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue) :
            base(unitsService, instrumentService, value, minValue, maxValue)
        {
        }
    }
}
