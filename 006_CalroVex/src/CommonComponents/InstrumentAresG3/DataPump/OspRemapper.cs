/*
 * Rewrites a table-of-contents variable list in place by scanning a Span of TocDef entries and
 * overwriting matching slots, so the list keeps its length and order. ReplaceDuplicates blanks one
 * member of each of two paired entries. RemapOspData blanks nine groups of ids and swaps five OSP
 * variables for five RSA variables. RemapAresDMATransient swaps one input variable and blanks five
 * more ids. All searching goes through GetIndexInSpan or the array-based Replace overloads, and
 * the single-value Replace changes only the first match.
 */
using System;
using System.Linq;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.DataPump
{
    /// <summary>
    /// The Rheometer Service will dump the default variable list into the TOC.DAT / TOC.RPT, and OspRemapper will use
    /// the variables to do two things 1 - remove duplicate variables by changing one from duplicate to a
    /// 3DBL and 2 - remaps variables needed by OSP to the equivalent variables
    /// </summary>
    internal static class OspRemapper
    {
        /// <summary>
        /// RemapOspCorrelation blanks every occurrence of any value in this array and in the eight
        /// arrays that follow.
        /// </summary>
        private static readonly TocDef[] s_tdOmitVars = { (TocDef)146, (TocDef)147, (TocDef)148, (TocDef)149, (TocDef)194, (TocDef)195, (TocDef)262, (TocDef)263, (TocDef)144 };

        private static readonly TocDef[] s_tdOmitVars2 = { (TocDef)161, (TocDef)162, (TocDef)163, (TocDef)164, (TocDef)196, (TocDef)197 };

        private static readonly TocDef[] s_tdOmitVars3 = { (TocDef)165, (TocDef)166, (TocDef)167, (TocDef)168, (TocDef)198, (TocDef)199 };

        private static readonly TocDef[] s_tdOmitVars4 = { (TocDef)169, (TocDef)170, (TocDef)171, (TocDef)172, (TocDef)200, (TocDef)201 };

        private static readonly TocDef[] s_tdOmitVars5 = { (TocDef)173, (TocDef)174, (TocDef)175, (TocDef)176, (TocDef)202, (TocDef)203 };

        private static readonly TocDef[] s_tdOmitVars6 = { (TocDef)177, (TocDef)178, (TocDef)179, (TocDef)180, (TocDef)204, (TocDef)205 };

        private static readonly TocDef[] s_tdOmitVars7 = { (TocDef)181, (TocDef)182, (TocDef)183, (TocDef)184, (TocDef)206, (TocDef)207 };

        private static readonly TocDef[] s_tdOmitVars8 = { (TocDef)185, (TocDef)186, (TocDef)187, (TocDef)188, (TocDef)208, (TocDef)209 };

        private static readonly TocDef[] s_tdOmitVars9 = { (TocDef)189, (TocDef)190, (TocDef)191, (TocDef)192, (TocDef)210, (TocDef)211 };

        /// <summary>
        /// Paired by position with s_tdAresOspVars: the entry at index i there is replaced by the
        /// entry at index i here, so both arrays must keep the same order, and this one must be at
        /// least as long.
        /// </summary>
        private static readonly TocDef[] s_tdRSAVars = { TocDef.RSA_StorageModulus, TocDef.RSA_LossModulus, TocDef.RSA_DynamicShearViscosity, TocDef.RSA_StrainAmplitude, TocDef.RSA_ItTestActive };
        private static readonly TocDef[] s_tdAresOspVars = { TocDef.OSP_DYN_DISP_MAG_DATA, TocDef.OSP_DYN_DISP_PHASE_DATA, TocDef.Force_Mag_Analog_Input, TocDef.Force_Phase_Analog_Input, TocDef.FREQ_DATA };

        private static readonly TocDef[] s_tdAresDMATransientVars = { (TocDef)155, (TocDef)156, (TocDef)157, (TocDef)218, (TocDef)385 };

        /// <summary>
        /// A Right or Upper entry is blanked only when its Left or Lower partner appears somewhere
        /// in the span, and only its first occurrence is blanked; tdIdx serves just as the presence
        /// test.
        /// </summary>
        public static void ReplaceDuplicates(Span<TocDef> tdVars)
        {
            int tdIdx, idxToRemove;

            //  Remove duplicate params found in both ZDuckBL_Z_Right & ZDuckBL_Z_Left
            if ((tdIdx = GetIndexInSpan(tdVars, TocDef.ZDuckBL_Z_Left)) >= 0)
            {
                if ((idxToRemove = GetIndexInSpan(tdVars, TocDef.ZDuckBL_Z_Right)) >= 0)
                {
                    // Writing BLANK13 instead of removing the entry keeps the span length and the
                    // positions of all other variables unchanged.
                    tdVars[idxToRemove] = TocDef.BLANK13;
                }
            }
            // Remove duplicate params found in both YDuckBL_Y_Upper & YDuckBL_Y_Lower
            if ((tdIdx = GetIndexInSpan(tdVars, TocDef.YDuckBL_Y_Lower)) >= 0)
            {
                if ((idxToRemove = GetIndexInSpan(tdVars, TocDef.YDuckBL_Y_Upper)) >= 0)
                {
                    tdVars[idxToRemove] = TocDef.BLANK13;
                }
            }
        }

        /// <summary>
        /// Remap all ARES Over Sampling data variables to the equivalent RSA Admittance Analyzer data variables.
        /// </summary>
        /// <param name="tdVars"></param>
        public static void RemapOspData(Span<TocDef> tdVars)
        {
            //  Probe to see if this TOC is for an Over Sampling Method
            if (GetIndexInSpan(tdVars, TocDef.OSP_DYN_DISP_MAG_DATA) >= 0)
            {
                RemapOspCorrelation(tdVars);
            }
            else
            {
                // A span without the OSP_DYN_DISP_MAG_DATA marker is left untouched and the caller
                // receives a plain Exception, so callers must catch it or check the list first.
                throw new Exception("RemapOspData missing OSP_DYN_DISP_MAG_DATA");
            }
        }

        public static void RemapAresDMATransient(Span<TocDef> tdVars)
        {
            // Only the first Mapped_InputVar is changed, because the single-value Replace stops at
            // the first match.
            Replace(tdVars, TocDef.Mapped_InputVar, TocDef.FORCE_NORMAL_PASS_THRU);
            // Every slot holding any of these five ids is blanked, including repeated ones.
            Replace(tdVars, s_tdAresDMATransientVars, TocDef.BLANK13);
        }

        /// <summary>
        /// Blanking runs first, then every slot holding one of the five OSP ids is swapped for its
        /// RSA partner.
        /// </summary>
        private static void RemapOspCorrelation(Span<TocDef> tdVars)
        {
            // remove unnecessary vars
            Replace(tdVars, s_tdOmitVars, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars2, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars3, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars4, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars5, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars6, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars7, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars8, TocDef.BLANK13);
            Replace(tdVars, s_tdOmitVars9, TocDef.BLANK13);

            //  Remap RSA Vars to Ares Over Sampling Variables
            Replace(tdVars, s_tdAresOspVars, s_tdRSAVars);
        }

        /// <summary>
        /// Replaces only the first slot equal to tdOld; if tdOld is absent, the span is unchanged.
        /// </summary>
        private static void Replace(Span<TocDef> tdVars, TocDef tdOld, TocDef tdNew)
        {
            int tdIdx = GetIndexInSpan(tdVars, tdOld);
            if (tdIdx >= 0)
            {
                tdVars[tdIdx] = tdNew;
            }
        }

        private static void Replace(Span<TocDef> tdVars, TocDef[] tdOld, TocDef tdNew)
        {
            for (int tdIdx = 0, tdIdxLen = tdVars.Length; tdIdx < tdIdxLen; tdIdx++)
            {
                TocDef tdOneVar = tdVars[tdIdx];
                // Contains is the System.Linq extension, a linear scan of tdOld for each slot.
                if (tdOld.Contains(tdOneVar))
                {
                    tdVars[tdIdx] = tdNew;
                }
            }
        }

        private static void Replace(Span<TocDef> tdVars, TocDef[] tdOld, TocDef[] tdNew)
        {
            for (int tdIdx = 0, tdIdxLen = tdVars.Length; tdIdx < tdIdxLen; tdIdx++)
            {
                TocDef tdOneVar = tdVars[tdIdx];
                // IndexOf gives the first position of the value in tdOld, and that position
                // selects the replacement; a match beyond the end of tdNew throws
                // IndexOutOfRangeException.
                int tdFoundIdx = Array.IndexOf(tdOld, tdOneVar);

                if (tdFoundIdx >= 0)
                {
                    // Example: a slot holding OSP_DYN_DISP_PHASE_DATA, at index 1 of
                    // s_tdAresOspVars, becomes RSA_LossModulus, at index 1 of s_tdRSAVars. Each
                    // slot is read once, so a replaced value is never matched again.
                    tdVars[tdIdx] = tdNew[tdFoundIdx];
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first matching index; a Span&lt;TocDef&gt; argument
        /// converts implicitly to ReadOnlySpan.
        /// </summary>
        private static int GetIndexInSpan(ReadOnlySpan<TocDef> tdVars, TocDef tocDefToFind)
        {
            for (int i = 0, len = tdVars.Length; i < len; i++)
            {
                if (tdVars[i] == tocDefToFind)
                    return i;
            }
            // -1 means not found, and every caller tests the result with >= 0.
            return -1;
        }
    }
}
