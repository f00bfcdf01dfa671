namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum GDMSensor
    {
        /// <summary>
        /// 'S' in the FW source code -just means Sample
        /// </summary>
        Sample = 0,
        /// <summary>
        /// 'B' in fw source code and means Balance
        /// </summary>
        Balance
    }
}
