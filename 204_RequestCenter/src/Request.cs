/*
 * Holds a request's facility, command and two info dictionaries as plain settable properties, and
 * defines string constants whose values equal their own names.
 */
namespace RequestCenter {
    using System.Collections.Generic;

    public class Request : IRequest {
        public const string ExternalDisplay = "ExternalDisplay";
        public const string DisplayMessageBox = "DisplayMessageBox";
        public const string DisplayBlockyInputFormSingle = "DisplayBlockyInputFormSingle";
        public const string BlockyInputFormSingleResult = "BlockyInputFormSingleResult";
        public const string DisplayBlockyInputButtonPair = "DisplayBlockyInputButtonPair";
        public const string BlockyInputButtonPairResult = "BlockyInputButtonPairResult";
        public const string DisplayBlockyInputSampleInfo = "DisplayBlockyInputSampleInfo";
        public const string DisplayBlockyActionRequired = "DisplayBlockyActionRequired";

        public string Facility { get; set; }
        public string Command { get; set; }
        /// <summary>
        /// Neither dictionary is created here, so both stay null unless a caller assigns them, and
        /// handlers must check before reading.
        /// </summary>
        public Dictionary<string, string> Info { get; set; }
        public Dictionary<string, object> InfoEx { get; set; }
    }
}
