/*
 * Declares an SA test contract that extends ITest with a single read/write humidity verification
 * criterion.
 */
using System.Windows.Threading;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.Common.VelroLio;

namespace CalroVex.MercurySATestService
{
    public interface ISaTest : ITest
    {
        /// <summary>
        /// Get and set are both exposed, and no unit or range is enforced at this level.
        /// </summary>
        float VerificationCriteriaHumidity { get; set; }
    }

}
