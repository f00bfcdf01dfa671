namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Ramp types of the transient zones an oscillation step adds (values of our own choosing; they
    /// follow TransientRampType so the transient ramp types stay distinct).
    /// </summary>
    public enum SettingsListIds
    {
        ArOscillationTransientV1 = 7,
        ArOscillationLinearTransientV1 = 8,
    }

    /// <summary>
    /// Ramp types of the transient zones an OSP oscillation step adds (values of our own choosing).
    /// </summary>
    public enum SettingsListIdsOsp
    {
        OscillationSetting2dV1 = 9,
        OscillationSetting3dV1 = 10,
    }
}
