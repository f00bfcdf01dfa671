namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    using System;
    using AresLink.Toc09Def;
    using AresLink.TartDBWrapper;
    using CalroVex.CommonComponents.InstrumentAresG2.Properties;
    using ISLCode;
    using Utils;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;

    public class TempRampHandler
    {
        // Modify the temperature ramp in the current running procedure.
        public static bool ModifyRamp(ISuperTartDB tart, double finalTemp, double endIsoTime)
        {
            CalroVex.ISLCode.BaseOp.OpId op = (CalroVex.ISLCode.BaseOp.OpId)tart.PullIntObject(TocDef.TOC_DMA_COMMAND);
            if (op == CalroVex.ISLCode.BaseOp.OpId.OPID_TEMP_RAMP)
            {
                string msg = string.Format(Resources.ModifyTempRamp, finalTemp.ToString("F0"), endIsoTime.ToString("F0"));
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.QuickMsg, (ushort)29287, msg);

                // Read values from instrument and calculate
                double timeTemp = tart.PullIntObject(TocDef.TOC_PROC_TIME_TEMPERATURE);
                double timeLeft = tart.PullIntObject(TocDef.TOC_EOT_EQ_TIME_LEFT);
                double rampEndTemp = tart.PullFloatObject(TocDef.TOC_RAMP_END_TEMP);
                double timeCmd = tart.PullFloatObject(TocDef.TOC_RAMP_TIME_CMD);
                double rampTemp = tart.PullFloatObject(TocDef.TOC_RAMP_RATE_TEMP);

                // Backs the end temperature off by rate × commanded time, giving the ramp start,
                // e.g. 100 − 5 × 12 = 40.
                double rampEndTempNew = rampEndTemp - (rampTemp * timeCmd);
                // New command time is the ramp time from that start to the new target plus the end
                // hold, e.g. |150 − 40| / 5 + 10 = 32.
                double timeCmdNew = Math.Abs((finalTemp - rampEndTempNew) / rampTemp) + endIsoTime;

                msg = "timeTemp = " + timeTemp.ToString() + " timeLeft = " + timeLeft.ToString() + " timeCmd = " + timeCmd.ToString();
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.InfoStat, (ushort)29288, msg);
                msg = "tempEnd = " + rampEndTemp.ToString() + " tempRate = " + rampTemp.ToString() + " timeCmdNew = " + timeCmdNew.ToString();
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.InfoStat, (ushort)29288, msg);

                // Do not allow ramp to be modified if its time to end has already passed.
                bool isValid = true;
                // Heating ramp and new target is within the ramp, invalid
                if (rampTemp > 0 && finalTemp < rampEndTempNew)
                    isValid = false;
                // Cooling ramp and new target is within the ramp, invalid
                if (rampTemp < 0 && finalTemp > rampEndTempNew)
                    isValid = false;
                // Old time to end has already passed, invalid
                if (timeCmdNew < timeTemp)
                    isValid = false;
                // Refusal shows a warning dialog and leaves the instrument untouched.
                if (!isValid)
                {
                    CalroVex.Utils.MainAppNotify.NotifyDialog(NotificationLevel.Warning, (ushort)29293, Resources.ModifyTempRampInvalid);
                    return isValid;
                }

                // Modify the ramp
                RegValueHelper.setDblReg(tart, 3061, timeCmdNew);
                // The edit is given finalTemp as the end temperature, not the recomputed start.
                bool retVal = doTempRampEdit(tart, finalTemp, timeCmdNew);
                if (!retVal)
                    return false;

                // Refresh UI target temp and iso time in the UI
                tart.TartScalars.SetDouble((int)DMACommand.ScalarIds.ScalarTargetTemp, finalTemp);
                tart.TartScalars.SetDouble((int)DMACommand.ScalarIds.ScalarIsoTime, endIsoTime);

                // And finally, update the segment time in the segment server
                int segTimeNew = (int)timeCmdNew;
                tart.SetObject(TocDef.TOC_SEGMENT, 6, segTimeNew);
                tart.PushObjectToServer(TocDef.TOC_SEGMENT, 6);
                return true;
            }
            return false;
        }

        private static bool doTempRampEdit(ISuperTartDB tart, double rampEndTempNew, double rampTimeNew)
        {
            UVar[] args = new UVar[] {
				new UVar(0), //previous slot data
				new UVar(0x01010000), //construct to be modified
				new UVar((float)rampEndTempNew),//value of rampEndTemp for the construct to be modified
				new UVar((float)rampTimeNew)//value of rampTimeCmd for the construct to be modified
			};

            return tart.SetCmdOp(CalroVex.ISLCode.BaseOp.OpId.OPID_UPDATE, args);
        }
    }

    internal class DmaEotHelper
    {
        internal static void HandleEotScalars(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure proc, ITartInstrument dma)
        {
            if (dma.IsSimpleStep)
            {
            }
        }
    }

    // Stores values until it gets the required amount.
    public class CalAverageHelper : System.Collections.Generic.List<double>
    {
        private int width;
        public CalAverageHelper(int measureWidth) { width = measureWidth; }

        /// <summary>
        /// Full once the count reaches the width given at construction; values are never dropped,
        /// so the count can grow past it.
        /// </summary>
        public bool IsFull { get { return Count >= width; } }
    }
}
