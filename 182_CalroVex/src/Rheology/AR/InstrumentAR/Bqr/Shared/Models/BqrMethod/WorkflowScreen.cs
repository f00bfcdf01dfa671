using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod
{
    /// <summary>
    /// The EnumMember values are the serialized names. Changing one changes the JSON exchanged with
    /// the touchscreen.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WorkflowScreen
    {
        /// <summary>
        /// The value of load sample workflow
        /// </summary>
        [EnumMember(Value = "LoadSample")]
        LoadSample = 0,

        /// <summary>
        /// The value of trim sample workflow
        /// </summary>
        [EnumMember(Value = "TrimSample")]
        TrimSample = 1,

        /// <summary>
        /// The value of verify load sample workflow
        /// </summary>
        [EnumMember(Value = "VerifyLoad")]
        VerifyLoad = 2,

        /// <summary>
        /// The value of clean 1 workflow
        /// </summary>
        [EnumMember(Value = "Clean1")]
        Clean1 = 3,

        /// <summary>
        /// The value of clean 2 workflow
        /// </summary>
        [EnumMember(Value = "Clean2")]
        Clean2 = 4,

        /// <summary>
        /// The value of clean 3 workflow
        /// </summary>
        [EnumMember(Value = "Clean3")]
        Clean3 = 5,

        /// <summary>
        /// The value of clean 4 workflow
        /// </summary>
        [EnumMember(Value = "Clean4")]
        Clean4 = 6,

        /// <summary>
        /// The value of reinstall geometry workflow
        /// </summary>
        [EnumMember(Value = "Reinstall")]
        Reinstall = 7,

        [EnumMember(Value = "BeforeZero")]
        BeforeZero = 8,

        [EnumMember(Value = "AtZeroPrepare")]
        AtZeroPrepare = 9,

        [EnumMember(Value = "SampleMethodGap")]
        SampleMethodGap = 10,

        [EnumMember(Value = "UnlockSample")]
        UnlockSample = 11,

        [EnumMember(Value = "AtHome")]
        AtHome = 12,

        [EnumMember(Value = "CleanAfterSampleRun")]
        CleanAfterSampleRun = 13,

        [EnumMember(Value = "CleanAfterSampleFailure")]
        CleanAfterSampleFailure = 14,

        [EnumMember(Value = "Finish")]
        Finish = 15
    }
}
