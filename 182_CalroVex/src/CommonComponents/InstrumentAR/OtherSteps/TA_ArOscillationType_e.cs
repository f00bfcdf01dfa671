namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// ARBSIG command codes of the arbitrary wave oscillation (values of our own choosing). The
    /// first four follow ArbitraryWaveMotorVariable, whose values are cast to these codes.
    /// </summary>
    public enum TA_ArOscillationType_e
    {
        ArOscillationTorque = (int)ArbitraryWaveMotorVariable.Torque,
        ArOscillationPosition = (int)ArbitraryWaveMotorVariable.Position,
        ArOscillationBearingForce = (int)ArbitraryWaveMotorVariable.BearingForce,
        ArOscillationBearingPosition = (int)ArbitraryWaveMotorVariable.BearingPosition,
        ArOscillationFrequency = 4,
        ArOscillationStop = 5,
        ArOscillationStartImmediately = 6,
    }
}
