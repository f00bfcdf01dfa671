/*
 * Gathers calibration-related TocDef keys into fixed groups, checks chirp ramp steps of a
 * procedure before a run, and mirrors the instrument run state to the SuperTart table.
 * CalibrationTocDef keeps static arrays and hands callers new List copies built from them.
 * ChirpChecker walks every procedure step and collects the 1-based numbers of advanced chirp steps
 * that fail ProcPointsAres.CheckChirpStep. If any step fails, it lets the user choose whether to
 * go on. StatusMirror caches the last state it pushed and writes to the instrument only when the
 * state changes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Flee.PublicTypes;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Utils;

using CalTocDef = CalroVex.Rheology.ARES.InstrumentAresG3.CalibrationTocDef;
using DateTime = System.DateTime;
using TocDef = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    public class CalibrationTocDef
    {
        static TocDef[] calDateList = new TocDef[]{TocDef.PrAutoCalDate, 
            TocDef.PrAutoCalLastDate, TocDef.PrAutoCalNaCalDate, TocDef.PrAutoCalDCalDate, 
            TocDef.PrCalEvapDate, TocDef.PrCalDryingDate, TocDef.PrCalTct1Date, TocDef.PrCalTct2Date, 
            TocDef.PrCalTct3Date, TocDef.PrCalMidPortFriction, TocDef.PrCalAxialFrictionDate, TocDef.PrCalMovementCheckDate, TocDef.PrCalRotInertiaDate, 
            TocDef.PrCalToolCompDate, TocDef.PrCalOptDataDate, TocDef.PrCalSpringDate, TocDef.PrCalMotorDate, 
            TocDef.PrCalRotaryFrictionDate, TocDef.PrCalRotSpringOffsetDate, TocDef.PrCalTemperatureDate, TocDef.PrCalOsciInertiaDate, TocDef.PrCalOscillationFrictionDate};

        static TocDef[] calValueList = new TocDef[]{TocDef.PrAutoCalMeasTc, TocDef.PrAutoCalMeasTc1, TocDef.PrAutoCalMeasTc2, TocDef.PrAutoCalMeasTc3, 
            TocDef.PrAutoCalCjMeasTc, TocDef.PrAutoCalTcInd,TocDef.PrCalZeroOffset, TocDef.PrCalGapZeroOffset, TocDef.PrCalGapScale, TocDef.PrCalAutoDcalZero, 
            TocDef.PrCalAutoDcalSpan, TocDef.PrCalAutoDcalZeroTc, TocDef.PrCalAutoDcalSpanTc,
            TocDef.PrCalAutoDcalZeroH2O, TocDef.PrCalAutoDcalSpanH2O, TocDef.PrCalAutoDcalZeroGlycol, TocDef.PrCalAutoDcalSpanGlycol, 
            TocDef.PrCalAutoDcalZeroESK, TocDef.PrCalAutoDcalSpanESK, TocDef.PrCalAutoDcalEuro, TocDef.PrCalTToM1Cjc, TocDef.PrCalTToM2Cjc, 
            TocDef.PrCalAutoCjInd};

        static TocDef[] calMiscList = new TocDef[]{TocDef.PrCalAresSerialNum,TocDef.PrCalAresUserErrorCount,TocDef.PrCalAresUserErrorFlags,TocDef.PrCalAresExtErrorFlags};

        static TocDef[] calUserVersionList = new TocDef[]{TocDef.PrCalTBufferUserVersion,TocDef.PrCalUIBackUserVersion,TocDef.PrCalUIUserVersion, 
            TocDef.PrCalUSBComUserVersion,TocDef.PrCalMotorBackUserVersion,TocDef.PrCalMotorUserVersion, TocDef.PrCalSBackUserVersion, TocDef.PrCalSUserVersion, 
            TocDef.PrCalDTBackUserVersion,TocDef.PrCalDTUserVersion, TocDef.PrCalVMBUserVersion, TocDef.PrCalVmbUserSwVersion, TocDef.PrCalVmbUserFwVersion, 
            TocDef.PrCalVmbUserHwVersion, TocDef.PrCalVmbUserModelVersion};

        static TocDef[] calExtVersionList = new TocDef[]{TocDef.PrCalXUVersion,TocDef.PrCalUIBackExtVersion,TocDef.PrCalUIExtVersion, 
            TocDef.PrCalUSBComExtVersion,TocDef.PrCalMotorBackExtVersion,TocDef.PrCalMotorExtVersion};

        /// <summary>
        /// Each call returns a new list built from the static array, so adding or removing items
        /// changes only the caller's copy and never the shared array.
        /// </summary>
        public static List<TocDef> AresCalDates
        {
            get
            {
                return new List<TocDef>(calDateList);
            }
        }

        public static List<TocDef> AresCalValues
        {
            get
            {
                return new List<TocDef>(calValueList);
            }
        }

        public static List<TocDef> AresMiscValues
        {
            get
            {
                return new List<TocDef>(calMiscList);
            }
        }

        public static List<TocDef> AresFWUserValues
        {
            get
            {
                return new List<TocDef>(calUserVersionList);
            }
        }

        public static List<TocDef> AresFWExtValues
        {
            get
            {
                return new List<TocDef>(calExtVersionList);
            }
        }
    }

    /// <summary>
    /// Checks to see if a Chirp step is valid to run
    /// As it is right now just a format check
    /// </summary>
    internal class ChirpChecker
    {
        internal static bool CanRunChirps(IProcedure proc)
        {
            // if it is a pretest or it has a chirp step we need to check it
            List<int> badSteps = new List<int>();
            // Steps are read by zero-based index i, but failures are reported as i+1. For example,
            // failures at indexes 1 and 4 give the list [2, 5].
            for (int i = 0; i < proc.StepCount; i++)
            {
                IProcedure procStep = proc.GetStep(i);
                // Only steps that are Advanced and whose RampType equals the Chirp enhanced ramp
                // type are format checked. All other steps pass without a check.
                if (procStep.ProcedureType == ProcedureType.Advanced &&
                     procStep.RampType == (int)StaticMethodsG3.EnhancedRampTypes.Chirp)
                {
                    // check
                    if (!ProcPointsAres.CheckChirpStep(procStep))
                        badSteps.Add(i+1); // 1 based of course
                }
            }

            // Any failing step hands the decision to the user through a Yes/No dialog. With no
            // failing steps the procedure can run without a prompt.
            if(badSteps.Count > 0)
                return DFTErrorBox(badSteps);

            return true;
        }

        static bool DFTErrorBox(List<int> badSteps)
        {
            string text;
            string steps = string.Empty;
            DialogResult resp;

            // Builds a comma list such as "2, 5, ". The trim below removes the trailing comma and
            // space, giving "2, 5".
            foreach (var item in badSteps)
                steps += string.Format("{0}, ", item);

            steps = steps.TrimEnd(new char[] { ',', ' ' });

            // The plural or singular message is chosen by the number of failing steps. The
            // resource format receives the step list, a single newline and a double newline as
            // arguments 0, 1 and 2.
            var s = badSteps.Count > 1 ? Resources.ChirpCheck_Steps : Resources.ChirpCheck_Step;
            text = string.Format(s, steps, "\n", "\n\n");

            resp = TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ChirpCheck_Title, text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            // Only a Yes answer lets the caller proceed. Any other answer returns false.
            return resp == DialogResult.Yes;
        }
    }

    /// <summary>
    /// Sets the r-t table value
    /// </summary>
    internal static class StatusMirror
    {
        #region Enums

        internal enum RunStateG3
        {
            Unknown = 0,    // Initialization State.
            Offline = 1,
            Idle = 2,
            Run = 3,
            Pause = 4,
            End = 5,
            Error = 6,
            TimeOut = 7,
            PostTest = 8,    //For PostTest State
            PreTest = 9,    //For PreTest State
            Setup = 10,
            PerformPostProcess = 11,
            Calibrating = 12,
            Initializing = 13,
            Updating = 14
        };

        #endregion

        /// <summary>
        /// Starts at the default value Unknown (0), so a first request to set Unknown is treated as
        /// no change and is not pushed.
        /// </summary>
        private static RunStateG3 lastRunState;

        /// <summary>
        /// Sets the run state
        /// </summary>
        /// <param name="state">run state</param>
        internal static void SetStatusMirror(RunState state)
        {
            //convert and call
            pushRunStateEx((RunStateG3)state);
        }

        internal static void SetStatusMirror(RunStateG3 runStateG3)
        {
            pushRunStateEx(runStateG3);
        }

        /// <summary>
        /// Both SetStatusMirror overloads end here. The RunState overload casts by numeric value,
        /// so each RunState value is read as the RunStateG3 member with the same number.
        /// </summary>
        private static void pushRunStateEx(RunStateG3 runStateG3)
        {
            // check if this state is different from the last state
            if (lastRunState != runStateG3)
            {
                // The app is cast to IHasInstrument and its instrument to ITartInstrument to reach
                // SuperTart. The state is then written as a uint under AresRunState.
                var instr = (CalroVex.Utils.MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                instr.SuperTart.PushUIntObject(TocDef.AresRunState, (uint)runStateG3);
                // The state is recorded only after the push call returns. Later requests for the
                // same state therefore skip the write.
                lastRunState = runStateG3;
            }
        }

    }
}
