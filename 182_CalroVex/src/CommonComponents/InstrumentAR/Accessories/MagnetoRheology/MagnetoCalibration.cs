namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
    /// <summary>
    /// A saved magneto-rheology calibration, listed by name in the calibration panel.
    /// </summary>
    public class MagnetoCalibration
    {
        public MagnetoCalibration(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
