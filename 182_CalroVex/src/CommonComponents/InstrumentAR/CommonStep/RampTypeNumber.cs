namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Ramp type numbers of AR ramp steps (ProcedureType.Ramp) used by the AR instrument code (values of our own choosing;
    /// 5 is the event step).
    /// </summary>
    public enum RampTypeNumber
    {
        HumiditySweep = 6,
    }
}
