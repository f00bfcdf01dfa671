namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    /// <summary>
    /// An accessory to a Discovery or HR (Arg) instrument
    /// </summary>
    public enum ArAccessoryType
    {
        /// <summary>
        /// End must stay last, because it marks the end of the range of types.
        /// </summary>
        None,
        Dielectric,
        ElectroRheology,
        MagnetoRheology,
        Microscope,
        Humidity,
        InterfacialPump,
        Raman,
        AutoTrim,
        End,
        ZeroGapOnSite,
        LCRMeter = Dielectric,
        Magneto = MagnetoRheology,
        GapControl = 11,
    }
}
