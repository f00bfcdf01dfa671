using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.RequestCenter;
using CalroVex.CommonComponents.TestService;
using CalroVex.CommonComponents.TestService.Model;
using CalroVex.CommonComponents.TestService.Supports;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.DataAccessServicesInterfaces.BinaryDataEntity;
using CalroVex.DataAccessServicesInterfaces.UserAndGroupEntity;
using CalroVex.InstrumentClient.Client.DataBinaryServiceSupports;
using CalroVex.InstrumentClient.Client.TestCacheService;
using CalroVex.InstrumentClient.Client.TestTemplateService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonTestService.Supports;
using CalroVex.MercuryCommonTestService.Supports.QueryResultVisitors;
using CalroVex.MercuryCommonTestService.Supports.SpecSegmentBuilder;
using CalroVex.MercuryCommonTestService.TestDefinition;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Enums;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// An increment segment with a default of 5 and limits of 0 to 80. The default constructor
    /// turns off adjustable limits.
    /// </summary>
    public class SAIncrementSegment : IncrementSegment
    {
        #region Constructors
        private static double Default_Value1 = 5.0;
        private static double Lower_Limit1 = 0.0;
        private static double Upper_Limit1 = 80.0;

        #endregion

        public SAIncrementSegment(IUnitsService unitService, IMercuryInstrument instrumentService ) :
            this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1, false)
        {
        }

        /// <summary>
        /// Passes adjustableLimits through, so the caller chooses whether the limits can change.
        /// </summary>
        public SAIncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, bool adjustableLimits) :
            base(unitsService, instrumentService, value, minValue, maxValue, adjustableLimits)
        {
        }
    }
}
