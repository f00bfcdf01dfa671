using System;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Encapsulates a per-zone matrix of valued used in the Model Free Kinetics technique.  
    /// The matrix built using this zone is then added to a larger calculation, which interpolates
    /// model wrapper, to solve the Model Free Kinetics method.
    /// </summary>    
    public class MFKZone
    {
        /// <summary>
        /// Constructor
        /// </summary>      
        /// <param name="rz"></param>
        public MFKZone(IResultsZone rz)
        {
            // Both splines are indexed on conversion, so later lookups take a conversion level,
            // not a time or temperature.
            analysisHelper.BuildInterpolateMatrix(rz.Matrix, AnalysisThermalVariableConstants.ReactionConversion,  VariableConstants.Temperature, out convTempSpline);
            analysisHelper.BuildInterpolateMatrix(rz.Matrix, AnalysisThermalVariableConstants.ReactionConversion, AnalysisThermalVariableConstants.ReactionRate, out convRxnRateSpline);
            // The heating rate is fitted from the run's own time and temperature data rather than
            // supplied.
            heatingRate = calculateHeatingRate(rz.Matrix);            
        }

        /// <summary>
        /// Differs from the original constructor, this one takes the heating rate as a parameter.  
        /// Currently used to build matrices for the MFK inverse mode.
        /// </summary>
        ///<param name="rz"></param>        
        /// <param name="heatingRate"></param>
        public MFKZone(IResultsZone rz, double heatingRate)
        {
            // The same splines as the other constructor, but the heating rate is taken as given
            // instead of fitted.
            analysisHelper.BuildInterpolateMatrix(rz.Matrix, AnalysisThermalVariableConstants.ReactionConversion, VariableConstants.Temperature, out convTempSpline);
            analysisHelper.BuildInterpolateMatrix(rz.Matrix, AnalysisThermalVariableConstants.ReactionConversion, AnalysisThermalVariableConstants.ReactionRate, out convRxnRateSpline);
            this.heatingRate = heatingRate;
        }

        // test whether this is a valid NPK RESULTSZONE (based on source zone requirements)
        public static bool IsConversionZone(IResultsZone rz)
        {
            // Only analysis zones holding a conversion ramp qualify; any other zone is passed
            // over.
            if (rz.ProcedureType == ProcedureType.Analysis)
                if (rz.RampType == (int)AnalysisThermalRampType.ConversionRamp)
                    return true;

            return false;
        }

        /// <summary>
        /// Returns whether this zone is valid (not correlation errors for instance)
        /// </summary>
        public bool IsValid
        {
            // Validity depends only on the temperature spline; the reaction-rate spline is not
            // checked here.
            get { return convTempSpline != null && convTempSpline.Succeeded; }
        }

        /// <summary>
        /// Returns the heating rate in K/min 
        /// </summary>
        public double HeatingRate
        {
            get { return heatingRate; }
        }

        /// <summary>
        /// Returns the sample temperature corresponding to the specified conversion level.
        /// </summary>
        /// <param name="conv"></param>
        /// <returns></returns>
        public double ConversionTemperature(double conv)
        {
            // Returns NaN for an invalid zone, which the matrix builder drops.
            return IsValid ? convTempSpline.Interpolate(conv) : double.NaN;
        }

        /// <summary>
        /// Returns the reaction rate at the specified conversion level.
        /// </summary>
        /// <param name="conv"></param>
        /// <returns></returns>
        public double ConvesionRxnRate(double conv)
        {
            // Like ConversionTemperature, this returns NaN for an invalid zone.
            return IsValid && convRxnRateSpline != null && convRxnRateSpline.Succeeded ? convRxnRateSpline.Interpolate(conv) : double.NaN;
        }


        /// <summary>
        /// Calculates the time needed to convert prepolymer to final network structure in min
        /// at a constant temprature.
        /// </summary>
        /// <param name="TempC"></param>
        /// <param name="conv"></param>
        /// <param name="EaConv"></param>
        /// <returns></returns>
        public double CalculateConversionTime(double TempC, double conv, double EaConv)
        {
            double Temp = TempC + 273.15;
            double TempConv = ConversionTemperature(conv) + 273.15;
            // Both temperatures are in Kelvin and 8.31451 is the gas constant; EaConv of zero
            // divides by zero here.
            double numerator = 8.31451 / EaConv * TempConv * TempConv * Math.Exp(-EaConv / (8.31451 * TempConv));
            double denominator = HeatingRate * Math.Exp(-EaConv / (8.31451 * Temp));
            // A zero denominator, from a zero heating rate or an exponential that underflows,
            // gives NaN instead of infinity.
            double time = denominator != 0.0d ? numerator / denominator : double.NaN;
            return time;
        }


        /// <summary>
        /// Calculates the average heating rate for this zone, returns the value in K/min
        /// </summary>
        /// <param name="rm"></param>
        /// <returns></returns>

        private double calculateHeatingRate(ResultsMatrix rm)
        {
            var colIds = new System.Collections.Generic.List<Guid>
            {
                AnalysisThermalVariableConstants.ReactionTime,
                VariableConstants.Temperature
            };
            var bm = new TAMatrix(rm, colIds, false);
            // Coefficient 1 of the temperature-versus-time fit is the slope, so the units follow
            // those of the time column; the docs state K/min.
            var pnm = new Polynomial(bm, 0, 1, 2);

            double m = pnm.Coefficients[1];

            return m;
        }

        private readonly CubicSpline convTempSpline;
        private readonly CubicSpline convRxnRateSpline;
        private readonly double heatingRate;

    }
}
