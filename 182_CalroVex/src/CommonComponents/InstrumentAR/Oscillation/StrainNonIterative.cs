using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Class used when the controlled variable is Strain, Strain% or Displacement  and the controlling variable is Time or Angle.
    /// </summary>
    internal class StrainNonIterative : StrainPrecision
    {

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="step">Oscillation step object used to retrieve parameter information and send information back to the step.</param>
        public StrainNonIterative(OscillationStep step)
            : base(step)
        {
        }

        /// <summary>
        /// Class constructor to eliminate warnings in mock class.
        /// </summary>
        protected StrainNonIterative()
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Get the actual number of tries to try.
        /// </summary>
        /// <param name="actualPointNumber">Actual point number for which to get the number of tries.</param>
        /// <returns>The number of tries to use after evaluating options and point number.</returns>
        protected override int GetNumberOfTries(int actualPointNumber)
        {
            // Only the first amplitude uses the configured number of tries; every later point gets
            // exactly one try and relies on the torque carried over.
            if (actualPointNumber == 0)
            {
                return Step.GetIntParameter(ARScalarIds.ARProcedureControlledStrainNumberOfTries);
            }
            // else
            return 1;
        }
        #endregion
    }
}
