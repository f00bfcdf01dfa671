/*
 * Derives a fatigue model from a results document that holds a frequency-sweep zone and an
 * amplitude-sweep zone. Analyze fits log G' against log frequency in zone 0 to get Alpha, writes
 * G* ratio and damage intensity columns into zone 1, and fits log(1 − ratio) against log intensity
 * to get C1 and C2. From these it computes the A and B parameters and saves the document if the
 * columns were written. AddAnalysisScalars then copies the parameters and strain-based predictions
 * into a scalar set, so Analyze must run first.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Tests.LAS
{
    public class LasTestAnalysis
    {
        #region Properties

        private CalroVex.CommonComponents.ResultsHandler.IResultsDoc Document { get; set; }

        /// <summary>
        /// Set only after the damage columns are written into the matrix; Analyze saves the
        /// document only when it is true.
        /// </summary>
        private bool ResultsModified { get; set; }

        public double C1 { get; private set; }

        public double C2 { get; private set; }

        public double Alpha { get; private set; }

        public double A { get; private set; }

        public double B { get; private set; }

        /// <summary>
        /// G* ratio at the row after row 0 with the highest oscillatory stress; stays 0 if no later
        /// row exceeds row 0's stress.
        /// </summary>
        public double GStarRatioAtMaxStress { get; private set; }

        #endregion

        #region Constructor

        public LasTestAnalysis(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document)
        {
            Document = document;

            // Starting as NaN keeps AddAnalysisScalars, which tests C1, from writing anything
            // before a successful Analyze.
            C1 = Double.NaN;
            C2 = Double.NaN;
            A = Double.NaN;
            B = Double.NaN;
            Alpha = Double.NaN;
            GStarRatioAtMaxStress = Double.NaN;
        }

        #endregion

        #region Public methods

        public static bool IsScalarForTest(Guid scalarId)
        {
            return LasTestScalars.Contains(scalarId);
        }

        public void Analyze()
        {
            using (var trans = Transaction.On(Document))
            {
                // Both zones are needed; with fewer, nothing is computed and every value keeps its
                // earlier state.
                if (Document.Results.Count > 1)
                {
                    ResultsModified = false;
                    LasTestFrequencySweepLineFit(Document.Results[0]);

                    // The fatigue model is recomputed only when the damage fit succeeds; otherwise
                    // A and B keep their earlier values.
                    if (CalculateDamageData(Document.Results[1].Matrix))
                    {
                        CalculateFatigueModel();

                        if (ResultsModified)
                        {
                            Document.Save(null);
                        }
                    }
                }
            }
        }

        public void AddAnalysisScalars(ScalarHelper scalars)
        {
            if (Document.Results.Count > 1 && !Double.IsNaN(C1))
            {
                using (var trans = Transaction.On(scalars.ScalarPool))
                {
                    scalars.SetDouble(AsphaltScalarIds.AsphaltFatigueModelAlpha, Alpha);
                    scalars.SetDouble(AsphaltScalarIds.AsphaltFatigueModelParameterA, A);
                    scalars.SetDouble(AsphaltScalarIds.AsphaltFatigueModelParameterB, B);
                    // A·strain^(−B), e.g. with A = 100000 and B = 3, 2.5% strain gives 100000 /
                    // 15.625 = 6400.
                    scalars.SetDouble(AsphaltScalarIds.AsphaltFatiguePerformanceParameter2Point5, LasTestFatigueCalculation(2.5, A, B));
                    scalars.SetDouble(AsphaltScalarIds.AsphaltFatiguePerformanceParameter5, LasTestFatigueCalculation(5, A, B));

                    // The user strain comes from the sample's scalar pool and is copied alongside
                    // its prediction.
                    double userPercentStrain = Document.Sample.ScalarPool[AsphaltScalarIds.AsphaltLASTestUserPercentStrain].GetDouble();
                    scalars.SetDouble(AsphaltScalarIds.AsphaltLASTestUserPercentStrain, userPercentStrain);
                    scalars.SetDouble(AsphaltScalarIds.AsphaltFatiguePerformanceParameterUser, LasTestFatigueCalculation(userPercentStrain, A, B));

                    GetTestTemperature(Document, scalars);
                }
            }
        }

        public double GetFitValue(double damage)
        {
            // Uses the fit 1 − ratio = C1·D^C2, e.g. C1 = 0.05, C2 = 0.5, D = 100 gives 1 −
            // 0.05·10 = 0.5; returns NaN before a fit.
            return 1.0 - C1 * Math.Pow(damage, C2);
        }

        public double GetGStarUndamaged()
        {
            if (Document != null && Document.Results.Count > 1)
            {
                return GetGStarUndamaged(Document.Results[1].Matrix);
            }

            // 1.0 is returned when there is no second zone to read from.
            return 1.0;
        }

        private void LasTestFrequencySweepLineFit(IResultsZone zone)
        {
            var fit = new RollingStraightLineFit();
            for (int i = 0; i < zone.Matrix.PointCount; ++i)
            {
                double frequency = zone.Matrix.GetDouble(VariableConstants.Frequency, i);
                double gPrime = zone.Matrix.GetDouble(VariableConstants.GPrime, i);

                // Zero, near-zero and negative G' are skipped because their log10 is undefined.
                if (!gPrime.IsZeroish() && !(gPrime < 0.0))
                {
                    fit.AddPoint(Math.Log10(frequency), Math.Log10(gPrime));
                }
            }

            Alpha = Double.NaN;

            // A slope needs at least two points; a zero slope leaves Alpha as NaN instead of
            // dividing by zero.
            if (fit.PointCount > 1)
            {
                double slope = fit.Slope;

                if (!slope.IsZeroish())
                {
                    Alpha = 1.0 / slope;
                }
            }
        }

        private bool CalculateDamageData(ResultsMatrix resultsMatrix)
        {
            C1 = Double.NaN;
            C2 = Double.NaN;
            // Reset to 0 rather than NaN, so the fatigue model still has a ratio when stress never
            // rises above row 0.
            GStarRatioAtMaxStress = 0.0;

            using (var trans = Transaction.On(resultsMatrix))
            {
                if (resultsMatrix.PointCount > 1)
                {
                    var fit = new RollingStraightLineFit();

                    if (!resultsMatrix.ContainsVariable(AsphaltVariableConstants.AsphaltGStarRatio))
                    {
                        resultsMatrix.AddVariable(AsphaltVariableConstants.AsphaltGStarRatio);
                    }

                    if (!resultsMatrix.ContainsVariable(AsphaltVariableConstants.AsphaltDamageIntensity))
                    {
                        resultsMatrix.AddVariable(AsphaltVariableConstants.AsphaltDamageIntensity);
                    }

                    // The reference G* is row 1's value, so row 1's ratio is 1; row 0 only
                    // supplies the starting time and stress, and its ratio column is never set.
                    double gStarUndamaged = GetGStarUndamaged(resultsMatrix);

                    if (!gStarUndamaged.IsZeroish())
                    {
                        double previousGStar = 0;
                        double previousTime = resultsMatrix.GetDouble(VariableConstants.ZoneTimeSeconds, 0);
                        double intensity = 0.0;
                        double maxStress = resultsMatrix.GetDouble(VariableConstants.OscillatoryStress, 0);

                        for (int i = 1; i < resultsMatrix.PointCount; ++i)
                        {
                            double gStarRatio = resultsMatrix.GetDouble(VariableConstants.GStar, i) / gStarUndamaged;
                            resultsMatrix.SetValue(AsphaltVariableConstants.AsphaltGStarRatio, i, gStarRatio, FromExperiment.No);

                            double stress = resultsMatrix.GetDouble(VariableConstants.OscillatoryStress, i);
                            if (stress > maxStress)
                            {
                                maxStress = stress;
                                GStarRatioAtMaxStress = gStarRatio;
                            }

                            double time = resultsMatrix.GetDouble(VariableConstants.ZoneTimeSeconds, i);

                            // Increments need the previous row's ratio and time, so they start at
                            // row 2.
                            if (i > 1)
                            {
                                double percentAmplitude = resultsMatrix.GetDouble(VariableConstants.OscillatoryStrain, i) * 100.0;
                                // If the ratio rose since the previous row, the base is negative
                                // and Math.Pow with a fractional exponent returns NaN, so that
                                // increment is skipped and intensity carries over unchanged.
                                double di = Math.Pow(Math.PI * percentAmplitude * percentAmplitude * (previousGStar - gStarRatio), Alpha / (1.0 + Alpha));

                                if (!Double.IsNaN(di))
                                {
                                    double value = di * Math.Pow(time - previousTime, 1.0 / (1.0 + Alpha));
                                    intensity += value;
                                }

                                resultsMatrix.SetValue(AsphaltVariableConstants.AsphaltDamageIntensity, i, intensity, FromExperiment.No);

                                // Only points with accumulated intensity of at least 10 enter the
                                // fit of log10(1 − ratio) against log10(intensity).
                                if (intensity >= 10.0)
                                {
                                    double damage = Math.Log10(1.0 - gStarRatio);
                                    double logIntensity = Math.Log10(intensity);
                                    fit.AddPoint(logIntensity, damage);
                                }
                            }

                            previousTime = time;
                            previousGStar = gStarRatio;
                        }

                        ResultsModified = true;

                        // At least three points are required; 10 raised to Yield undoes the log10
                        // of the fit to give C1.
                        if (fit.PointCount > 2)
                        {
                            C1 = Math.Pow(10.0, fit.Yield);
                            C2 = fit.Slope;
                        }
                    }
                }
            }

            // True only when both coefficients were set by the fit.
            return !Double.IsNaN(C1) && !Double.IsNaN(C2);
        }

        private void CalculateFatigueModel()
        {
            if (!Double.IsNaN(C1))
            {
                // gStarRatioTo solves 1 − GStarRatioAtMaxStress = C1·D^C2 for D; e.g. with Alpha =
                // 2 and C2 = 0.5 the multiplier is 1 + 0.5·2 = 2 and B is 4.
                double multiplier = 1.0 + (1.0 - C2) * Alpha;
                double gStarRatioTo = Math.Pow((1.0 - GStarRatioAtMaxStress) / C1, 1.0 / C2);

                A = 10.0 * Math.Pow(gStarRatioTo, multiplier) / (multiplier * Math.Pow(Math.PI * C1 * C2, Alpha));
                B = 2.0 * Alpha;
            }
            else
            {
                A = double.NaN;
                B = double.NaN;
            }
        }

        #endregion

        #region Static methods

        private static double GetGStarUndamaged(ResultsMatrix resultsMatrix)
        {
            // Row 1 of the amplitude-sweep matrix is the undamaged reference used by both the
            // damage calculation and GetGStarUndamaged.
            return resultsMatrix.GetDouble(VariableConstants.GStar, 1);
        }

        private static double LasTestFatigueCalculation(double percentStrain, double a, double b)
        {
            return a * Math.Pow(percentStrain, -b);
        }

        private static void GetTestTemperature(IResultsDoc document, ScalarHelper scalars)
        {
            // The temperature is read from zone 0's scalars and stored as a formatted string;
            // nothing is written if that scalar is absent.
            if (document.Results.Count > 0 && document.Results[0].ScalarPool.ContainsScalar(ScalarIds.Temperature))
            {
                double temperature = document.Results[0].ScalarPool[ScalarIds.Temperature].GetDouble();
                scalars.SetString(AsphaltScalarIds.AsphaltTestTemperatureValue, AsphaltVariableSupport.Instance.FormatValueOnly(temperature, ScalarIds.Temperature));
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Scalars this analysis writes that IsScalarForTest reports; the user strain and test
        /// temperature scalars are not in the list.
        /// </summary>
        private static readonly List<Guid> LasTestScalars = new List<Guid>()
        {
            AsphaltScalarIds.AsphaltFatigueModelAlpha,
            AsphaltScalarIds.AsphaltFatigueModelParameterA,
            AsphaltScalarIds.AsphaltFatigueModelParameterB,
            AsphaltScalarIds.AsphaltFatiguePerformanceParameter2Point5,
            AsphaltScalarIds.AsphaltFatiguePerformanceParameter5,
            AsphaltScalarIds.AsphaltFatiguePerformanceParameterUser
        };

        #endregion
    }
}
