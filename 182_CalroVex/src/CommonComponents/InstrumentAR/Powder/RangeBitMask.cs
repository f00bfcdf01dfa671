using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    /// <summary>
    /// Limits flags the powder steps pass to AddLimits. The bounds are the LimitsRecord high and
    /// low error limits; the clip bit is a value of our own choosing above the LimitsRecord bits.
    /// </summary>
    internal static class RangeBitMask
    {
        public const uint MEM_LIMITS_UPPERBOUND_MAX = (uint)LimitsRecord.LimitsFlags.HiErr;
        public const uint MEM_LIMITS_LOWERBOUND_MIN = (uint)LimitsRecord.LimitsFlags.LoErr;
        public const uint MEM_LIMITS_CLIP_VALUE = 1u << 21;
    }
}
