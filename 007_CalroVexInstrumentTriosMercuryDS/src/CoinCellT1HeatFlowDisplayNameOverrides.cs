/*
 * Replaces the displayed names of five heat-flow variables with CoinCell resource strings: the
 * filtered and unfiltered T1 heat flows, their normalized forms, and the per-mAh heat flow.
 * ApplyOnce guards the work with double-checked locking on Gate and _applied. AddNameOverride
 * looks each variable up in the VariablesManager singleton and attaches a new override that
 * carries the display-name setting.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercuryDSCCoinCell
{
    /// <summary>
    /// Registers global variable display-name overrides for CoinCell DSC heat-flow columns.
    /// </summary>
    internal static class CoinCellT1HeatFlowDisplayNameOverrides
    {
        /// <summary>
        /// Lock object that serializes the first application; _applied records that the five
        /// overrides have been attempted.
        /// </summary>
        private static readonly object Gate = new object();
        private static bool _applied;

        /// <summary>
        /// Idempotent.
        /// </summary>
        internal static void ApplyOnce()
        {
            // Read without the lock so that, once the flag is set, later calls cost only this
            // check.
            if (_applied)
            {
                return;
            }

            lock (Gate)
            {
                // Checked again inside the lock because another thread may have finished applying
                // while this one waited, and the overrides must not be added a second time.
                if (_applied)
                {
                    return;
                }

                AddNameOverride(ThermalVariableConstants.HeatFlowT1Filt,
                    global::CalroVex.ThermalResources.Properties.Resources.CoinCellDscHeatFlowUncalibrated);
                AddNameOverride(ThermalVariableConstants.HeatFlowT1Unc,
                    global::CalroVex.ThermalResources.Properties.Resources.CoinCellDscHeatFlowUncalibratedUnfilt);
                AddNameOverride(ThermalVariableConstants.NormalizedHeatFlowT1Filt,
                    global::CalroVex.ThermalResources.Properties.Resources.CoinCellDscHeatFlowUncalibratedNormalized);
                AddNameOverride(ThermalVariableConstants.NormalizedHeatFlowT1Unc,
                    global::CalroVex.ThermalResources.Properties.Resources.CoinCellDscHeatFlowUncalibratedUnfiltNormalized);
                AddNameOverride(ThermalVariableConstants.HeatFlowNormalizedPerMah,
                    global::CalroVex.ThermalResources.Properties.Resources.CoinCellDscHeatFlowNormalizedPerMah);

                // Set only after all five calls have returned, so an exception part-way through
                // leaves the flag false.
                _applied = true;
            }
        }

        private static void AddNameOverride(Guid variableId, string displayName)
        {
            Variable existingVar = VariablesManager.Instance.FindVariable(variableId);
            // A variable unknown to the manager is skipped silently and is not retried, because
            // _applied is still set afterwards.
            if (existingVar == null)
            {
                return;
            }

            // Each override gets a fresh random id, so its id does not collide under
            // AllowDuplicateIds.No.
            VariableOverride varOverride = new VariableOverride(Guid.NewGuid());
            varOverride.AddSetting(OverrideSetting.DisplayedBinaryTypeName, displayName);
            existingVar._variableOverrideCollection.AddOverride(varOverride, AllowDuplicateIds.No);
        }
    }
}
