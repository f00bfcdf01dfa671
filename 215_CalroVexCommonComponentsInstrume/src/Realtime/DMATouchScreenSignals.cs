using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    /// <summary>
    /// A helper class encapsulating the up to 10 signals and logic for the touch screen
    /// </summary>
    internal class DMATouchScreenSignals
    {
        /// <summary>
        /// The touch panel has exactly this many signal slots; every signal list is padded out to
        /// this count.
        /// </summary>
        private const int MaxSignals = 10;

        private ISuperTartDB tart;
        private ScalarBucket realTimeBucket;
        private AresGeometryGapWrapper geomWrapper;

        private List<LcdSignal> signals = new List<LcdSignal>(MaxSignals);

        internal DMATouchScreenSignals(ITartInstrument tartInstr, AresGeometryGapWrapper gwrap)
        {
            TweakFlag = true;
            geomWrapper = gwrap;
            tart = tartInstr.SuperTart;
            for (int i = 0; i < MaxSignals; i++) signals.Add(new LcdSignal(i));
        }

        public ScalarBucket RealTimeBucket
        {
            get { return realTimeBucket; }
            set { realTimeBucket = value; }
        }

        internal void InitTouchScreen(List<Guid> visScalarIds, ScalarBucket realTimeBucket)
        {
            int i = 0;
            // The list built in the constructor is discarded, so a call to this method must come
            // before the first Update.
            signals.Clear();
            // Variable-driven signals are built only when TweakFlag is set and the UI culture is
            // English.
            if (TweakFlag && !TriosLocalized)
            {
                foreach (Guid varId in visScalarIds)
                {
                    if (realTimeBucket.Contains(varId) && i < MaxSignals)
                    {
                        // NOTE: The Viscoelastic ModulusCalculator wraps the subscalar into sin/cos quantities so the
                        // HasAlias method didn't trigger. So we need to check the module and element
                        double d = ((SuperValue)realTimeBucket[varId]).GetNumericValue();
                        // Scalars with no current numeric value are skipped and take no slot.
                        if (!double.IsNaN(d))
                        {
                            if (LcdSignalAliasFactory.HasAlias(varId))
                                signals.Add(LcdSignalAliasFactory.BuildAlias(i, varId));
                            else
                                signals.Add(new LcdSignal(i, realTimeBucket[varId])); // careful, the SV could be not NaN, but have an exponent > 18 and so cannot be pushed/defined in trios
                            ++i;
                        }
                    }
                }

                // Pads the list to MaxSignals so each signal keeps its index position.
                while (i < MaxSignals)
                {
                    // add empty signals at the end ( to align to the touch panel pegs )
                    signals.Add(new LcdSignal(i++, "", "", 0, 1, 0));
                }
            }
            else
            {
                // build datalogged scalars here only.
                for (int j = 0; j < MaxSignals; j++)
                    signals.Add(new LcdSignal(j));
            }
            // Forces the next Update to push every definition before it pushes values.
            SignalChangeFlag = true;
        }

        internal void Update(ScalarBucket realTimeBucket)
        {
            // if things havn't changed, just update the values for the trios.
            try
            {
                // if things have changed:
                // 1. update all Definitions (Our order of signals in LcdSignal.cs only corresponds to three scalars. So to get all 10 scalars to show
                //    three new SignalDefinition Signal1Def, Signal2Def and Signal3Def need to be defined in the code.
                // 2. update all values.
                if (SignalChangeFlag)
                {
                    foreach (LcdSignal sig in signals)
                    {
                        if (sig.TdId == TocDef.ETDMA_DisplGap)
                        {
                            // The sign of the gap scale follows the geometry's invert flag, and
                            // the name comes from the clamp gap name.
                            sig.Scale = geomWrapper.InvertFlag ? -Math.Abs(sig.Scale) : Math.Abs(sig.Scale);
                            sig.NameStr = geomWrapper.DMAClampGapName;
                        }
                    }

                    foreach (LcdSignal sig in signals)
                        sig.PushDefinition(tart);

                    SignalChangeFlag = false;
                }
                // the non changing case
                foreach (LcdSignal sig in signals)
                {
                    // A value is pushed only when it has changed, and alias signals are never
                    // pushed from here.
                    if (sig.UpdateValue(realTimeBucket))
                        if (!sig.AliasFlag)
                            sig.PushValue(tart);
                }
            }
            catch (TartDBExeception)
            {
                //catching the Trios Exceptions
            }
        }

        internal bool TriosLocalized
        {
            get
            {
                // Only "en-" tags count as not localized; a bare "en" tag counts as localized.
                return !CultureInfo.CurrentUICulture.IetfLanguageTag.StartsWith("en-");
            }
        }

        internal bool TweakFlag { get; set; }

        internal bool SignalChangeFlag { get; set; }
    }
}
