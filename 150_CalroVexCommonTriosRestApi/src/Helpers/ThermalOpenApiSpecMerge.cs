/*
 * Builds one Thermal Engine instrument document by folding the components of a common document
 * into the slim one, leaving its paths, tags and servers as they were. Schemas and parameters are
 * unioned with instrument entries winning by name, while responses and security schemes are taken
 * wholesale from the common document when it has them. The result is returned as compact JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>
    /// Token-level merge of a Thermal Engine slim instrument document with a common components document.
    /// Paths, tags and servers come from the slim document.
    /// </summary>
    internal static class ThermalOpenApiSpecMerge
    {
        /// <summary>
        /// Copies <c>common</c> <c>components.schemas</c>, <c>responses</c>, <c>securitySchemes</c>, and <c>parameters</c> into the slim instrument document; instrument schemas and parameters override same names.
        /// </summary>
        public static string MergeSlimWithCommon(string slimInstrumentJson, string thermalCommonComponentsJson)
        {
            // Invalid JSON in either input makes JObject.Parse throw; nothing here catches it.
            var inst = JObject.Parse(slimInstrumentJson);
            var common = JObject.Parse(thermalCommonComponentsJson);
            // A common document without a components object is treated as empty, so only the empty
            // defaults below can be added.
            var uireq = common["components"] as JObject ?? new JObject();

            if (inst["components"] == null)
            {
                inst["components"] = new JObject();
            }

            var instC = (JObject)inst["components"];

            var mergedSchemas = new JObject();
            if (uireq["schemas"] is JObject commonSchemas)
            {
                foreach (var prop in commonSchemas.Properties())
                {
                    mergedSchemas[prop.Name] = prop.Value.DeepClone();
                }
            }

            if (instC["schemas"] is JObject instSchemas)
            {
                foreach (var prop in instSchemas.Properties())
                {
                    mergedSchemas[prop.Name] = prop.Value.DeepClone();
                }
            }

            instC["schemas"] = mergedSchemas;

            // Common responses replace the instrument's entirely rather than being merged by name;
            // with no common responses, an existing instrument object is kept or an empty one is
            // created.
            if (uireq["responses"] != null)
            {
                instC["responses"] = uireq["responses"].DeepClone();
            }
            else if (instC["responses"] == null)
            {
                instC["responses"] = new JObject();
            }

            // Same replace-or-default rule as responses, applied to security schemes.
            if (uireq["securitySchemes"] != null)
            {
                instC["securitySchemes"] = uireq["securitySchemes"].DeepClone();
            }
            else if (instC["securitySchemes"] == null)
            {
                instC["securitySchemes"] = new JObject();
            }

            // Built the same way as schemas: common entries first, instrument entries overriding
            // the same names.
            var mergedParams = new JObject();
            if (uireq["parameters"] is JObject commonParams)
            {
                foreach (var prop in commonParams.Properties())
                {
                    mergedParams[prop.Name] = prop.Value.DeepClone();
                }
            }

            if (instC["parameters"] is JObject instParams)
            {
                foreach (var prop in instParams.Properties())
                {
                    mergedParams[prop.Name] = prop.Value.DeepClone();
                }
            }

            // Only write `components.parameters` when there is at least one parameter.
            if (mergedParams.HasValues)
            {
                instC["parameters"] = mergedParams;
            }

            return inst.ToString(Formatting.None);
        }
    }
}
