using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler;
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Encapsulates the Model Free Kenetics transformation.  When constructed with a set of source zones,
    /// the MFK zones are extracted and matrix  built up for the steps that model-free kenetics uses.  After
    /// the results have been extracted, use the CreateZones() function to build up Results zones of the complete
    /// set of matrices from the individual steps.
    /// </summary>
    public class MFKMatrixSet
    {
        /// <summary>
        /// Constructor
        /// </summary> 
        /// <param name="rzSet">Set of source zones</param>            
        public MFKMatrixSet(List<IResultsZone> rzSet, MFKCalcType calcType)
        {            
            this.calcType = calcType;
            // Keyed by conversion level, so adding the same level twice makes Dictionary.Add
            // throw.
            mfkConvSet = new Dictionary<double, IMFKCalcMatrix>();

            // initialize the MFK zones from the set of results zones
            mfkZones = new List<MFKZone>();
            foreach (IResultsZone rz in rzSet)
                if (MFKZone.IsConversionZone(rz))
                {
                    // Zones whose conversion-to-temperature spline failed are left out, so
                    // mfkZones may be shorter than rzSet.
                    MFKZone zone = new MFKZone(rz);
                    if (zone.IsValid)
                        mfkZones.Add(zone);
                }
        }

        /// <summary>
        /// The type of calculation that this set of Matrices will use to calculate
        /// the result values.
        /// </summary>
        public MFKCalcType CalcType
        {
            get { return calcType; }
        }

        /// <summary>
        /// A list of the MFK Zone objects that correspond to the source zones.
        /// </summary>
        public List<MFKZone> MFKZones
        {
            get { return mfkZones; }
        }

        /// <summary>
        /// Add a MFK Matrix set given a set of source MFK zones.
        /// </summary>
        /// <param name="conv"></param>
        public bool AddConversion(double conv)
        {
            // MFKMatrix object is constructed using a set of MFK (source) Zones.  For each 'conversion level' we calculate a set of matrices,
            // meaning that the number of MFKMatrix objects equal the number of conversion level columns.            
            IMFKCalcMatrix mfkm;

            switch (CalcType)
            {
                case MFKCalcType.Linear:
                    mfkm = new MFKMatrixWrapper(mfkZones, conv);
                    break;

                case MFKCalcType.Nonlin1:
                case MFKCalcType.Nonlin2:
                    mfkm = new MFKMatrixNL(mfkZones, conv, CalcType);
                    break;

                // Rigorous falls through to default and throws, as no matrix type exists for it.
                case MFKCalcType.Rigorous:

                default:
                    throw new NotImplementedException(String.Format(Resources.MFKMatrixSet_AddConversion_MFK__Invalid_calculation_Method__0_, CalcType));
            }
            // Throws ArgumentException when this conversion level is already present.
            this.mfkConvSet.Add(conv, mfkm);
            return true;
        }

        /// <summary>
        /// Adds the Ea Calc zone to the MFK Matrix.
        /// </summary>
        /// <param name="rf"></param>
        public IResultsZone AddEaZone(IResultsFile rf)
        {
            // The new zone is appended to rf; AddEaZone must run before AddConversionRate or
            // AddConversionTemperature, which need the splines it builds.
            IResultsZone rz = rf.AddZone(ProcedureType.Analysis, false, false, false, false);

            rz.RampType = (int)AnalysisThermalRampType.MFKineticsEa;
            ResultsMatrix rm = rz.Matrix;

            rz.Name = Resources.ModelFreeKineticsEaZone;
            // add the variables
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionConversion);
            rm.AddVariable(VariableConstants.ActivationEnergy);

            rm.AddVariable(AnalysisThermalVariableConstants.MFKAPrime);
            rm.AddVariable(AnalysisThermalVariableConstants.LnMFKAPrime);

            // Add a new zone split on conversion level.  Move the calculated data
            // into the new zone.
            rm.PointCount = this.mfkConvSet.Count;
            for (int i = 0; i < this.mfkConvSet.Count; i++)
            {
                // ElementAt walks the dictionary on every pass; row order follows the dictionary's
                // enumeration order, which is the insertion order for add-only use.
                IMFKCalcMatrix m = this.mfkConvSet.Values.ElementAt(i);
                double Ea, EaErr;

                // The bool result is ignored; every matrix type shown returns true.
                m.CalculateEa(out Ea, out EaErr);
                double APrime = m.CalculateAa(Ea);

                rm.SetValue(AnalysisThermalVariableConstants.ReactionConversion, i, m.Conversion, FromExperiment.No);
                rm.SetValue(VariableConstants.ActivationEnergy, i, Ea, FromExperiment.No);
                rm.SetValue(AnalysisThermalVariableConstants.MFKAPrime, i, APrime, FromExperiment.No);
                // A NaN or non-positive APrime gives NaN or -infinity here, and that feeds the
                // lnAPrime spline.
                rm.SetValue(AnalysisThermalVariableConstants.LnMFKAPrime, i, Math.Log(APrime), FromExperiment.No);
            }

            // The splines are kept on the set and overwritten on each call, so the last Ea zone
            // added wins.
            eaSpline = BuildEaSpline(rm);
            lnAPrimeSpline = BuildlnAPrimeSpline(rm);
            return rz;
        }

        // Function for building a spline of the Ea[i] data (indexed on conversion amount).
        private CubicSpline BuildEaSpline(ResultsMatrix rm)
        {
            var colIds = new System.Collections.Generic.List<Guid>
            {
                AnalysisThermalVariableConstants.ReactionConversion,
                VariableConstants.ActivationEnergy,
            };
            // Columns 0 and 1 of this matrix are conversion and Ea, matching the spline's x and y
            // indices.
            var bm = new TAMatrix(rm, colIds, false);

            return new CubicSpline(bm, 0, 1);
        }

        private CubicSpline BuildlnAPrimeSpline(ResultsMatrix rm)
        {
            var colIds = new System.Collections.Generic.List<Guid>
            {
                AnalysisThermalVariableConstants.ReactionConversion,
                AnalysisThermalVariableConstants.LnMFKAPrime,                
            };
            var bm = new TAMatrix(rm, colIds, false);

            return new CubicSpline(bm, 0, 1);            
        }

        /// <summary>
        /// Adds source matrices that are used to build up the graph in the Results Summary.
        /// </summary>
        public void AddConversionSteps(IResultsFile rf)
        {
            foreach (double conv in this.mfkConvSet.Keys)
                this.addConversionStep(rf, conv);
        }

        private bool addConversionStep(IResultsFile rf, double convLevel)
        {
            // Unknown levels are skipped and reported as false; AddConversionSteps only passes
            // keys that exist.
            if (this.mfkConvSet.ContainsKey(convLevel))
            {
                IResultsZone rz = rf.AddZone(ProcedureType.Analysis, false, false, false, false);

                rz.RampType = (int)AnalysisThermalRampType.MFKineticsConvLevel;                
                // The name shows the level to two decimals, so levels closer than 0.005 get the
                // same name.
                rz.Name = "MFKZone( " + convLevel.ToString("F2") + " )";
                ResultsMatrix rm = rz.Matrix;

                rm.AddVariable(AnalysisThermalVariableConstants.OneOverConversionTemp);
                rm.AddVariable(VariableConstants.HeatingRate);
                rm.AddVariable(AnalysisThermalVariableConstants.LnMFKParameter);

                var mfkm = this.mfkConvSet[convLevel];
                TAMatrix mfkTam = mfkm.MFKMatrix;

                int rowCount = mfkTam.RowCount;
                rm.PointCount = rowCount;

                for (int i = 0; i < rowCount; i++)
                {
                    rm.SetValue(AnalysisThermalVariableConstants.OneOverConversionTemp, i, mfkTam[i, MFKMatrixWrapper.iRTemp], FromExperiment.Yes);
                    rm.SetValue(VariableConstants.HeatingRate, i, mfkTam[i, MFKMatrixWrapper.iHeatRate], FromExperiment.Yes);
                    // Values are marked as experimental so the summary graph treats them as
                    // measured points.
                    rm.SetValue(AnalysisThermalVariableConstants.LnMFKParameter, i,         mfkTam[i, MFKMatrixWrapper.iMFKParam], FromExperiment.Yes);
                }

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Adds a zone showing the conversion with time (as a cure cycle).
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="ConvTemp"></param>
        /// <returns></returns>
        public bool AddConversionTemperature(IResultsFile rf, double ConvTemp)
        {
            IResultsZone rz = rf.AddZone(ProcedureType.Analysis, false,false,false, false);
            
            rz.RampType = (int)AnalysisThermalRampType.MFKIsoTemperatureZone;
            // The label uses the rounded temperature, so 149.6 and 150.4 both label as 150.
            string s = analysisHelper.BuildTemperatureLabel(Math.Round(ConvTemp));
            rz.Name = String.Format(Resources.ConversionTransformationIsoTempZone, s);

            ResultsMatrix rm = rz.Matrix;

            rm.AddVariable(AnalysisThermalVariableConstants.ReactionConversion);
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionUnreacted);
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionTime);

            int iConversion = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionConversion);
            int iUnreacted = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionUnreacted);
            int iTime = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionTime);


            const int NumPoints = 100;

            rm.PointCount = NumPoints;

            // With no valid zones this is zero, and the average below divides by zero, giving NaN.
            int mfkzCount = this.mfkZones.Count;
            double mRunTime;
            double mAvgRunTime;
            double conv;
            double Ea;

            // Build up the Conversion rate data, store in zone, along with a corresponding
            // unreacted track, and a time track.
            for (int i = 0; i < NumPoints; i++)
            {
                //ConvLevel = from 0.01 to 1.00 inclusive
                conv = 0.01 * (i + 1);

                // activation energy at this conversion level
                Ea = eaSpline.Interpolate(conv);
                mAvgRunTime = 0.0d;

                foreach (MFKZone zone in this.mfkZones)
                {
                    // calculate the conversion time
                    mRunTime = zone.CalculateConversionTime(ConvTemp, conv, Ea);
                    mAvgRunTime += mRunTime;
                }

                // Each time value is the mean of the per-run isoconversion times at ConvTemp.
                mAvgRunTime /= mfkzCount;

                // Set Conversion
                rm.SetValue(iConversion, i, conv, FromExperiment.No);

                // Set Unreacted
                rm.SetValue(iUnreacted, i, 1.0d - conv, FromExperiment.No);

                // Set Time
                rm.SetValue(iTime, i, mAvgRunTime, FromExperiment.No);
            }

            return true;
        }

        /// <summary>
        /// Adds a zone reacting a sample per a single Ea spectrum.
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="heatingRate"></param>
        /// <param name="tempZero"></param>
        /// <param name="tempMax"></param>
        /// <returns></returns>
        public bool AddConversionRate(IResultsFile rf, double heatingRate, double tempZero, double tempMax)
        {
            Trace.WriteLine("AddConversionRate: " + heatingRate.ToString());

            IResultsZone rz = rf.AddZone(ProcedureType.Analysis, false, false, false, false);
            rz.RampType = (int)AnalysisThermalRampType.ConversionRamp;
            string s = analysisHelper.BuildHeatingRateLabel(heatingRate);
            rz.Name = String.Format(Resources.ConversionTransformationRampZone, s);
            
            ResultsMatrix rm = rz.Matrix;


            rm.AddVariable(VariableConstants.Temperature);
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionTime);
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionRate);
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionConversion);
            rm.AddVariable(AnalysisThermalVariableConstants.ReactionUnreacted); 

            const int NumPoints = 1000;

            rm.PointCount = NumPoints;

            double tempDelta = tempMax - tempZero;
            // A zero heating rate makes the duration infinite; a negative rate with tempMax above
            // tempZero makes time run backward.
            double duration = tempDelta / heatingRate;

            // Fixed 1000 steps, so a 0 to 200 degree ramp at 10 per minute steps 0.02 min and 0.2
            // degrees.
            double dTime = duration / 1000.0d;
            double dTemp = tempDelta / 1000.0d;
            double conversion = 0.0d;

            for (int i = 0; i < NumPoints; i++)
            {
                double mTime = dTime * i;
                double mTemp = tempZero + dTemp * i;
                // Despite its name, tempC holds Kelvin and goes into the Arrhenius term.
                double tempC = mTemp + 273.15;

                // The splines are read at the running conversion, which starts at 0 and may
                // extrapolate below the lowest fitted level.
                double Ea = eaSpline.Interpolate(conversion);                
                double lnAPrime = lnAPrimeSpline.Interpolate(conversion);
                double APrime = Math.Exp(lnAPrime);
                double drrate = APrime * Math.Exp(-Ea / (8.31451 * tempC));

                // conversion cannot exceed 1.0, correct for this on this last value.
                if (conversion >= 1.0d)
                {
                    conversion = 1.0d;
                    drrate = 0.0d;
                }

                // Set Time
                rm.SetValue(AnalysisThermalVariableConstants.ReactionTime, i, mTime, FromExperiment.No);

                // Set Temperature
                rm.SetValue(VariableConstants.Temperature, i, mTemp, FromExperiment.No);

                // Set Reaction Rate
                rm.SetValue(AnalysisThermalVariableConstants.ReactionRate, i, drrate, FromExperiment.No);

                // Set Conversion
                rm.SetValue(AnalysisThermalVariableConstants.ReactionConversion, i, conversion, FromExperiment.No);

                // Set Unreacted
                rm.SetValue(AnalysisThermalVariableConstants.ReactionUnreacted, i, 1.0d - conversion, FromExperiment.No);

                // progress the conversion by dRate * dTime
                conversion += drrate * dTime;
            }

            return true;
        }

        private readonly List<MFKZone> mfkZones;
        private readonly Dictionary<double, IMFKCalcMatrix> mfkConvSet;
        private CubicSpline eaSpline;
        private CubicSpline lnAPrimeSpline;
        private readonly MFKCalcType calcType;
    }
}
