/*
 * Holds the outcome of parsing a request body for new experiments (a list of row dictionaries) or
 * for a modified experiment (one dictionary). The constructors are private, so instances come only
 * from Ok or Fail. Ok leaves FailureMessage null and Fail leaves the data null, so callers can
 * test FailureMessage to tell which one they got.
 */
using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    internal sealed class SdtNewExperimentsParseResult
    {
        public List<Dictionary<string, object>> Items { get; }

        public string FailureMessage { get; }

        /// <summary>
        /// Private, so a result with both the items and a message set cannot be built from outside
        /// this class.
        /// </summary>
        private SdtNewExperimentsParseResult(List<Dictionary<string, object>> items, string failureMessage)
        {
            Items = items;
            FailureMessage = failureMessage;
        }

        public static SdtNewExperimentsParseResult Ok(List<Dictionary<string, object>> items)
        {
            return new SdtNewExperimentsParseResult(items, null);
        }

        public static SdtNewExperimentsParseResult Fail(string message)
        {
            return new SdtNewExperimentsParseResult(null, message);
        }
    }

    internal sealed class SdtModifyExperimentParseResult
    {
        public Dictionary<string, object> Payload { get; }

        public string FailureMessage { get; }

        private SdtModifyExperimentParseResult(Dictionary<string, object> payload, string failureMessage)
        {
            Payload = payload;
            FailureMessage = failureMessage;
        }

        public static SdtModifyExperimentParseResult Ok(Dictionary<string, object> payload)
        {
            return new SdtModifyExperimentParseResult(payload, null);
        }

        public static SdtModifyExperimentParseResult Fail(string message)
        {
            return new SdtModifyExperimentParseResult(null, message);
        }
    }
}
