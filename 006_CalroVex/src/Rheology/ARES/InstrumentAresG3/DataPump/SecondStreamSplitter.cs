/*
 * Splits the data of a secondary results file into new zones appended to the primary file, one
 * zone per usable row of the matching primary zone. SplitZones pairs each non-empty secondary zone
 * with the first primary zone of equal step index, inside transactions on both files, and then
 * hands each pair to ProcessDualStreamPair. For each pair, a sweep variable is chosen from the
 * primary zone's procedure and ramp type. buildSplitRangeEx then yields a start row and an end
 * time for each primary row, and CopyToNewZone copies that slice of secondary rows into a freshly
 * inserted zone. All pairs are collected before any zone is inserted, so the scan over the primary
 * file never meets the inserted zones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.StepRampType;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using TartSweepControlType = CalroVex.CommonComponents.InstrumentAresG3.TartSweepControlType;
using UserLevel = CalroVex.Utils.UserLevels;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal class SecondStreamSplitter
    {
        internal static void SplitZones(IResultsFile primary, IResultsFile secondary)
        {
            var zonePairs = new List<(IResultsZone primary, IResultsZone second)>();

            using (Transaction.On(primary))
            using (Transaction.On(secondary))
            {
                // Secondary zones with no points are skipped. A secondary zone whose step index
                // matches no primary zone yields no pair and adds nothing.
                foreach (var zs in secondary
                    .Where(z => z.Matrix.PointCount > 0))
                {
                    var stepIndex = zs.StepIndex;

                    foreach (var zp in primary)
                    {
                        if (zp.StepIndex == stepIndex)
                        {
                            zonePairs.Add((zp, zs));
                            // Only the first primary zone with this step index is paired.
                            break;
                        }
                    }
                }

                foreach (var (zp, zs) in zonePairs)
                {
                    ProcessDualStreamPair(primary, zp, zs);
                }
            }
        }

        private static void ProcessDualStreamPair(IResultsFile primaryFile, IResultsZone primaryZone, IResultsZone secondaryZone)
        {
            var isOSP = primaryZone.ProcedureType == ProcedureType.OrthogonalSuperpositionSweep;

            // An orthogonal superposition sweep always gets the Oscillation ramp type. Any other
            // procedure keeps the secondary zone's own ramp type.
            var stepRampType = (StepRampType)(isOSP ? (int)StepRampType.Oscillation : secondaryZone.RampType);

            // At user levels up to Independent, a full copy of the secondary zone is appended
            // before the split zones, with stepRampType as its ramp type.
            var isIndependent = MainApp.App.UserLevel <= UserLevel.Independent;

            if (isIndependent)
            {
                var zr = primaryFile
                    .InsertZone(primaryFile.Count, secondaryZone.ProcedureType
                        , AddDefaultVariables.No
                        , FromExperiment.Yes
                        , false
                        , false
                        , true
                        , true);

                zr.CopyFrom(secondaryZone);

                zr.RampType = (int)stepRampType;

                zr.Matrix.AddAvailableCalculatedVariables();
            }

            // Stays Guid.Empty for procedures that are neither sweep kind. Whenever the primary
            // matrix lacks the chosen id, experiment time is used instead, as the check below
            // shows.
            var sweepVarId = Guid.Empty;

            if (primaryZone.ProcedureType == ProcedureType.OscillationSweep)
            {
                var rt = (OscillationRampType)primaryZone.RampType;

                sweepVarId = getSweepOscVariable(primaryZone, rt, stepRampType);
            }
            else if (primaryZone.ProcedureType  == ProcedureType.OrthogonalSuperpositionSweep)
            {
                var rt = (OrthogonalOscRampType)primaryZone.RampType;

                sweepVarId = getSweepOSPVariable(primaryZone, rt);
            }
             

            if (!primaryZone.Matrix.ContainsVariable(sweepVarId))
            {
                sweepVarId = VariableConstants.ExperimentTimeSeconds;
            }

            var rmSecondary = secondaryZone.Matrix;

            var varIds = rmSecondary.GetVariables();

            var variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            var sweepVar = VariablesManager.Instance.FindVariable(sweepVarId);

            // These units are appended to zone names, straight after the formatted value with no
            // space.
            var sweepVarUnits =  sweepVar.GetCurrentUnits(variablePreferences);

            // One new zone is built per tuple, in primary-row order.
            foreach (var (frequency, correlateVarVal, startPoint, endTime) in buildSplitRangeEx(sweepVarId, primaryZone.Matrix))
            {
                string zoneName;

                var correlateVarStr = formatZoneVariable(sweepVarId, correlateVarVal);

                // A fatigue-cycle sweep on zone "Z" is named "Z [Cycle <value>]". Any other sweep
                // is named "Z [<value><units>]".
                if (sweepVarId == TartVariableConstants.FatigueCycles)
                    zoneName = $"{primaryZone.Name} [{"Cycle"} {correlateVarStr}]";
                else 
                    zoneName = $"{primaryZone.Name} [{correlateVarStr}{sweepVarUnits}]";
                
                int timeIndex = rmSecondary.GetVariableIndex(VariableConstants.TimeSeconds);

                bool startedCopy = false;

                // Finds the first secondary row from startPoint whose time reaches endTime, and
                // ends the slice one row before it, but never before startPoint. For example, with
                // startPoint 10 and the first such row at 15, rows 10–14 are copied. If that row
                // is 10 itself, Math.Max(10, 9) gives 10, and a single row is copied.
                for (int i = startPoint; i < rmSecondary.PointCount; i++)
                {
                    if (rmSecondary.GetDouble(timeIndex, i) >= endTime)
                    {
                        CopyToNewZone(primaryFile, secondaryZone
                            , isOSP, zoneName, varIds
                            , frequency, correlateVarVal, startPoint, Math.Max(startPoint, i - 1));

                        startedCopy = true;

                        break;
                    }
                }

                /*
                If we never triggered a run into new zone above then we are at the end 
                of the primaryZone so add the rest of the data.
                */
                if (!startedCopy)
                {
                    int EndPoint = rmSecondary.PointCount - 1;

                    CopyToNewZone(primaryFile, secondaryZone
                        , isOSP, zoneName, varIds
                        , frequency, correlateVarVal, startPoint, EndPoint);
                }
            }
        }

        /// <summary>
        /// Lazily yields one tuple for each primary row whose correlation-start index and time are
        /// both non-negative. Each tuple holds that row's angular frequency, its sweep-variable
        /// value, the start index into the secondary matrix, and its time as the slice end. A row
        /// with a negative value in either column produces no zone.
        /// </summary>
        static IEnumerable<(double freq, double sweepVar, int index, double time)> buildSplitRangeEx(
            Guid sweepVarId
            , ResultsMatrix rmPrimary
        )
        {
            var oscPts = rmPrimary.PointCount;

            var iStart = rmPrimary.GetVariableIndex(TartVariableConstants.CorrelationStart);

            var iEndTime = rmPrimary.GetVariableIndex(VariableConstants.TimeSeconds);

            var iSwpVarInd = rmPrimary.GetVariableIndex(sweepVarId);

            var iFreqVarInd = rmPrimary.GetVariableIndex(VariableConstants.AngularFrequency);

            for (int i = 0; i < oscPts; i++)
            {
                var startIndex = rmPrimary.GetInt(iStart, i);

                var endTime = rmPrimary.GetDouble(iEndTime, i);

                if (startIndex >= 0 && endTime >= 0)
                {
                    yield return  (
                        rmPrimary.GetDouble(iFreqVarInd, i)
                        , rmPrimary.GetDouble(iSwpVarInd, i) 
                        , startIndex
                        , endTime
                    );
                }
            }
        }

        
        /// <summary>
        /// Appends a zone with the source procedure and ramp type, and stores the frequency as a
        /// main-bucket scalar. It then adds every listed source column with its storage type and
        /// copies rows startPoint through EndPoint, inclusive, into rows 0 onward.
        /// </summary>
        static void CopyToNewZone(
            IResultsFile dest
            , IResultsZone srcZone
            , bool isOsp
            , string zoneName
            , List<Guid> varIds
            , double frequency
            , double sweepVar
            , int startPoint
            , int EndPoint
        )
        {
            var zone = dest.InsertZone(dest.Count
                , srcZone.ProcedureType
                , AddDefaultVariables.No
                , FromExperiment.Yes
                , false
                , false
                , true
                , true);

            zone.RampType = srcZone.RampType;
            
            // An OSP ramp type on an orthogonal superposition zone is stored as Oscillation, the
            // same as the full copy made in ProcessDualStreamPair.
            if (isOsp && zone.RampType == (int)StepRampType.OSP)
                zone.RampType = (int)StepRampType.Oscillation;

            zone.Name = zoneName;

            var rmDest = zone.Matrix;

            var scorners = zone.ScalarPool.MainBucket;

            // The scalar is added to the bucket before the indexer below reads it.
            scorners.Add(RheologyScalarIds.ProcedureAngularFrequency);

            scorners[RheologyScalarIds.ProcedureAngularFrequency].SetNumericValue(frequency);

            foreach (var id in varIds)
            {
                var rmSource = srcZone.Matrix;

                rmDest.AddVariable(id, rmSource.GetColumnStorageType(id));
            }

            var dst = 0;

            // Rows are allocated up front. For example, startPoint 10 and EndPoint 14 give 5 rows,
            // filled as dst 0 through 4.
            var pointsCount = EndPoint - startPoint + 1;

            rmDest.AddPoint(pointsCount);

            for (int i = startPoint; i <= EndPoint; i++)
            {
                try
                {
                    rmDest.CopyPointFrom(srcZone.Matrix, i, dst++, varIds);
                }
                catch ( Exception)
                {
                    throw;
                }
            }
             
            // The run start time is read from the first copied row, so it is taken only after the
            // copy loop.
            var time0 = zone.Matrix.GetDouble(VariableConstants.TimeSeconds, 0);

            scorners[ScalarIds.RunTimeAtStart].SetValue(time0);

            // Zone time is dropped from the copied columns before AddAvailableCalculatedVariables
            // runs on what remains.
            rmDest.RemoveVariable(VariableConstants.ZoneTimeSeconds);

            zone.Matrix.AddAvailableCalculatedVariables();
        }

        /// <summary>
        /// Maps an oscillation ramp type to the variable that labels the split zones. For strain
        /// ramps, displacement control found in the instrument events selects displacement.
        /// Otherwise strain is used when the matrix has it, and displacement when it does not. When
        /// stepRampType is OSP, the axial or extensional variants are used. Ramp types not listed
        /// fall back to angular frequency.
        /// </summary>
        static Guid getSweepOscVariable(IResultsZone primaryZone, OscillationRampType srcRampType, StepRampType stepRampType)
        {
            var isOscShear = stepRampType == StepRampType.OSP;

            if (srcRampType == OscillationRampType.Frequency)
            {
                return VariableConstants.AngularFrequency;
            }
            else if (srcRampType == OscillationRampType.Strain)
            {
                var rm = primaryZone.Matrix;

                var varDisplacementId = isOscShear ? RheologyVariableConstants.OscAxialDisp : VariableConstants.OscillatoryDisplacement;

                var control = getControlVariable(primaryZone);

                bool isDispCtrlSweep = control == (int)TartSweepControlType.DisplacementControl;

                if (isDispCtrlSweep)
                    return varDisplacementId;

                var varStrainId = isOscShear ? VariableConstants.ExtensionalOscillatoryStrain : VariableConstants.OscillatoryStrain;

                if (rm.ContainsVariable(varStrainId))
                    return varStrainId;

                return varDisplacementId;
            }
            else if (srcRampType == OscillationRampType.Time)
            {
                return VariableConstants.ExperimentTimeSeconds;
            }
            else if (srcRampType == OscillationRampType.Temperature)
            {
                return VariableConstants.Temperature;
            }
            else if (srcRampType == OscillationRampType.ExtensionalTemperature)
            {
                return VariableConstants.Temperature;
            }
            else if (srcRampType == OscillationRampType.Cycle)
            {
                return TartVariableConstants.FatigueCycles;
            }

            return VariableConstants.AngularFrequency;
        }

        /// <summary>
        /// Maps an orthogonal superposition ramp type to the label variable, treating the primary
        /// and orthogonal variants alike. Strain ramps pick displacement under displacement
        /// control. Otherwise they pick percent strain if present, then strain, then displacement.
        /// Ramp types not listed fall back to angular frequency.
        /// </summary>
        static Guid getSweepOSPVariable(IResultsZone primaryZone, OrthogonalOscRampType srcRampType)
        {
            if (srcRampType == OrthogonalOscRampType.FrequencyPrimary
                || srcRampType == OrthogonalOscRampType.FrequencyOrthogonal)
            {
                return VariableConstants.AngularFrequency;
            }
            else if (srcRampType == OrthogonalOscRampType.StrainPrimary
                || srcRampType == OrthogonalOscRampType.StrainOrthogonal)
            {
                var rm = primaryZone.Matrix;

                var control = getControlVariable(primaryZone);

                bool isDispCtrlSweep = control == (int)TartSweepControlType.DisplacementControl;

                if (isDispCtrlSweep)
                    return VariableConstants.OscillatoryDisplacement;

                if (rm.ContainsVariable(VariableConstants.OscillatoryPercentStrain))
                    return VariableConstants.OscillatoryPercentStrain;

                if (rm.ContainsVariable(VariableConstants.OscillatoryStrain))
                    return VariableConstants.OscillatoryStrain;

                return VariableConstants.OscillatoryDisplacement;
            }
            else if (srcRampType == OrthogonalOscRampType.TimePrimary
                || srcRampType == OrthogonalOscRampType.TimeOrthogonal)
            {
                return VariableConstants.ExperimentTimeSeconds;
            }
            else if (srcRampType == OrthogonalOscRampType.TemperaturePrimary
                     || srcRampType == OrthogonalOscRampType.TemperatureOrthogonal)
            {
                return VariableConstants.Temperature;
            }
            else if (srcRampType == OrthogonalOscRampType.PhaseAnglePrimary
                     || srcRampType == OrthogonalOscRampType.TemperatureOrthogonal)
            {
                return VariableConstants.Temperature;
            }

            return VariableConstants.AngularFrequency;
        }

        /// <summary>
        /// Scans the instrument events in order for event id 12202 and parses the last
        /// space-separated word of its description as an int. For example, "a b 2" gives 2. The
        /// first successful parse stops the scan. The result is 0 when no event matches or no
        /// description parses, because a failed TryParse sets control back to 0.
        /// </summary>
        private static int getControlVariable(IResultsZone rz)
        {
            var control = 0;

            var eventMatrix = rz.InstrumentEvents;

            var pointCount = eventMatrix.PointCount;

            for (int row = 0; row < pointCount; row++)
            {
                var eid = eventMatrix.GetInt(VariableConstants.EventId, row);

                var desc = eventMatrix.GetString(VariableConstants.EventDescription, row);

                if (eid == 12202)
                {
                    var description = desc.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    if (description.Length > 0 && int.TryParse(description.Last(), out control))
                    {
                        break;
                    }
                }
            }

            return control;
        }

        /// <summary>
        /// Angular frequency is formatted as fixed-point with 3 as the precision argument.
        /// Displacement and every other variable use general format with 3, so the last two
        /// branches make the same call.
        /// </summary>
        static string formatZoneVariable(Guid sweepVarId, double sweepVar)
        {
            var variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            var varPointMgr = VariablesManager.Instance;

            var sweepVariable = varPointMgr.FindVariable(sweepVarId);

            if (sweepVarId == VariableConstants.AngularFrequency)
                return sweepVariable.Format(sweepVar, variablePreferences
                , null
                , DoubleFormatter.DoubleFormat.F
                , 3);
            else if (sweepVarId == VariableConstants.OscillatoryDisplacement)
                return sweepVariable.Format(sweepVar, variablePreferences
                , null
                , DoubleFormatter.DoubleFormat.G
                , 3);
            else
                return sweepVariable.Format(sweepVar, variablePreferences
                , null
                , DoubleFormatter.DoubleFormat.G
                , 3);
        }
    }
}
