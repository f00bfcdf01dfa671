/*
 * Keeps a fixed set of LcdSignal slots for the DMA front-panel touch screen and writes them
 * through the TartDB connection taken from the instrument. InitTouchScreen rebuilds the slots from
 * the visible scalar ids, in order: alias slots, bucket-bound slots, or slots built from
 * definitions, padded with blank ones. It then raises SignalChangeFlag so the next Update sends
 * every slot's definition before any changed values. UpdateVariableUnits refreshes units and
 * formats and pushes definitions at once, using the bucket stored through RealTimeBucket rather
 * than a parameter. TweakFlag switches between this custom layout and a plain set of empty slots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using TAUtils = CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    /// <summary>
    /// Updates the front panel touch screen via TartDB (TOC_DEF_DMA_DISPLAY_* 6900–7020).
    /// On localized Trios, display names/units use <see cref="Variable.GetCurrentName"/> and
    /// <see cref="VariableUnitType.GetCurrentUnits"/> (same APIs as SpreadSheet/StatusBar), with
    /// non-ASCII units sanitized for the DMA 2×16 head StreamCommand.
    /// </summary>
    public class DMATouchScreenSignals
    {
        #region private fields
        private ISuperTartDB tart;
        private ScalarBucket realTimeBucket;

        /// <summary>
        /// Holds exactly SignalCount entries after construction and after each InitTouchScreen, in
        /// slot order, so list position equals LcdSignal.Index.
        /// </summary>
        private List<LcdSignal> signals = new List<LcdSignal>(LcdSignal.SignalCount);
        private AresGeometryGapWrapper geomWrapper;
        /// <summary>Last order of mapped scalars sent to the DMA LCD; skip redundant <see cref="InitTouchScreen"/> work.</summary>
        private List<Guid> _lastTouchLayoutScalarOrder;
        #endregion
        internal DMATouchScreenSignals(ITartInstrument tartInstr, AresGeometryGapWrapper gwrap)
        {
            // The custom layout is on by default. With it off, InitTouchScreen fills every slot
            // with an empty placeholder.
            TweakFlag = true;
            geomWrapper = gwrap;

            tart = tartInstr.SuperTart;
            for (int i = 0; i < LcdSignal.SignalCount; i++)
                signals.Add(new LcdSignal(i));
        }
        /// <summary>
        /// Gets/Sets the ScalarBucket
        /// Set in <see cref="AresG3LiveSignalDisplay.UpdateScalars"/>
        /// Used in <see cref="UpdateVariableUnits"/>
        /// </summary>
        public ScalarBucket RealTimeBucket
        {
            get { return realTimeBucket; }
            set { realTimeBucket = value; }
        }

        /// <summary>
        /// Returns early, leaving slots and SignalChangeFlag untouched, when the filtered layout
        /// equals the last one built, so repeated calls with the same visible list do no work.
        /// Otherwise it rebuilds every slot and raises SignalChangeFlag, and the next Update
        /// re-sends all definitions.
        /// </summary>
        internal void InitTouchScreen(List<Guid> visScalarIds, ScalarBucket realTimeBucket, TAUtils.IMainApp mainApp)
        {
            List<Guid> layoutIds = visScalarIds;
            // Filtering and the redundancy check need both the id list and the bucket. If either
            // is null, the cached order is cleared so the next call that has both always rebuilds.
            if (TweakFlag && visScalarIds != null && realTimeBucket != null)
            {
                layoutIds = FilterTouchLayoutScalars(visScalarIds, realTimeBucket);
                if (_lastTouchLayoutScalarOrder != null &&
                    _lastTouchLayoutScalarOrder.SequenceEqual(layoutIds))
                    return;
                _lastTouchLayoutScalarOrder = new List<Guid>(layoutIds);
            }
            else if (!TweakFlag)
                _lastTouchLayoutScalarOrder = null;
            else
                _lastTouchLayoutScalarOrder = null;

            LcdSignal lcd_sig;
            int sigCtr = 0;

            signals.Clear();

            if (TweakFlag)
            {
                if (layoutIds != null)
                {
                    IVariablePreferences prefs = ((IVariablesApp)mainApp).VariablesHandler.VariablePreferences;
                    foreach (Guid id in layoutIds)
                    {
                        // Only the first SignalCount (10) ids get slots; later ids are ignored.
                        if (sigCtr >= LcdSignal.SignalCount)
                            break;
                        bool inBucket = realTimeBucket != null && realTimeBucket.Contains(id);
                        // Alias ids win even when the bucket holds them; those slots get
                        // AliasFlag, so Update never pushes their values. Ids not in the bucket
                        // get a definition-based slot that shows lcdNaN until data arrives.
                        if (LcdSignalAliasFactory.HasAlias(id))
                            lcd_sig = LcdSignalAliasFactory.BuildAlias(sigCtr, id, mainApp, prefs);
                        else if (inBucket)
                            lcd_sig = new LcdSignal(sigCtr, realTimeBucket[id], mainApp);
                        else
                            lcd_sig = LcdSignal.ForScalarNotInRealtimeBucket(sigCtr, id, mainApp);
                        signals.Add(lcd_sig);
                        sigCtr++;
                    }
                }
                // Pads the remaining slots with blank static signals (TdId -1), so the list always
                // ends with SignalCount entries.
                while (sigCtr < LcdSignal.SignalCount)
                {
                    lcd_sig = new LcdSignal(sigCtr++, mainApp);
                    signals.Add(lcd_sig);
                }
            }
            else //disable the custom layout processing..
            {
                for (int i = 0; i < LcdSignal.SignalCount; i++)
                    signals.Add(new LcdSignal(i));
            }
            SignalChangeFlag = true;
        }

        /// <summary>
        /// Keeps the caller's order, up to SignalCount ids, and drops bucket scalars that the
        /// signals grid excludes. Ids missing from the bucket are kept so they can still get an
        /// alias or definition-based slot. Example: with 12 ids where the 2nd is in the bucket but
        /// excluded, the result is ids 1 and 3 to 11.
        /// </summary>
        private static List<Guid> FilterTouchLayoutScalars(List<Guid> visScalarIds, ScalarBucket realTimeBucket)
        {
            var r = new List<Guid>(Math.Min(visScalarIds.Count, LcdSignal.SignalCount));
            foreach (Guid id in visScalarIds)
            {
                if (r.Count >= LcdSignal.SignalCount)
                    break;
                if (realTimeBucket.Contains(id) &&
                    !AresG3LiveSignalDisplay.IncludeScalarInSignalsGrid(realTimeBucket[id]))
                    continue;
                r.Add(id);
            }
            return r;
        }

        /// <summary>
        /// When SignalChangeFlag is set, every definition is pushed first and the flag is then
        /// cleared. After that, each non-alias slot whose value changed pushes it. A
        /// TartDBExeception ends the pass quietly. If it occurs during the definitions, the flag
        /// stays set and the next Update retries them all.
        /// </summary>
        internal void Update( ScalarBucket realTimeBucket)
        {
            try
            {
                if (SignalChangeFlag)  //Push the Definitions if changed..
                {
                    foreach (LcdSignal lcd_sig in signals)
                        lcd_sig.PushDefinition((ISuperTartDB)tart);
                    SignalChangeFlag = false;
                }
                foreach (LcdSignal lcd_sig in signals)  //Push the values if any changed..
                {
                    if (lcd_sig.UpdateValue(realTimeBucket) && !lcd_sig.AliasFlag)
                        lcd_sig.PushValue((ISuperTartDB)tart);
                }
            }
            catch (TartDBExeception)
            {
                return;
            }
        }

        /// <summary>
        /// Relies on RealTimeBucket having been set. When it is null, variable ids come from scalar
        /// definitions only. Each slot's definition is pushed immediately, independent of
        /// SignalChangeFlag.
        /// </summary>
        internal void UpdateVariableUnits()
        {
            foreach (LcdSignal signal in signals)
            {
                signal.UpdateVariableUnits(TAUtils.MainApp.App, realTimeBucket);
                signal.PushDefinition((ISuperTartDB)tart);
            }
        }

        /// <summary>
        /// True for any UI culture whose IETF tag does not start with "en-"; for example "fr-FR"
        /// counts as localized and "en-US" does not.
        /// </summary>
        internal bool TriosLocalized => !CultureInfo.CurrentUICulture.IetfLanguageTag.StartsWith("en-");

        internal bool TweakFlag { get; set; }
        /// <summary>
        /// Raised by InitTouchScreen and cleared by Update only after all definitions have been
        /// pushed.
        /// </summary>
        internal bool SignalChangeFlag { get; set; }
    }
}
