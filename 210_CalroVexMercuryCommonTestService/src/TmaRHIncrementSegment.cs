/*
 * Increment segment whose only addition is a default value of 5 within 0–100, passed to
 * IncrementSegment together with the caller's services.
 */
namespace CalroVex.MercuryCommonTestService.Model
{       
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonApplicationService;
    using MercuryCommonUnitsService;
    using System.ComponentModel.DataAnnotations;
    using Thermal.Mercury.InstrumentSupport;

    public class TmaRHIncrementSegment : IncrementSegment
    {
        #region constant data
        /// <summary>
        /// Static and not readonly, so changing one of these alters the default for every instance
        /// built afterward.
        /// </summary>
        private static double Default_Value1 = 5.0;

        private static double Lower_Limit1 = 0;

        private static double Upper_Limit1 = 100;

       
        #endregion

        #region construction and initialization

        /// <summary>
        /// Fixes adjustableLimits to false for the default-built segment; the other constructor
        /// lets the caller choose.
        /// </summary>
        public TmaRHIncrementSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1, false)
        {
        }

        public TmaRHIncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, bool adjustableLimits)
        : base(unitsService, instrumentService, value, minValue, maxValue, adjustableLimits)
        {  
        }
        #endregion
    }
}
