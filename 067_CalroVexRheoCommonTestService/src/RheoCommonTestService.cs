/*
 * Declares an abstract test-service base that adds no behavior of its own; its constructor hands
 * the five injected services straight to TestService.
 */
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;

namespace CalroVex.RheoCommonTestService
{
    public abstract class RheoCommonTestService : TestService
    {
        /// <summary>
        /// Arguments go to the base constructor in the order received, and the body does no further
        /// setup.
        /// </summary>
        public RheoCommonTestService(IUnitsService unitsService, IMercuryInstrument instrumentService,
                IApplicationService appService, INotificationService notificationService,
                ISignalsService signalService)
                :
            base(unitsService, instrumentService, appService, notificationService, signalService)
        {
        }
    }
}
