namespace CalroVex.Common.RenmeDor.PyThunk
{
    /// <summary>
    /// Invalid is -1, so the default value 0 means Zero, not Invalid.
    /// </summary>
    public enum GapCmdType
    {
        Invalid = -1,
        Zero = 0,
        Loading = 1,
        Sample = 2,
        Trim = 3,
        Tare = 4,
        Stop = 5,
    }
}
