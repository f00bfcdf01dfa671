/*
 * Estimates activation energy and pre-exponential factor from temperature versus heating-rate data
 * by the Flynn-Wall method. DoAnalysis fits a straight line to log10 of the scaled heating rate
 * against column 0. It then refines the activation energy from the slope, looking up table
 * coefficient b at the rounded E/(RT) until the energy changes by no more than 1%. Coefficient a,
 * together with the middle-heating-rate row from getTc, gives the pre-exponential factor. yVarId
 * is set in DoAnalysis and read by GenerateTheoreticalCurve, so the analysis must run first. The
 * IHasKinetics properties only read stored outputs, and their setters throw.
 */
using System;
using System.Collections.Generic;                   //HashSet
using System.Diagnostics;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler;        // IResultsZone
using System.ComponentModel;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    class FlynnWallModel : AnalysisModel
    {
        public FlynnWallModel(AnalysisModelDefinition definition)
            : base(definition)
        { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new FlynnWallStep(this, stepDefinition);
        }
    }

    [
    Description( "Flynn Wall Model" )
    ]
    public class FlynnWallStep : WizardStep,IHasKinetics
    {
        #region private fields

        /// <summary>
        /// Reads and writes the step's input, calculated and output parameters by id; DoAnalysis
        /// stores the line coefficients through it and GenerateTheoreticalCurve reads them back.
        /// </summary>
        private readonly AnalysisParameterHelper _paramHelper;
        /// <summary>
        /// Heating rates are multiplied by this before the log10, and the pre-exponential factor is
        /// divided by it before being stored.
        /// </summary>
        private const double secondsPerMinute = 60;
        /// <summary>
        /// Bounds of the E/(RT) rows in fwConst; values at or beyond them clamp to the first or
        /// last row.
        /// </summary>
        private const double ertMin = 8.0;
        private const double ertMax = 60.0;
        private const double idealGasConstant = 8.31451;

        //  yVarId is Log of heating rate or heating rate
        private Guid yVarId = Guid.Empty;
        /// <summary>
        /// Column order matters: getTc reads column 0 as temperature, 1 as heating rate and 2 as
        /// reference conversion, and sorts on column 1.
        /// </summary>
        private List<Guid> flynnWallVars = new List<Guid>
        { AnalysisThermalVariableConstants.ConversionTemperature,
          AnalysisThermalVariableConstants.ConversionHeatingRate,
          AnalysisThermalVariableConstants.ReferenceConversion };

        //                  a          b
        private double[] fwConst = {5.3699, 0.5398,     // 8
                                    5.8980, 0.5281,     // 9
                                    6.4167, 0.5187,     // 10
                                    6.9280, 0.5110,     // 11
                                    7.4330, 0.5050,     // 12
                                    7.9330, 0.5000,     // 13
                                    8.4270, 0.4940,     // 14
                                    8.9180, 0.4910,     // 15
                                    9.4060, 0.4880,     // 16
                                    9.8900, 0.4840,     // 17
                                    10.3720,0.4820,     // 18
                                    10.8510,0.4790,     // 19
                                    11.3277,0.4770,     // 20
                                    11.8030,0.4750,     // 21
                                    12.2760,0.4730,     // 22
                                    12.7470,0.4710,     // 23
                                    13.2170,0.4700,     // 24
                                    13.6860,0.4690,     // 25
                                    14.1530,0.4670,     // 26
                                    14.6190,0.4660,     // 27
                                    15.0840,0.4650,     // 28
                                    15.5470,0.4630,     // 29
                                    16.0104,0.4629,     // 30
                                    16.4720,0.4620,     // 31
                                    16.9330,0.4610,     // 32
                                    17.3940,0.4610,     // 33
                                    17.8530,0.4590,     // 34
                                    18.3120,0.4590,     // 35
                                    18.7700,0.4580,     // 36
                                    19.2280,0.4580,     // 37
                                    19.6840,0.4560,     // 38
                                    20.1410,0.4560,     // 39
                                    20.5967,0.4558,     // 40
                                    21.0520,0.4550,     // 41
                                    21.5070,0.4550,     // 42
                                    21.9610,0.4540,     // 43
                                    22.4150,0.4540,     // 44
                                    22.8680,0.4530,     // 45
                                    23.3210,0.4530,     // 46
                                    23.7740,0.4530,     // 47
                                    24.2260,0.4520,     // 48
                                    24.6780,0.4520,     // 49
                                    25.1295,0.4515,     // 50
                                    25.5806,0.4511,     // 51
                                    26.0314,0.4508,     // 52
                                    26.4820,0.4506,     // 53
                                    26.9323,0.4503,     // 54
                                    27.3823,0.4500,     // 55
                                    27.8319,0.4498,     // 56
                                    28.2814,0.4495,     // 57
                                    28.7305,0.4491,     // 58
                                    29.1794,0.4489,  // 59
                                    29.6281,0.4487};    // 60
        #endregion

        #region construction and initialization

        public FlynnWallStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            _paramHelper = new AnalysisParameterHelper(this);
        }
        #endregion
        #region  calculation

        protected override void DoAnalysis()
        {
            AnalysisMatrixInputData inputData = InputData[0] as AnalysisMatrixInputData;

            // The second input variable decides whether column 1 already holds log heating rate;
            // it is kept in the field for GenerateTheoreticalCurve.
            yVarId = inputData.Variables[1];

            AnalysisMatrix originalInputXY = inputData.InputData[0];

            // Trace output only; the loop does not change the data.
            for (int r = 0; r < originalInputXY.RowCount; r++)
                Trace.WriteLine(r.ToString() + "  " + originalInputXY[r, 0].ToString() + " " + originalInputXY[r, 1].ToString());

            // start with a copy
            TAMatrix flynnWallMatrix = new TAMatrix(originalInputXY);

            // Works on a copy, so the input matrix keeps its units; otherwise column 1 becomes
            // log10(rate * 60), e.g. 0.1 becomes log10(6) = 0.778.
            if (yVarId != AnalysisThermalVariableConstants.LogHeatingRate)
            {
                // scale the heating rate and take its log-10
                flynnWallMatrix.MultiplyColumnBy(1, secondsPerMinute);
                flynnWallMatrix.Log10Column(1);
            }

            // Fits column 1 against column 0; only coefficient 0 (intercept) and coefficient 1
            // (slope) are read.
            Polynomial poly = new Polynomial(flynnWallMatrix, 0, 1, 2);

            // flynnWall is the slope of the XY straight
            double flynnWall = poly.Coefficients[1];
            _paramHelper.SetCalculated(AnalysisScalarIds.StraightA, poly.Coefficients[0]);
            _paramHelper.SetCalculated(AnalysisScalarIds.StraightB, flynnWall);

            // Starting b for the first estimate E = -(R/b) * slope; the loop below replaces it
            // from the table.
            double constB = 0.457;
            double activationEnergy = -(idealGasConstant / constB) * flynnWall;
            double averageTemperatureInC;
            double heatingRate;
            double conversionReference;
            // Takes the row in the middle of the heating-rate order as the single reference point.
            getTc( out averageTemperatureInC, out heatingRate, out conversionReference );

            // convert to Kelvin
            averageTemperatureInC -= -273.15;
            // Subtracting -273.15 above adds 273.15; the heating rate gets the same factor of 60
            // used on the fitted column.
            heatingRate *= 60.0;

            double activationEnergyPrev;
            double deltaActEnergyOverActEnergy;
            double ert;
            // Fixed-point refinement: E gives E/(RT), which picks b, which gives a new E. E.g.
            // slope -5000, T = 500 K: the start b = 0.457 gives E ≈ 90,968 and E/(RT) ≈ 21.88,
            // rounded to row 22 with b = 0.4730, so E ≈ 87,891. That 3.5% change repeats the loop:
            // E/(RT) ≈ 21.14 picks row 21 with b = 0.4750, giving E ≈ 87,521, a 0.42% change that
            // stops it.
            do
            {
                activationEnergyPrev = activationEnergy;
                ert = activationEnergy / ( idealGasConstant * averageTemperatureInC ); // E/(RgTm)
                constB = getB( ert );

                activationEnergy = -( idealGasConstant / constB ) * flynnWall;
                // Relative change is measured against the new estimate; the loop continues while
                // it exceeds 1%.
                deltaActEnergyOverActEnergy = Math.Abs( activationEnergy - activationEnergyPrev )/Math.Abs( activationEnergy );
            } while( deltaActEnergyOverActEnergy > 0.01 );

            _paramHelper.SetOutput( AnalysisThermalScalarIds.ActivationEnergy, activationEnergy );

            // a is looked up at the final E/(RT), so it matches the converged energy.
            ert = activationEnergy / ( idealGasConstant * averageTemperatureInC ); // E/(RgTm)
            double constA = getA( ert );
            // A = -(beta/E) * R * ln(1 - alpha) * 10^a, with beta the per-minute-scaled heating
            // rate and alpha the reference conversion from the middle row; alpha must be below 1
            // for the log to be finite.
            double preExpFactor = -( heatingRate / activationEnergy ) * idealGasConstant * Math.Log( 1.0 - conversionReference ) * Math.Pow( 10, constA );
            _paramHelper.SetOutput( AnalysisVariableConstants.ASTMMethodRef, "E1641-07" );

            // preExpFactor was 1/min, change to 1/sec
            _paramHelper.SetOutput( AnalysisThermalVariableConstants.PreExpFactor, preExpFactor / secondsPerMinute );

            // Both logarithms need a positive factor, so a zero or negative factor stores NaN
            // instead.
            if( preExpFactor > 0 )
            {
                _paramHelper.SetOutput( AnalysisThermalVariableConstants.LogPreExpFactor, Math.Log10( preExpFactor / secondsPerMinute ) );
                _paramHelper.SetOutput( AnalysisThermalVariableConstants.LnPreExpFactor, Math.Log( preExpFactor / secondsPerMinute ) );
            }
            else
            {
                _paramHelper.SetOutput( AnalysisThermalVariableConstants.LogPreExpFactor, Double.NaN );
                _paramHelper.SetOutput( AnalysisThermalVariableConstants.LnPreExpFactor, Double.NaN );
            }

            GenerateTheoreticalCurve();

            _paramHelper.SetOutput( AnalysisScalarIds.StandardError, CalculateRSquared() );
        } // end DoAnalysis

        public override void GenerateTheoreticalCurve()
        {
            base.GenerateTheoreticalCurve();

            double constA = _paramHelper.GetCalculatedDbl( AnalysisScalarIds.StraightA );
            double constB = _paramHelper.GetCalculatedDbl( AnalysisScalarIds.StraightB );

            AnalysisMatrixInputData amData = MatrixInputData;
            int vCount = amData.OutputData.Count;

            // Rebuilds every output matrix from the fitted line. Column 1 becomes 10^(a + b x) /
            // 60, undoing the scaling applied before the fit, or just a + b x when the ordinate is
            // log heating rate. E.g. a = 2, b = -0.001, x = 1000 gives 10 / 60 = 0.1667, or
            // log10(10) = 1.
            for( int i = 0; i < vCount; i++ )
            {
                AnalysisMatrix curr = amData.OutputData[ i ];
                int rowsCurr = curr.RowCount;
                for( int j = 0; j < rowsCurr; j++ )
                {
                    // HeatingRate as ordinate variable
                    curr[ j, 1 ] = ( Math.Pow( 10, constA + constB * curr[ j, 0 ] ) / secondsPerMinute );

                    // Or Log of Heating Rate as ordinate variable
                    if( yVarId == AnalysisThermalVariableConstants.LogHeatingRate )
                    {
                        curr[ j, 1 ] = Math.Log10( curr[ j, 1 ] * secondsPerMinute );
                    }
                } // rows loop
            } // outputs loop
        }

        /// <summary>
        /// When the zone carries both kinetic temperature bounds, the upper output takes the
        /// smallest upper bound and the lower output the largest lower bound, i.e. the range shared
        /// by all rows. The reference conversion input comes from row 0 only, and the base prologue
        /// runs last with its result returned.
        /// </summary>
        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            if ((zone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.KineticsTempUpper)) &&
                (zone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.KineticsTempLower)))
            {
                _paramHelper.SetOutput(AnalysisThermalVariableConstants.KineticsTempUpper, zone.Matrix.GetMin(AnalysisThermalVariableConstants.KineticsTempUpper));
                _paramHelper.SetOutput(AnalysisThermalVariableConstants.KineticsTempLower, zone.Matrix.GetMax(AnalysisThermalVariableConstants.KineticsTempLower));
            }

            if (zone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.ReferenceConversion))
            {
                _paramHelper.SetInput( AnalysisThermalVariableConstants.ReferenceConversion, zone.Matrix.GetDouble( AnalysisThermalVariableConstants.ReferenceConversion, 0 ));
            }
            return base.BespokeInitializationPrologue(zone, variables);
        }
        #endregion
        #region private methods

        /// <summary>
        /// the ResultsZone output of the AnalysisStep is the input to this step.
        /// The data is sorted by heating rate and the middle row is used as the
        /// reference point for the F-W model.
        /// </summary>
        /// <param name="temperature">reaction temperature used for calculation of activation-energy, over whole range of conversion</param>
        /// <param name="heatingRate">deg/unitTime heating rate at indicated conversion-reference from probe temperature data, input to the AnalysisStep that generated this AnalysisMatrix</param>
        /// <param name="conversionReference">the flynn-wall model is a single-point method, using one conversion one temperature and one heating rate.</param>
        private int getTc(out double temperature, out double heatingRate, out double conversionReference)
        {
            ResultsMatrix rmMaster = MatrixInputData.InputZone.Matrix;

            TAMatrix avFWInput = new TAMatrix(rmMaster, flynnWallVars, false);

            avFWInput.Sort(1);

            // Right shift halves the count: 5 rows pick index 2, the true middle, and 4 rows also
            // pick index 2, the upper of the two middle rows.
            int rc = avFWInput.RowCount >> 1;
            temperature     = avFWInput[rc, 0];
            heatingRate     = avFWInput[rc, 1];
            conversionReference = avFWInput[rc, 2];

            return rc;
        }

        private double getA(double ert)
        {
            // special cases at begin/end of tables
            if (ert <= ertMin)
                return fwConst[0];
            // At or above 60 the last row pair is used: index Length-2 for a and Length-1 for b.
            if (ert >= ertMax)
                return fwConst[fwConst.Length - 2]; // 60
            else
            {
                // Rows start at E/(RT) = 8, so row i holds a at 2i and b at 2i+1; e.g. 9.6 rounds
                // to 10, i = 2, giving a = 6.4167. Math.Round rounds halves to even, so 9.5 and
                // 10.5 both pick row 10.
                int i = (int)( Math.Round( ert ) - ertMin );
                return fwConst[ 2 * i ];
            }
        }

        private double getB(double ert)
        {
            // special cases at begin/end of tables
            if (ert <= ertMin)
                return fwConst[1];
            if (ert >= ertMax)
                return fwConst[fwConst.Length - 1];
            else
            {
                int i = (int)( Math.Round( ert ) - ertMin );
                return  fwConst[ 2 * i + 1 ];
            }
        }

        #endregion

        #region IHasKinetics accessors

        /// <summary>
        /// Each IHasKinetics member returns a stored output, and each setter throws
        /// NotSupportedException, so callers must treat them as read-only.
        /// </summary>
        public double ActivationEnergy
        {
            get { return _paramHelper.GetOutputDbl(AnalysisThermalScalarIds.ActivationEnergy); }
            set { throw new NotSupportedException(); }
        }

        public double PreExpFactor
        {
            get { return _paramHelper.GetOutputDbl(AnalysisThermalVariableConstants.PreExpFactor); }
            set { throw new NotSupportedException(); }
        }

        public double TempMin
        {
            get { return _paramHelper.GetOutputDbl(AnalysisThermalScalarIds.KineticsTempLower); } 
            set { throw new NotSupportedException(); }
        }

        public double TempMax
        {
            get { return _paramHelper.GetOutputDbl(AnalysisThermalScalarIds.KineticsTempUpper); } 
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Reaction orders are reported as fixed n = 1 and m = 0 with the nth-order model, whatever
        /// the data.
        /// </summary>
        public double ReactionOrderN
        {
            get { return 1; } 
            set { throw new NotSupportedException(); }
        }

        public double ReactionOrderM
        {
            get { return 0;}
            set { throw new NotSupportedException(); }
        }

        public ReactionModel ReactionModel    // Nth Order
        {
            get {
                return ReactionModel.NthOrder;
            } 
            set { throw new NotSupportedException(); }
        }

#endregion
	}
}
