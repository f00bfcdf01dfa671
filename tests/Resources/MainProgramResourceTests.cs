/*
 * Reads data files embedded in the main program's assembly and calls REST API helpers that are not
 * public, reaching them by type and method name through CallStatic. Each OpenAPI test builds a
 * served document from its provider getter. It checks that every $ref inside the document points
 * at an existing node. It then looks for the paths and components that instrument's document must
 * contain.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using CalroVex.CommonComponents.Analysis;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// The data files of the main program (066) and of its REST API (150), read by their own code.
    /// </summary>
    public class MainProgramResourceTests
    {
        /// <summary>
        /// Every resource and reflected type below is looked up in the assembly that holds
        /// AnalysisModelDefinition.
        /// </summary>
        static readonly Assembly Assembly = typeof(AnalysisModelDefinition).Assembly;

        /// <summary>
        /// Finds a static method of either visibility. An unknown type name makes Assembly.GetType
        /// return null, so the chained GetMethod throws NullReferenceException.
        /// </summary>
        static object CallStatic(string type, string method, params object[] args) =>
            Assembly.GetType(type).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Fact]
        public void CurveAdjustDefinitionLoadsWithItsStep()
        {
            var definition = new AnalysisModelDefinition();
            // The stream is passed along with its resource name and assembly, and false as the
            // last argument. The Adjust definition must give a first step and be marked not
            // Visible.
            definition.LoadFromResources(Assembly.GetManifestResourceStream("Trios.Analysis.Adjust.xml"), "Trios.Analysis.Adjust.xml", Assembly, false);
            Assert.NotNull(definition.GetDefinition(0));
            Assert.False(definition.Visible);
        }

        [Fact]
        public void CommonTriosOpenApiDocumentHoldsEveryCommonOperationServed()
        {
            var spec = (string)CallStatic("CalroVex.Common.TriosRestApi.OpenApiSpecProvider", "GetCommonTriosOpenApiSpec");
            // The validator is handed the whole common document text. Any value other than null
            // fails the test.
            Assert.Null(CallStatic("CalroVex.Common.TriosRestApi.Helpers.RestApiCommonRouteContract", "ValidateMergedOperationsAgainstCommonOpenApiJson", spec));
        }

        [Fact]
        public void ThermalCommonComponentsMergeIntoAnInstrumentDocument()
        {
            // The components JSON is read whole and merged into a minimal slim document with empty
            // paths. The merged text must then contain ThermalErrorResponse, which the slim input
            // does not.
            string components = new StreamReader(Assembly.GetManifestResourceStream("TriosRestApi.thermal-common-components.json")).ReadToEnd();
            var merged = (string)CallStatic("CalroVex.Common.TriosRestApi.Helpers.ThermalOpenApiSpecMerge", "MergeSlimWithCommon",
                "{\"openapi\":\"3.0.3\",\"info\":{\"title\":\"DSC\",\"version\":\"1\"},\"paths\":{}}", components);
            Assert.Contains("ThermalErrorResponse", merged);
        }

        /// <summary>The document a per-instrument spec route serves, merged as the provider merges it; every $ref in it resolves.</summary>
        static JObject InstrumentSpec(string getter)
        {
            var doc = JObject.Parse((string)CallStatic("CalroVex.Common.TriosRestApi.OpenApiSpecProvider", getter));
            // Each $ref is turned into a SelectToken path by dropping its first two characters and
            // replacing slashes with dots. For example, #/components/schemas/X becomes
            // components.schemas.X.
            foreach (var r in doc.Descendants().OfType<JProperty>().Where(p => p.Name == "$ref"))
                Assert.True(doc.SelectToken(((string)r.Value).Substring(2).Replace('/', '.')) != null, getter + ": " + r.Value);
            // Every instrument document must also serve the health route.
            Assert.NotNull(doc["paths"]["/api/health"]);
            return doc;
        }

        [Fact]
        public void ThermalInstrumentSpecsMergeTheirSlimDocumentWithThermalAndCommonParts()
        {
            // Each pair names a provider getter and a route that is looked up under the
            // instrument-scoped prefix. For example, GetTgaOpenApiSpec must hold
            // /api/v1/instruments/{instrumentId}/tare.
            foreach (var (getter, ownPath) in new[] { ("GetTmaOpenApiSpec", "/probe/status"), ("GetDscOpenApiSpec", "/pca/status"),
                ("GetX3DscOpenApiSpec", "/autosampler/open-lid"), ("GetTgaOpenApiSpec", "/tare"), ("GetSdtOpenApiSpec", "/sample-mode") })
            {
                var doc = InstrumentSpec(getter);
                Assert.NotNull(doc["paths"]["/api/v1/instruments/{instrumentId}" + ownPath]);
                // The queue experiments GET must carry parameters. The thermal error schema and
                // the QueueType parameter must be present under components.
                Assert.NotNull(doc["paths"]["/api/v1/instruments/{instrumentId}/queue/experiments"]["get"]["parameters"]);
                Assert.NotNull(doc["components"]["schemas"]["ThermalErrorResponse"]);
                Assert.NotNull(doc["components"]["parameters"]["QueueType"]);
            }
        }

        [Fact]
        public void RheometerAndCombinedSpecsHoldTheirOwnRoutes()
        {
            // HR and ARES are both expected to hold the gap status route. The combined document
            // from GetOpenApiSpec is expected to hold queue status.
            foreach (var (getter, ownPath) in new[] { ("GetHrOpenApiSpec", "/gap/status"), ("GetAresOpenApiSpec", "/gap/status"),
                ("GetDmaOpenApiSpec", "/motor/status"), ("GetOpenApiSpec", "/queue/status") })
            {
                var doc = InstrumentSpec(getter);
                Assert.NotNull(doc["paths"]["/api/v1/instruments/{instrumentId}" + ownPath]);
                // The /api/info path must exist, because a missing path gives a null token and
                // indexing it throws. It must also have no parameters entry.
                Assert.Null(doc["paths"]["/api/info"]["parameters"]);
            }
        }
    }
}
