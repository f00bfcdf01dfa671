using System.IO;
using System.Reflection;
using CalroVex.CommonComponents.Analysis;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// The data files of the main program (066) and of its REST API (150), read by their own code.
    /// </summary>
    public class MainProgramResourceTests
    {
        static readonly Assembly Assembly = typeof(AnalysisModelDefinition).Assembly;

        static object CallStatic(string type, string method, params object[] args) =>
            Assembly.GetType(type).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Fact]
        public void CurveAdjustDefinitionLoadsWithItsStep()
        {
            var definition = new AnalysisModelDefinition();
            definition.LoadFromResources(Assembly.GetManifestResourceStream("Trios.Analysis.Adjust.xml"), "Trios.Analysis.Adjust.xml", Assembly, false);
            Assert.NotNull(definition.GetDefinition(0));
            Assert.False(definition.Visible);
        }

        [Fact]
        public void CommonTriosOpenApiDocumentHoldsEveryCommonOperationServed()
        {
            var spec = (string)CallStatic("CalroVex.Common.TriosRestApi.OpenApiSpecProvider", "GetCommonTriosOpenApiSpec");
            Assert.Null(CallStatic("CalroVex.Common.TriosRestApi.Helpers.RestApiCommonRouteContract", "ValidateMergedOperationsAgainstCommonOpenApiJson", spec));
        }

        [Fact]
        public void ThermalCommonComponentsMergeIntoAnInstrumentDocument()
        {
            string components = new StreamReader(Assembly.GetManifestResourceStream("TriosRestApi.thermal-common-components.json")).ReadToEnd();
            var merged = (string)CallStatic("CalroVex.Common.TriosRestApi.Helpers.ThermalOpenApiSpecMerge", "MergeSlimWithCommon",
                "{\"openapi\":\"3.0.3\",\"info\":{\"title\":\"DSC\",\"version\":\"1\"},\"paths\":{}}", components);
            Assert.Contains("ThermalErrorResponse", merged);
        }
    }
}
