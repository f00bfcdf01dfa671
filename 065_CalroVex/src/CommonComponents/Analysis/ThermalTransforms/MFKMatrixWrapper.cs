using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Encapsulates the matrix used in the model-free kenetics technique.
    /// </summary>
    public class MFKMatrixWrapper : IMFKCalcMatrix
    {

        /// <summary>
        /// Column Index for the Temperature 
        /// </summary>
        public const int iTemp = 0;                

        /// <summary>
        /// Column index for 1/Temperature
        /// </summary>
        public const int iRTemp = 1;                

        /// <summary>
        /// Column index for Heating Rate
        /// </summary>
        public const int iHeatRate = 2;

        /// <summary>
        /// Column index for ln(MFK Parameter)
        /// </summary>
        public const int iMFKParam = 3;

        /// <summary>
        /// Width of the MFK Matrix (4 columns)
        /// </summary>
        public const int ColCnt = 4;                

        /// <summary>
        /// Conversion level this matrix was built for; fixed for the wrapper's lifetime.
        /// </summary>
        private readonly double conversion;

        /// <summary>
        /// The set of MFK Zones in the MFK Matrix Set
        /// </summary>
        private List<MFKZone> mfkZones;                

        /// <summary>
        /// The MFK matrix for this conversion level.
        /// </summary>
        private readonly TAMatrix mfkMatrix;


        /// <summary>
        /// Constructor
        /// </summary>
        public MFKMatrixWrapper(List<MFKZone> mfkZones, double conversion)
        {
            this.mfkZones = mfkZones;
            this.conversion = conversion;

            // Sized for every zone up front; rows for zones with no usable temperature are trimmed
            // after the loop.
            mfkMatrix = new TAMatrix(mfkZones.Count, ColCnt);

            // fill up the TAMatrix for this conversion level
            int Index = 0;
            foreach (MFKZone zone in mfkZones)
            {
                // Interpolated temperature is taken as Celsius and shifted to Kelvin, so 150 C
                // gives 423.15 K.
                double TempC = zone.ConversionTemperature(Conversion) + 273.15;            

                // Skips zones whose spline failed (NaN) and a zero Kelvin value, which would
                // divide by zero in 1/T; valid rows are packed from the top.
                if (!Double.IsNaN(TempC) && !(TempC == 0.0d))
                {
                    mfkMatrix[Index, iTemp] = TempC;
                    mfkMatrix[Index, iRTemp] = 1.0d / TempC;
                    mfkMatrix[Index, iHeatRate] = zone.HeatingRate;
                    // Kissinger-style parameter ln(beta/T^2); e.g. beta 10, T 500 K gives
                    // ln(10/250000), about -10.13.
                    mfkMatrix[Index, iMFKParam] = Math.Log(zone.HeatingRate / (TempC * TempC));
                    Index++;
                }
            }

            // chop off any left over rows
            if (Index != mfkZones.Count)
                mfkMatrix.RowCount = Index;

            // sort on 1/RxnTemp
            mfkMatrix.Sort(iRTemp);

        }

        /// <summary>
        /// The conversion level for this MFK Matrix.
        /// </summary>
        public double Conversion
        {
            get { return conversion; }
        }

        /// <summary>
        /// The TAMatrix for the MFK Matrix
        /// </summary>
        public TAMatrix MFKMatrix
        {
            get { return mfkMatrix; }
        }

        // return the MFK Calc Type for this set
        public MFKCalcType CalcType
        {
            get { return MFKCalcType.Linear; }
        }

        /// <summary>
        /// Calls the Ea Calc routine for the MFK Matrix Wrapper
        /// </summary>
        /// <param name="Ea"></param>
        /// <param name="EaErr"></param>
        /// <returns></returns>
        public bool CalculateEa(out double Ea, out double EaErr)
        {
            // build a polynomial fit of [1/temp,  ln(HeatingRate/Temperature squared)]
            Polynomial polynomial = new Polynomial(mfkMatrix, iRTemp, iMFKParam, 2);

            // Coefficient 1 is taken as the slope of ln(beta/T^2) against 1/T; the slope times the
            // gas constant gives Ea in J/mol.
            double m = polynomial.Coefficients[1];
            // The error is a flat 10 percent of the slope, not a statistical estimate.
            double err = m * 0.1d;            

            // The slope is negative for a normal reaction, so negating it gives a positive Ea;
            // e.g. slope -10000 gives Ea of about 83145 J/mol.
            Ea = -m * 8.31451;
            EaErr = -err * 8.31451;

            return true;
        }

        /// <summary>
        /// Calculates the pre-exponential factor(A prime)         
        /// </summary>
        /// <param name="Ea">Activation Energy</param>
        public double CalculateAa(double Ea)
		{
            // This linear form gives no pre-exponential factor, so callers get NaN and its log is
            // NaN too.
            return Double.NaN;
        }

    }
}
