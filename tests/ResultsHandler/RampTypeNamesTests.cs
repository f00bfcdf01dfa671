using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Xunit;

namespace CalroVex.Tests.ResultsHandler
{
    /// <summary>
    /// A procedure names its ramp by indexing the ramp enum's names with the ramp value (the name a
    /// .tri file is identified by and a form file is named after); a second name of any lower value
    /// would shift it.
    /// </summary>
    public class RampTypeNamesTests
    {
        [Fact]
        public void FlowProcedureNamesItsRampByTheRampEnumsName()
        {
            var procedure = new Procedure { ProcedureType = ProcedureType.Flow, RampType = (int)FlowRampType.Sweep };

            Assert.Equal(nameof(FlowRampType.Sweep), procedure.RampTypeName);
        }
    }
}
