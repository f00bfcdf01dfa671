namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// One instance per objective on the microscope
    /// </summary>
    public class MicroscopeObjective
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public MicroscopeObjective()
        {
            // A new objective starts with a calibration value of 10 until a real value is given;
            // Name stays null.
            CalibrationValue = 10;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">The source of the information</param>
        public MicroscopeObjective(MicroscopeObjective source)
        {
            // Only Name and CalibrationValue are copied, so the new instance can be changed
            // without touching the source.
            Name = source.Name;
            CalibrationValue = source.CalibrationValue;
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// The name of the objective
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The calibration value for this objective
        /// </summary>
        public double CalibrationValue { get; set; }
        #endregion


        #region Public API
        /// <summary>
        /// To help with WPF string converter
        /// </summary>
        /// <returns>The name of the objective</returns>
        public override string ToString()
        {
            // Returns null when no name has been set, so anything displaying the objective shows
            // nothing for it.
            return Name;
        }
        #endregion
    }
}
