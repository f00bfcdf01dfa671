namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// A temperature-equilibration setting of a segment (bandwidth or timeout), held as a double in
    /// internal units.
    /// </summary>
    public class EquilibrationParameter
    {
        public double Value { get; private set; }

        /// <summary>
        /// Sets the stored double without parsing or checking limits.
        /// </summary>
        public void SetBackingDouble(double value)
        {
            Value = value;
        }
    }
}
