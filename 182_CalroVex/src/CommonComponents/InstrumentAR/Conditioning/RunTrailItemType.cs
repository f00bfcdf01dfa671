namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Accessory types of run trail items that go after every accessory (values of our own choosing, above the ArAccessoryType values).
    /// </summary>
    public enum RunTrailItemType
    {
        Last = 1000,
        SlowLast = 1001,
    }
}
