using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Class for calculating Non-Calculated Results
    /// </summary>
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral
    {
        #region Private Methods

        /// <summary>
        /// Calculate the non-calculated results 
        /// for an oscillatory result from an Oscillation Type
        /// request.
        /// </summary>
        /// <param name="pointNumber">The point number for the
        /// point in question. Used to ensure proper values are found</param>
        private void CalcFromDelta(int pointNumber)
        {    
            double deltaInput = InputValue.GetDouble();
            // The stored modulus is read for the same pointNumber, so both components describe the
            // point the phase angle came from.
            double gStarValue = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);


            // Math.Sin and Math.Cos take radians, so deltaInput must already be in radians when it
            // reaches here; a value in degrees would give wrong components without raising any
            // error.
            double resultantGPrime = gStarValue * Math.Sin(deltaInput);
            double resultantGDoublePrime = gStarValue * Math.Cos(deltaInput);
            // The shared calculation completes the remaining oscillatory values from these two
            // components.
            CalcFromOscillatory(pointNumber, resultantGPrime, resultantGDoublePrime);
        }        
        #endregion //Private Methods
    }
}
