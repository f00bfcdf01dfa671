/*
 * Measures thixotropy as the area between an up-ramp and a down-ramp of stress against rate, held
 * as zones of one results file. DoAnalysis reads the input zone's end points and searches the file
 * for the nearest partner zone that meets it at the peak. It integrates both zones with
 * AreaUnderCurve, using CheckZone to test zone ends. Raw and normalized results go to the two
 * output parameters, which stay NaN when no partner is found.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class ThixotropyStep : RheologyWizardStep
    {
        #region Constants

        private const int ThixotropyIndex = 0;
        private const int NormalizedThixotropyIndex = 1;

        #endregion

        #region Members

        /// <summary>
        /// Reset to NaN on each DoAnalysis run; they stay NaN when the file or a partner zone is
        /// missing.
        /// </summary>
        private double _thixotropy = double.NaN;
        private double _normalizedThixotropy = double.NaN;

        #endregion

        #region Construction

        public ThixotropyStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        #endregion

        #region Private Stuff

        protected override void DoAnalysis()
        {
            _thixotropy = double.NaN;
            _normalizedThixotropy = double.NaN;
            Guid rateVariable = MatrixInputData.Variables[0];
            Guid stressVariable = MatrixInputData.Variables[1];
            IResultsZone zone = MatrixInputData.InputZone;

            // All zone and file reads happen inside the transaction opened on the input zone,
            // which is disposed at the end of the block.
            using (Transaction.On(zone))
            {
                IResultsFile file = zone.File;

                if (file != null)
                {
                    int firstPointIndex = 0;
                    int lastPointIndex = zone.Matrix.PointCount - 1;
                    int zoneIndex = file.IndexOf(zone);
                    bool foundZone = false;
                    bool hasZoneTime;
                    int logicIndex = 0;
                    double firstRate = zone.Matrix.GetDouble(rateVariable, firstPointIndex);
                    double lastRate = zone.Matrix.GetDouble(rateVariable, lastPointIndex);
                    double firstStress = zone.Matrix.GetDouble(stressVariable, firstPointIndex);
                    double lastStress = zone.Matrix.GetDouble(stressVariable, lastPointIndex);
                    // The larger end value marks the peak. A rate that falls from the first to the
                    // last point marks the input as the down ramp.
                    double highRate = Math.Max(firstRate, lastRate);
                    double highStress = Math.Max(firstStress, lastStress);
                    bool isDownLogic = firstRate > lastRate;
                    bool controlledRate = false;

                    // A partner must meet the peak at its other end: for a down-ramp input, the
                    // partner's last point matches the peak and its first does not, and the
                    // reverse holds for an up-ramp input. Zones after the input are tried first,
                    // then zones before it, nearest first in each direction. Because && stops
                    // early, controlledRate keeps the second call's result for the matching zone.
                    for (int index = zoneIndex + 1; index < file.Count && !foundZone; index++)
                    {
                        foundZone = !CheckZone(file[index], highRate, highStress, !isDownLogic, out controlledRate) && CheckZone(file[index], highRate, highStress, isDownLogic, out controlledRate);

                        if (foundZone)
                        {
                            logicIndex = index;
                        }
                    }

                    if (!foundZone)
                    {
                        for (int index = zoneIndex - 1; index >= 0 && !foundZone; index--)
                        {
                            foundZone = !CheckZone(file[index], highRate, highStress, !isDownLogic, out controlledRate) && CheckZone(file[index], highRate, highStress, isDownLogic, out controlledRate);

                            if (foundZone)
                            {
                                logicIndex = index;
                            }
                        }
                    }

                    if (foundZone)
                    {
                        double maxRate = double.NegativeInfinity, maxStress = double.NegativeInfinity, maxTimeFirst = double.NegativeInfinity, maxTimeSecond = double.NegativeInfinity;

                        hasZoneTime = file[zoneIndex].Matrix.ContainsVariable(VariableConstants.ZoneTimeSeconds) && file[logicIndex].Matrix.ContainsVariable(VariableConstants.ZoneTimeSeconds);
                        // Both AreaUnderCurve calls share maxRate and maxStress, so these end up
                        // as the largest rate and stress across both zones.
                        double thix = AreaUnderCurve(file[zoneIndex], isDownLogic, controlledRate, ref maxRate, ref maxStress);

                        if (hasZoneTime)
                        {
                            // Each max time is the larger of the first and last ZoneTimeSeconds
                            // values of its zone.
                            double firstTime = file[zoneIndex].Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, 0);
                            double lastTime = file[zoneIndex].Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, file[zoneIndex].Matrix.PointCount - 1);
                            maxTimeFirst = Math.Max(firstTime, lastTime);
                        }

                        // The partner gets the opposite direction flag, so both zones are walked
                        // from their low end toward the peak.
                        thix -= AreaUnderCurve(file[logicIndex], !isDownLogic, controlledRate, ref maxRate, ref maxStress);

                        if (hasZoneTime)
                        {
                            double firstTime = file[logicIndex].Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, 0);
                            double lastTime = file[logicIndex].Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, file[logicIndex].Matrix.PointCount - 1);
                            maxTimeSecond = Math.Max(firstTime, lastTime);
                        }

                        // Input minus partner is down minus up when the input is the down ramp.
                        // The sign flip therefore makes the result the up-ramp area minus the
                        // down-ramp area in either case.
                        if (isDownLogic)
                        {
                            thix = -thix;
                        }

                        _thixotropy = thix;

                        if (hasZoneTime)
                        {
                            // Divides by peak stress times peak rate, and also by the mean of the
                            // two max times when both zones have ZoneTimeSeconds. For example,
                            // thix 200, maxStress 50, maxRate 100 and times of 30 and 30 give
                            // 200/150000 ≈ 0.00133.
                            _normalizedThixotropy = thix / (maxStress * maxRate * (maxTimeFirst + maxTimeSecond) / 2.0);
                        }
                        else
                        {
                            _normalizedThixotropy = thix / (maxStress * maxRate);
                        }
                    }
                }
            }

            OutputParameters[ThixotropyIndex].Value = _thixotropy;
            OutputParameters[NormalizedThixotropyIndex].Value = _normalizedThixotropy;
        }

        public override void GenerateTheoreticalCurve()
        {
            // Puts one marker at the middle row of matrix, such as row 3 of 7.
            int middleIndex = matrix.RowCount / 2;
            double x = matrix[middleIndex, 0];
            double y = matrix[middleIndex, 1];
            outputMatrix.RowCount = 1;
            outputMatrix[0, 0] = x;
            outputMatrix[0, 1] = y;
        }

        public override bool SupportsPointValues
        {
            get
            {
                return false;
            }
        }

        internal override bool SupportsParameterAdjust
        {
            get
            {
                return false;
            }
        }

        internal override bool SupportsLimitAdjust
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Tests one end of a zone against the peak: the last point when isDown is true, otherwise
        /// the first. Whichever variable has the smaller relative distance from its peak decides,
        /// and that distance must be under 10%. For example, peak rate 100 and stress 50 with an
        /// end at rate 98, stress 40 give 0.02 against 0.2, so the zone matches with controlledRate
        /// true. Ties, zones lacking either variable, and a variable whose peak is zero (infinite
        /// or NaN delta) do not decide a match.
        /// </summary>
        private bool CheckZone(IResultsZone zone, double highRate, double highStress, bool isDown, out bool controlledRate)
        {
            bool found = false;
            controlledRate = false;
            int pointCount = zone.Matrix.PointCount;
            Guid rateVariable = MatrixInputData.Variables[0];
            Guid stressVariable = MatrixInputData.Variables[1];

            if (zone.Matrix.ContainsVariable(rateVariable) && zone.Matrix.ContainsVariable(stressVariable))
            {
                double rate = zone.Matrix.GetDouble(rateVariable, isDown ? pointCount - 1 : 0);
                double stress = zone.Matrix.GetDouble(stressVariable, isDown ? pointCount - 1 : 0);
                double rateDelta = Math.Abs((rate - highRate) / highRate);
                double stressDelta = Math.Abs((stress - highStress) / highStress);

                if (rateDelta < stressDelta && rateDelta < 0.1)
                {
                    found = true;
                    controlledRate = true;
                }
                else if (stressDelta < rateDelta && stressDelta < 0.1)
                {
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Applies the trapezoid rule along the zone from the end chosen by isDown. Rate-controlled
        /// zones add stress·d(rate); otherwise rate·d(stress) is subtracted. The previous point
        /// starts at (0, 0), so the first step runs from the origin: points (10, 5) and (20, 8)
        /// with controlledRate give 10·5/2 + 10·13/2 = 90. The loop also raises maxRate and
        /// maxStress to any larger value it meets.
        /// </summary>
        private double AreaUnderCurve(IResultsZone zone, bool isDown, bool controlledRate, ref double maxRate, ref double maxStress)
        {
            Guid rateVariable = MatrixInputData.Variables[0];
            Guid stressVariable = MatrixInputData.Variables[1];
            double area = 0.0;
            double previousRate = 0.0;
            double previousStress = 0.0;
            int pointCount = zone.Matrix.PointCount;
            int firstPoint = isDown ? pointCount - 1 : 0;
            int endPoint = isDown ? -1 : pointCount;
            int step = isDown ? -1 : 1;

            for (int i = firstPoint; i != endPoint; i += step)
            {
                double rate = zone.Matrix.GetDouble(rateVariable, i);
                double stress = zone.Matrix.GetDouble(stressVariable, i);

                if (rate > maxRate)
                {
                    maxRate = rate;
                }

                if (stress > maxStress)
                {
                    maxStress = stress;
                }

                if (controlledRate)
                {
                    area += (rate - previousRate) * (stress + previousStress) / 2.0;
                }
                else
                {
                    area -= (stress - previousStress) * (rate + previousRate) / 2.0;
                }

                previousRate = rate;
                previousStress = stress;
            }

            return area;
        }

        #endregion
    }
}
