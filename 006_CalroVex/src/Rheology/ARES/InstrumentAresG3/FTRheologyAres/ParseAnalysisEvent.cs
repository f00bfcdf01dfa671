/*
 * Turns chirp-to-oscillation analysis events into DataTransformSettings values. Parse takes a
 * parameter id and three floats, logs them and writes to the shared singleton. ParseFromEvent
 * reads the id and values from the last four words of an event string and writes to the settings
 * object it is given. The id picks the group: 0 frequency range, 1 point spacing, 2 clear flag and
 * sweep type (Parse only), 3 FFT mode, 4 baseline window, 5 taper, frequency fraction and phase
 * shift.
 */
using System;
using System.Linq;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    class ParseAnalysisEvent
    {
        internal const int FireAnalysisParamId = 99;

        /// <summary>
        /// Process AnalysisEvent info and set DataTransformSettings.Current values
        /// </summary>
        /// <param name="eventId">AnalysisEvent number</param>
        /// <param name="paramId">AnalysisParam number</param>
        /// <param name="analysisParam">float[3] parsed from event - parameter data.</param>
        /// <returns>string with formatted event info</returns>
        internal static string Parse(AnalysisEventId eventId, int paramId, float[] analysisParam)
        {
            // analysisParam must hold at least three values, since all three are formatted before
            // the event type is checked; the parameter id is shown in hexadecimal.
            string message = string.Format("AnalysisEvent {0}/{1}   param: {2:X} {3} {4} {5} ",
                eventId, (int)eventId, paramId, analysisParam[0], analysisParam[1], analysisParam[2]);

            MainAppNotify.NotifyNoDialogDebug(message);

            DataTransformSettings dts = DataTransformSettings.Instance;
            switch (eventId)
            {
                case AnalysisEventId.OWChToOscillation:
                    if (paramId == 0)
                    {
                        dts.OWChFFTMode = false;
                        dts.OWChMinFreq = analysisParam[0];
                        dts.OWChMaxFreq = analysisParam[1];

                        // Each frequency-range event counts as a new chirp; ResetToDefaults sets
                        // ChirpCount to -1, so the first such event brings it to 0.
                        ++dts.ChirpCount;
                    }
                    else if (paramId == 1)
                    {
                        dts.OWChFFTMode = false;
                        dts.OWChLogFlag = (int)analysisParam[0];
                        // Slot 1 carries the linear point count, or the rad/s increment when the
                        // flag is 2, and slot 2 carries points per decade. For example, {2, 0.5,
                        // 0} sets OWChIncrementRadS to 0.5 and leaves both point counts unchanged.
                        int n = (int)analysisParam[1];
                        int ppd = (int)analysisParam[2];
                        double r = 1.0;
                        if (dts.OWChLogFlag == 2) //RadS
                        {
                            r = analysisParam[1];
                        }

                        if (dts.OWChLogFlag == 1) //LogarithmicPts/Decade
                        {
                            dts.OWChPtsPerDecade = ppd;
                        }
                        else if (dts.OWChLogFlag == 0) //Linear Points
                        {
                            dts.OWChPoints = n;
                        }
                        else if (dts.OWChLogFlag == 2) //Rad/S
                        {
                            dts.OWChIncrementRadS = r;
                        }
                        else
                        {
                            dts.OWChPoints = n;
                            dts.OWChPtsPerDecade = ppd;
                        }
                    }
                    else if (paramId == 2)
                    {
                        // Only an exact 1.0 in the first slot sets ClearChirp; the middle slot is
                        // not read.
                        dts.ClearChirp = analysisParam[0] == 1.0f;
                        dts.OWChSweepType = (int)analysisParam[2];
                    }
                    else if (paramId == 3)
                    {
                        dts.OWChFFTMode = true;
                        dts.OWChCombineFFTbins = (int)analysisParam[1];
                        dts.OWChCalcFFT = (int)analysisParam[2] != 0;
                    }
                    else if (paramId == 4)
                    {
                        dts.OWChBaselineStart = analysisParam[0];
                        dts.OWChBaselineEnd = analysisParam[1];
                    }
                    else if (paramId == 5)
                    {
                        // The taper arrives as a percentage and is stored as a fraction, so 15
                        // becomes 0.15.
                        dts.OWChTaperPercentage = analysisParam[0] / 100.0;
                        dts.OWChMaxFrequencyFraction = analysisParam[1];
                        dts.OWChPhaseShift = analysisParam[2];
                    }
                    break;

                default:
                    break;
            }

            return message;
        }

        /// <summary>
        /// Parse the data necessary for real-time FFT calculation from an event string.
        /// </summary>
        internal static bool ParseFromEvent(ref DataTransformSettings dts, int evtId, string evtStr)
        {
            bool parseOk = false;

            // Event numbers are offset by 12000 from AnalysisEventId values.
            AnalysisEventId type = (AnalysisEventId)(evtId - 12000);
            char[] splitCols = new char[] { ' ', '\t' };

            switch (type)
            {
                case AnalysisEventId.OWChToOscillation:
                    string[] words = evtStr.Split(splitCols, StringSplitOptions.RemoveEmptyEntries);
                    parseOk = true;
                    // An event of this type with six or fewer words leaves dts unchanged, yet
                    // parseOk stays true; only parameter id 63 makes it false.
                    if (words.Length > 6)
                    {
                        // The last four words are the parameter id followed by three values; a
                        // tail of "1 0 25 5" sets OWChPoints to 25. int.Parse and double.Parse
                        // read them with the current culture.
                        int ndx = words.Length - 4;
                        try
                        {
                            // All four words are parsed before any setting is written, so a
                            // malformed word leaves dts untouched and its exception is swallowed.
                            int aParamId = int.Parse(words[ndx]);
                            double[] aParam = new double[3];
                            for (int i = 0; i < aParam.Length; i++)
                                aParam[i] = double.Parse(words[ndx + 1 + i]);

                            if (aParamId == 0)
                            {
                                dts.OWChFFTMode = false;
                                dts.OWChMinFreq = aParam[0];
                                dts.OWChMaxFreq = aParam[1];
                            }
                            else if (aParamId == 1)
                            {

                                dts.OWChFFTMode = false;
                                dts.OWChLogFlag = (int)aParam[0];
                                int n = (int)aParam[1];
                                int ppd = (int)aParam[2];
                                double r = 1.0;
                                if (dts.OWChLogFlag == 2) //RadS
                                {
                                    r = aParam[1];
                                }

                                // Unlike Parse, each mode stores its own value only when it is
                                // positive; otherwise the last branch stores both counts if either
                                // is positive. So flag 1 with ppd 0 and n 10 sets OWChPoints to 10
                                // and OWChPtsPerDecade to 0.
                                if (dts.OWChLogFlag == 1 && ppd > 0) //LogarithmicPts/Decade
                                {
                                    dts.OWChPtsPerDecade = ppd;
                                }
                                else if (dts.OWChLogFlag == 0 && n > 0) //Linear Points
                                {
                                    dts.OWChPoints = n;
                                }
                                else if (dts.OWChLogFlag == 2 && r > 0.0) //Rad/S
                                {
                                    dts.OWChIncrementRadS = r;
                                }
                                else if (ppd > 0 || n > 0)
                                {
                                    dts.OWChPoints = n;
                                    dts.OWChPtsPerDecade = ppd;
                                }
                            }
                            else if (aParamId == 3)
                            {
                                // Unlike Parse, this branch does not set OWChCalcFFT, and id 0
                                // here does not advance ChirpCount.
                                dts.OWChFFTMode = true;
                                dts.OWChCombineFFTbins = (int)aParam[1];
                            }
                            else if (aParamId == 4)
                            {
                                dts.OWChBaselineStart = aParam[0];
                                dts.OWChBaselineEnd = aParam[1];
                            }
                            else if (aParamId == 5)
                            {
                                dts.OWChTaperPercentage = aParam[0] / 100.0;
                                dts.OWChMaxFrequencyFraction = aParam[1];
                                dts.OWChPhaseShift = aParam[2];
                            }
                            else if (aParamId == 63)
                            {
                                parseOk = false;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    break;

                default:
                    break;
            }

            return parseOk;
        }
    }
}
