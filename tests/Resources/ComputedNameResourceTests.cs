using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentARSettings;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// Data files read under a computed name: the AR rheometer's general limits, loaded the way
    /// ArLimits loads them, hold the gap speed limit that building a powder step's limits reads.
    /// </summary>
    public class ComputedNameResourceTests
    {
        [Fact]
        public void ArGeneralLimitsHoldTheGapSpeed()
        {
            var limits = new LimitsPool();
            limits.LoadLimitsDefinitions(InstrumentArData.Instance.GetResourceStream("ArGeneralLimits.xml"));
            limits.GetLimit(ArLimitId.GapSpeed, LimitCheck.HiError, out double high);
            limits.GetLimit(ArLimitId.GapSpeed, LimitCheck.LoError, out double low);
            Assert.True(high > low && low > 0);
        }
    }
}
