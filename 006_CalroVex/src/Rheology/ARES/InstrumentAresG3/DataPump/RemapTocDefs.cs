/*
 * Returns a remapped copy of a table-of-contents definition list: duplicates are replaced first;
 * OSP and AresDMAOsc then share one remap and AresDMATrans uses its own, while MultiWave and any
 * other mode get only the duplicate pass.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Common.ResultsHandler;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using static CalroVex.CommonComponents.InstrumentAresG3.ITartInstrNotify;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class RemapTocDefs
    {
        internal static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef[] HandleRemap(RemapMode remap, ReadOnlySpan<CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef> tocDefs, ITartInstrNotify tartNotify)
        {
            // Works on a copy, so the remappers, which receive the array, never see the caller's
            // span.
            var tocDefsToUse = new CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef[tocDefs.Length];
            tocDefs.CopyTo(tocDefsToUse);

            OspRemapper.ReplaceDuplicates(tocDefsToUse);

            switch (remap)
            {
                case RemapMode.OSP:
                case RemapMode.AresDMAOsc:
                    OspRemapper.RemapOspData(tocDefsToUse);
                    break;
                case RemapMode.AresDMATrans:
                    OspRemapper.RemapAresDMATransient(tocDefsToUse);
                    break;
                case RemapMode.MultiWave:
                    break;
                default:
                    break;
            }

            return tocDefsToUse;
        }
    }
}
