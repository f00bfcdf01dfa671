/*
 * Sets up an IncrementSegment with a default of 5.0 limited to 0 to 80 and adjustable limits
 * turned off, leaving all behaviour to the base class.
 */
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class SAIncrementSegment : IncrementSegment
    {
        #region Constructors
        /// <summary>
        /// Static and shared by all instances; read whenever the two-argument constructor runs.
        /// </summary>
        private static double Default_Value1 = 5.0;
        private static double Lower_Limit1 = 0.0;
        private static double Upper_Limit1 = 80.0;

        #endregion

        public SAIncrementSegment(IUnitsService unitService, IMercuryInstrument instrumentService ) :
            this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1, false)
        {
        }

        /// <summary>
        /// Lets callers choose the value, the limits and whether limits are adjustable; everything
        /// goes to IncrementSegment unchanged.
        /// </summary>
        public SAIncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, bool adjustableLimits) :
            base(unitsService, instrumentService, value, minValue, maxValue, adjustableLimits)
        {
        }
    }
}
