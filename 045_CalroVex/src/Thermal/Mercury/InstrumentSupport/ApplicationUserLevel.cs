namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Members are listed from most to least privileged.
    /// </summary>
    public enum ApplicationUserLevel
    {
        SuperUser,
        Engineering,
        Service,
        Administrator,
        Normal,
        Limited,
        CrankCore
    };
}
