/*
 * Adjusts the commanded torque point by point so the measured displacement stays inside a window
 * read from the procedure's scalars when the handler is made. The window is given as displacement,
 * strain or percent strain and is converted to displacement at the current gap. Each BeforePoint
 * call compares the latest displacement with the window and scales CommandedTorque up or down.
 * Each change is limited per point by the auto strain adjust percentage and overall by the
 * procedure's torque limits. Instrument must be set before a strain or percent-strain window is
 * converted, and torqueChanged and CommandedTorque carry the result back.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using ReturnType = CalroVex.InstrumentARComms.ActualCommsError;

namespace CalroVex.Rheology.AR.InstrumentAR.Conditioning
{
    internal sealed class AutoStressAdjustHandler : IRunTrailItem
    {
        private readonly double _minDisplacement;
        private readonly double _maxDisplacement;
        private readonly double _minStrain;
        private readonly double _maxStrain;
        private readonly double _minPercentStrain;
        private readonly double _maxPercentStrain;
        private readonly double _autoStrainAdjust;
        private readonly double _minTorque;
        private readonly double _maxTorque;

        private readonly double _maxStrainFactor;
        private readonly int _controlledStrainVariable;

        public AutoStressAdjustHandler(ScalarPool scalarPool)
        {
            _minDisplacement = ((SuperValue)scalarPool[ARScalarIds.ArProcedureMinDisplacement]).GetDouble();
            _maxDisplacement = ((SuperValue)scalarPool[ARScalarIds.ArProcedureMaxDisplacement]).GetDouble();
            _minStrain = ((SuperValue)scalarPool[ARScalarIds.ArProcedureMinStrain]).GetDouble();
            _maxStrain = ((SuperValue)scalarPool[ARScalarIds.ArProcedureMaxStrain]).GetDouble();
            _minPercentStrain = ((SuperValue)scalarPool[ARScalarIds.ArProcedureMinStrainPercent]).GetDouble();
            _maxPercentStrain = ((SuperValue)scalarPool[ARScalarIds.ArProcedureMaxStrainPercent]).GetDouble();
            _autoStrainAdjust = ((SuperValue)scalarPool[ARScalarIds.ArProcedureAutoStrainAdjust]).GetDouble();
            _minTorque = ((SuperValue)scalarPool[RheologyScalarIds.ProcedureMinTorque]).GetDouble();
            _maxTorque = ((SuperValue)scalarPool[RheologyScalarIds.ProcedureMaxTorque]).GetDouble();
            // The per-point limit on scaling: an auto strain adjust of 20 gives 20 / 100 + 1 =
            // 1.2, so torque can rise by at most 20% per point and fall to no less than 1 / 1.2 of
            // its value.
            _maxStrainFactor = _autoStrainAdjust / 100.0 + 1;
            _controlledStrainVariable = ((SuperValue)scalarPool[ARScalarIds.ARProcedureControlledStrainVariable]).GetInt();
            // NaN marks that no torque has been recorded yet; the first BeforePoint call fills it
            // in.
            CommandedTorque = double.NaN;
        }

        #region Implementation of IRunTrailItem
        public ArInstrument Instrument { get; set; }

        /// <summary>
        /// Needs to be in sync with the parameters that the instrument is commanded to on the last point
        /// </summary>
        public double CommandedTorque { get; set; }

        public bool TorqueAdjusted { get; set; }

        public ProcedureType ProcedureType => ProcedureType.LimitGroup;
        public int RampType => (int)ArRampType.NoControl;
        public int AccessoryType => (int)ArAccessoryType.None;
        public bool Enabled { get; set; }
        #endregion

        /// <summary>
        /// Picks the lower bound by the controlled strain variable: 0 uses the stored displacement
        /// directly, 1 converts strain, and any other value converts percent strain at the given
        /// gap.
        /// </summary>
        private double GetMinDisplacement(double gap)
        {
            if (_controlledStrainVariable == 0)
            {
                return _minDisplacement;
            }
            else if (_controlledStrainVariable == 1)
            {
                return Instrument.StrainToDisplacement(_minStrain, new GapValue(gap));
            }
            else
            {
                return Instrument.PercentStrainToDisplacement(_minPercentStrain, new GapValue(gap));
            }
        }

        /// <summary>
        /// Upper bound, chosen the same way as in GetMinDisplacement.
        /// </summary>
        private double GetMaxDisplacement(double gap)
        {
            if (_controlledStrainVariable == 0)
            {
                return _maxDisplacement;
            }
            else if (_controlledStrainVariable == 1)
            {
                return Instrument.StrainToDisplacement(_maxStrain, new GapValue(gap));
            }
            else
            {
                return Instrument.PercentStrainToDisplacement(_maxPercentStrain, new GapValue(gap));
            }
        }

        public ReturnType BeforePoint(int pointNumber, ProcedureStep step, double torque, double displacement, double gap, out bool torqueChanged)
        {
            torqueChanged = false;
            // The first call only records the torque the step commanded, giving later calls a base
            // to scale from.
            if (double.IsNaN(CommandedTorque))
            {
                CommandedTorque = torque;
            }
            else
            {
                // Skipped when the handler is disabled, when no displacement was measured, or on
                // point 0.
                if (Enabled && !double.IsNaN(displacement) && pointNumber > 0)
                {//Because the Torque value returned for the first point is commanded and not yet equalibrated, don't change on the first point
                    CheckParameter.ForNaN(CommandedTorque, "The CommandedTorque must be set by the step before calling BeforePoint before the second point");
                    var maxStrainFactor = _maxStrainFactor;
                    double minDisplacement = GetMinDisplacement(gap);
                    double maxDisplacement = GetMaxDisplacement(gap);

                    if (DoubleRange.ValueLessThanOrEqual(displacement, minDisplacement))
                    {
                        // Raises torque by the shortfall ratio. With a minimum of 1.0 and a
                        // displacement of 0.5 the factor is 2, which is cut to 1.2, so a torque of
                        // 100 becomes 120, then is held at _maxTorque if that is lower. A
                        // displacement of zero with a positive minimum gives an infinite ratio,
                        // which the cap also reduces to the factor.
                        var adjustmentFactor = minDisplacement / displacement;
                        adjustmentFactor = Math.Min(adjustmentFactor, maxStrainFactor);
                        var newTorque = adjustmentFactor * CommandedTorque;
                        TorqueAdjusted = true;
                        torqueChanged = true;
                        CommandedTorque = Math.Min(newTorque, _maxTorque);
                    }
                    else if (DoubleRange.ValueGreaterThanOrEqual(displacement, maxDisplacement))
                    {
                        // Lowers torque by the overshoot ratio, floored at the inverse factor.
                        // With a maximum of 1.0 and a displacement of 2.0, the ratio 0.5 is raised
                        // to 1 / 1.2 ≈ 0.833, so 100 becomes about 83.3, and the result never
                        // drops below _minTorque.
                        maxStrainFactor = 1.0 / maxStrainFactor;
                        var adjustmentFactor = maxDisplacement / displacement;
                        adjustmentFactor = Math.Max(adjustmentFactor, maxStrainFactor);
                        var newTorque = CommandedTorque * adjustmentFactor;
                        TorqueAdjusted = true;
                        torqueChanged = true;
                        CommandedTorque = Math.Max(newTorque, _minTorque);
                    }
                }
            }
            // Every path reports no error; the outcome is carried in torqueChanged and
            // CommandedTorque.
            return ReturnType.NoError;
        }

        public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
        {
            return true;
            //Does not add a variable
        }

        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            return new List<DataConfigurationToVariable>();
        }

        /// <summary>
        /// The step and experiment hooks do nothing and report no error.
        /// </summary>
        public ReturnType BeforeStep(ProcedureStep step) => ReturnType.NoError;
        public ReturnType AfterStep(ProcedureStep step) => ReturnType.NoError;
        public ReturnType AfterExperiement(IProcedure procedure) => ReturnType.NoError;
        
    }
}
