
/*
 * Extends the Mercury DSC matrix calculator for coin cells with a heat flow normalized by the
 * cell's nominal capacity in mAh. The normalized variable is declared as depending on the primary
 * heat-flow column and the Sample, and it is added to the back-calculated list. For FastDsc and
 * CoinCellDsc procedures it is also added to the standard variables. CalcValue computes it lazily
 * through a cached forward calculation, and CalcFromValue converts an edit back into the primary
 * column. The capacity is cached in _nominalCapacityMahCache and reset to NaN by the zone-scalar
 * and sample change handlers, so the next calculation reads it again.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using System.IO;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.ThermalCommon;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.InstrumentTriosMercuryDSCCoinCell
{
    /// <summary>
    /// Results Matrix Calculator for MercuryDSC.
    /// </summary>
    public class ResultsMatrixCalculatorMercuryDscCoinCell : ResultsMatrixCalculatorMercuryDsc
    {
        // CoinCell MAH normalization methods
        #region CoinCell MAH methods

        // NaN means "not computed yet".
        private double _nominalCapacityMahCache = double.NaN;

        public ResultsMatrixCalculatorMercuryDscCoinCell(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Procedure and ramp type must be initialized before they are compared below.
            CheckProcedureAndRampTypeInitialized();

            // Realtime DSC with ramp type 28 gets a fixed default set: experiment time on axis
            // index 0 and the filtered primary heat flow on index 2.
            if (ProcedureType == InstrumentGeneral.ProcedureType.RealtimeDsc && RampType == 28)
            {
                GraphAxisDefaultsCollection coll = new GraphAxisDefaultsCollection();
                coll.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                coll.AddVariable(2, GetPrimaryHeatFlowFiltGuid());
                return coll;
            }

            return base.GetDefaultGraphVariables();
        }

        protected override void PopulateInstrumentVariablesRequiredBy()
        {
            // Base requirements are populated first, then the per-mAh dependency is added on top;
            // the primary column is resolved once, at this moment.
            base.PopulateInstrumentVariablesRequiredBy();

            // New forward-calc variable: mW/mAh. Its inputs are the primary heat flow
            // column plus the Sample.
            Guid primaryColumn = GetPrimaryHeatFlowColumnGuid();
            PopulateVariablesRequiredBy(
                ThermalVariableConstants.HeatFlowNormalizedPerMah,
                new Guid[] { primaryColumn, ResultsFileMonitorableObjects.Sample });

            // Include normalized mW/mAh variable in new files so it shows in the edit menu.
            if (!VariablesToBackCalculate.Contains(ThermalVariableConstants.HeatFlowNormalizedPerMah))
            {
                VariablesToBackCalculate.Add(ThermalVariableConstants.HeatFlowNormalizedPerMah);
            }
        }

        protected override void InitializeStandardVariables()
        {
            base.InitializeStandardVariables();

            // Other procedure types keep just the base standard list.
            if (ProcedureType != InstrumentGeneral.ProcedureType.FastDsc &&
                ProcedureType != InstrumentGeneral.ProcedureType.CoinCellDsc)
            {
                return;
            }

            if (!StandardVariables.Contains(ThermalVariableConstants.HeatFlowNormalizedPerMah))
            {
                StandardVariables.Add(ThermalVariableConstants.HeatFlowNormalizedPerMah);
            }
        }

        protected override void OnZoneScalarsChanged(object sender, SingleEventArgs e)
        {
            // Bust cache on CoinCell capacity change
            ScalarChangedEventArgs scalarEvent = e as ScalarChangedEventArgs;
            // Only the capacity scalar resets the cache; the base handler runs afterwards in every
            // case.
            if (scalarEvent != null && scalarEvent.ScalarId == ScalarIds.CoinCellCapacityMah)
            {
                _nominalCapacityMahCache = double.NaN;
            }

            base.OnZoneScalarsChanged(sender, e);
        }

        protected override void OnSampleChanged(object sender, SingleEventArgs e)
        {
            // Bust cache on CoinCellCapacityMah or CoinCellCapacityMahAtRun change
            ScalarChangedEventArgs scalarEvent = e as ScalarChangedEventArgs;
            if (scalarEvent != null)
            {
                // The sample path resets on either the nominal capacity or the at-run capacity
                // scalar.
                if (scalarEvent.ScalarId == ScalarIds.CoinCellCapacityMah ||
                    scalarEvent.ScalarId == ScalarIds.CoinCellCapacityMahAtRun)
                {
                    _nominalCapacityMahCache = double.NaN;
                }
            }

            base.OnSampleChanged(sender, e);
        }

        private double GetNominalCapacityMah()
        {
            // NaN means no cached value; any other value, including a non-positive result from a
            // failed lookup, is returned until a change event resets it.
            if (!double.IsNaN(_nominalCapacityMahCache))
            {
                return _nominalCapacityMahCache;
            }

            double mah = 0;

            // First source is the file's sample, when the file exposes one and it is a
            // SampleThermal; a null File yields no sample and leaves mah at 0.
            SampleThermal sample = ((InstrumentGeneral.IHasSample)Matrix.File)?.Sample as SampleThermal;
            if (sample != null)
            {
                mah = sample.NominalCapacityMah;
            }

            // Falls back to the zone's CoinCellCapacityMah scalar only when the sample value is
            // not positive after sanitizing, and only if the zone, its scalar pool and that scalar
            // all exist.
            if (CoinCellNominalMahHelper.Sanitize(mah) <= 0 &&
                Matrix.Zone != null && ((IHasScalars)Matrix.Zone).ScalarPool != null &&
                ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.CoinCellCapacityMah))
            {
                mah = ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.CoinCellCapacityMah]).GetDouble();
            }

            // Sanitize runs again because the scalar value has not passed through it; the
            // sanitized value is what gets cached.
            mah = CoinCellNominalMahHelper.Sanitize(mah);
            _nominalCapacityMahCache = mah;
            return mah;
        }

        private Guid GetPrimaryHeatFlowColumnGuid()
        {
            // The unfiltered HeatFlow column wins when it is present and not flagged
            // calculated-deleted; otherwise a filtered column is chosen.
            if (Matrix.ContainsVariable(VariableConstants.HeatFlow) &&
                !Matrix.GetColumnFlag(VariableConstants.HeatFlow, ResultsColumnStoredFlags.CalculatedDeleted))
            {
                return VariableConstants.HeatFlow;
            }
            return GetPrimaryHeatFlowFiltGuid();
        }

        private Guid GetPrimaryHeatFlowFiltGuid()
        {
            // Resolve to the sample's selected filt if present; otherwise fall back to
            // a visible filt; otherwise any filt.
            try
            {
                ScalarBucket bucket = ((IHasScalars)Matrix.File)?.ScalarPool?.MainBucket;

                // Maps the SelectHeatFlow scalar string to T1, T4 or T4P filtered; any other
                // parsed value keeps the T4 default, and a parse failure lands in the catch.
                if (bucket != null && bucket.Contains(ThermalScalarIds.SelectHeatFlow))
                {
                    MercuryHeatFlowType selected = (MercuryHeatFlowType)Enum.Parse(
                        typeof(MercuryHeatFlowType),
                        ((SuperValue)bucket[ThermalScalarIds.SelectHeatFlow]).GetString());

                    Guid preferred = ThermalVariableConstants.HeatFlowT4Filt;
                    if (selected == MercuryHeatFlowType.T1)
                        preferred = ThermalVariableConstants.HeatFlowT1Filt;
                    else if (selected == MercuryHeatFlowType.T4)
                        preferred = ThermalVariableConstants.HeatFlowT4Filt;
                    else if (selected == MercuryHeatFlowType.T4P)
                        preferred = ThermalVariableConstants.HeatFlowT4PFilt;

                    // The selected column is used only if the matrix holds it; otherwise the scans
                    // below decide.
                    if (Matrix.ContainsVariable(preferred))
                    {
                        return preferred;
                    }
                }
            }
            catch
            {
                // Swallow any scalar lookup issues and fall through to visibility scan.
            }

            // The second pass takes the first present, not-deleted column in T1, T4, T4P order;
            // the third takes any present column in that order.
            if (FiltHeatFlowVisible(ThermalVariableConstants.HeatFlowT1Filt))
            {
                return ThermalVariableConstants.HeatFlowT1Filt;
            }
            if (FiltHeatFlowVisible(ThermalVariableConstants.HeatFlowT4Filt))
            {
                return ThermalVariableConstants.HeatFlowT4Filt;
            }
            if (FiltHeatFlowVisible(ThermalVariableConstants.HeatFlowT4PFilt))
            {
                return ThermalVariableConstants.HeatFlowT4PFilt;
            }

            if (Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT1Filt))
            {
                return ThermalVariableConstants.HeatFlowT1Filt;
            }
            if (Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT4Filt))
            {
                return ThermalVariableConstants.HeatFlowT4Filt;
            }
            // The last resort returns T4P without checking that the matrix contains it.
            return ThermalVariableConstants.HeatFlowT4PFilt;
        }

        private bool FiltHeatFlowVisible(Guid variableId)
        {
            return Matrix.ContainsVariable(variableId) &&
                   !Matrix.GetColumnFlag(variableId, ResultsColumnStoredFlags.CalculatedDeleted);
        }

        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            Guid variableId = Matrix.GetVariable(variableIndex);

            // The per-mAh variable's forward calculation is created on first use and stored in
            // ForwardCalculations, so later points reuse it; other ids go to the base.
            if (variableId == ThermalVariableConstants.HeatFlowNormalizedPerMah)
            {
                ForwardCalculation fc;
                if (ForwardCalculations.TryGetValue(variableId, out fc))
                {
                    fc(variableIndex, pointNumber);
                    return;
                }

                // On first use, CalcMahNormalizedHeatFlow is registered under this id and applied
                // to the current point.
                fc = CalcMahNormalizedHeatFlow;
                ForwardCalculations.Add(variableId, fc);
                fc(variableIndex, pointNumber);
                return;
            }

            base.CalcValue(variableIndex, pointNumber);
        }

        private void CalcMahNormalizedHeatFlow(int variableIndex, int pointNumber)
        {
            // mW/mAh from the primary heat flow column and the nominal capacity.
            Guid primaryFiltId = GetPrimaryHeatFlowColumnGuid();
            // The primary column is resolved for each point, so it follows changes to column flags
            // or to the selected heat flow.
            double hfToUse = Matrix.GetDouble(primaryFiltId, pointNumber);
            RegisterResult(variableIndex, pointNumber,
                CoinCellNominalMahHelper.HeatFlowPerMah(hfToUse, GetNominalCapacityMah()));
        }

        protected override void CalcFromValue(Guid variableId, int pointNumber)
        {
            // Editing mW/mAh must back-convert to the primary heat flow column.
            if (variableId == ThermalVariableConstants.HeatFlowNormalizedPerMah)
            {
                double normalized = InputValue.GetDouble();
                double nominalMah = GetNominalCapacityMah();
                Guid primaryFiltId = GetPrimaryHeatFlowColumnGuid();

                // Back-conversion multiplies by the cached capacity: 0.5 mW/mAh at 40 mAh writes
                // 20 into the primary column, activating it and passing FromExperiment through.
                Matrix.SetValue(
                    primaryFiltId,
                    pointNumber,
                    normalized * nominalMah,
                    ActivateColumn.Yes,
                    FromExperiment);
                // Returning here keeps the base from also handling this id.
                return;
            }

            base.CalcFromValue(variableId, pointNumber);
        }

        #endregion CoinCell MAH methods
    }
}
