/*
 * Builds a JSON object string by hand from a test's three sample names and operator. The nominal
 * capacity field is added only when the test's flag is set.
 */
using System;
using CalroVex.MercuryDSCTestService;

namespace CalroVex.MercuryCommonExecutionService
{
  internal static class DscPreambleJsonBuilder
  {
    /// <summary>
    /// Serializes the test's sample and operator metadata to a JSON object string.
    /// </summary>
    public static string Build(DscTest test)
    {
      var b = new System.Text.StringBuilder();
      b.Append("{\"SampleAName\":\"" + Escape(test.SampleName) + "\",");
      b.Append("\"SampleBName\":\"" + Escape(test.SampleBName) + "\",");
      b.Append("\"SampleCName\":\"" + Escape(test.SampleCName) + "\",");
      b.Append("\"Operator\":\"" + Escape(test.Operator) + "\"");
      if (test.ShowNominalCapacityMah)
      {
        b.Append(",\"NominalCapacityMah\":");
        // Invariant culture keeps locale-specific separators, such as a decimal comma, out of the
        // JSON number.
        b.Append(test.NominalCapacityMah.ToString(System.Globalization.CultureInfo.InvariantCulture));
      }
      b.Append("}");
      return b.ToString();
    }

    private static string Escape(string value)
    {
      if (string.IsNullOrEmpty(value))
        return value;
      // Backslashes are doubled before quotes are escaped, so the added escape backslashes are not
      // doubled again.
      return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
  }
}
