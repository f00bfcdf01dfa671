using CalroVex.CommonComponents.PyThunk.Data;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Tests.MainProgram;
using Trios;
using Xunit;

namespace CalroVex.Tests.ResultsHandler
{
    /// <summary>
    /// A script reads a zone's procedure type by the enum's own name of it (DataMatrix.ProcedureName);
    /// a second name of the same value would be read instead.
    /// </summary>
    [Collection("MainApp")]
    public class ProcedureTypeNamesTests
    {
        [Fact]
        public void ScriptReadsAnOscillationZonesProcedureByItsOwnName()
        {
            using var host = new JobsHost();
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.AddZone(ProcedureType.Oscillation);

            Assert.Equal("Oscillation", new DataSet(new ResultsDoc(file, null)).GetMatrix(0).ProcedureName);
        }
    }
}
