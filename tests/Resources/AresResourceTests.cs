using System.Reflection;
using AresG2G3ProcedureDiff.ScalarWhiteListSystem;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// The data files of the ARES parts: 063's geometry coding table and 044's scalar whitelist.
    /// </summary>
    public class AresResourceTests
    {
        [Fact]
        public void GeometrySerialNumberDecodesThroughTheCodingTable()
        {
            // Root code 101 (a cone in the table), then the cone field 50033: no angle offset and
            // a 173 micron truncation.
            var entry = new GeometryCodingTable().GetEntry(101500330000);
            Assert.Equal(CTGeometryTypeEnum.gtCONE, entry.GeomType);
            Assert.Equal(0.04, entry.DimensionA, 6);
            Assert.Equal(173e-6, entry.DimensionC, 9);
        }

        [Fact]
        public void ScalarWhiteListLoads()
        {
            var checker = new ScalarWhiteListChecker();
            Assert.NotNull(typeof(ScalarWhiteListChecker).GetField("_scalarWhiteList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(checker));
            Assert.False(checker.IsWhiteListed("Temperature"));
        }
    }
}
