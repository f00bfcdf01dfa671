/*
 * Keeps a three-column waveform ResultsMatrix for an ARES G2 instrument: point index, torque and
 * displacement, with a point count read once from the controller. StartLog subscribes to changes
 * of the controller's wave array; each change only sets a flag under a lock. UpdateWaveFormMatrix,
 * called by the owner, consumes that flag, copies the controller byte arrays into columns 1 and 2,
 * and hands the matrix to the instrument. Before StartLog, or when nothing changed, it returns
 * false and leaves the matrix as is.
 */
using System;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink.DbWrapperSupport.TableDefinitions;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    public class OscMeasureMatrix
    {
        AresG2Instrument dma;
        ITartDictionary tartDic;
        ResultsMatrix rm;
        int ptCnt;
        bool updateFlag = false;
        private object lockObj = new object();

        bool logEnabled = false;

         public OscMeasureMatrix(AresG2Instrument dmaInstr)
        {
            dma = dmaInstr;
            tartDic = dma.SuperTart.TartDic;

            // Both keys are added when missing so the later event subscription and count reads
            // find them.
            if (!tartDic.HasKey(TocDef.CONTROLLER_COMMAND_DSP_WAVE_ARRAY))
                tartDic.Add(TocDef.CONTROLLER_COMMAND_DSP_WAVE_ARRAY);

            if (!tartDic.HasKey(TocDef.CONTROLLER_COMMAND_DSP_WAVEFORM_SIZE))
                tartDic.Add(TocDef.CONTROLLER_COMMAND_DSP_WAVEFORM_SIZE);
            
            // ptCnt is fixed here; the matrix is not resized afterwards.
            ptCnt = dma.SuperTart.GetObjQty(TocDef.CONTROLLER_COMMAND_DSP_WAVEFORM_SIZE);

            rm = new ResultsMatrix();
            Guid[] guids = { RheologyVariableConstants.WaveformX, RheologyVariableConstants.WaveformTorque, RheologyVariableConstants.WaveformDisplacement };


            foreach (Guid guid in guids)
                rm.AddVariable(guid, ValueStorageType.NumericValue);

            rm.AddPoint(ptCnt);

            // Column 0 holds the point index 0 to ptCnt-1 as the X values.
            for (int i = 0; i < ptCnt; i++)
                rm.SetValue(0, i, i, FromExperiment.UseProvidedValue);
        }

        public ResultsMatrix Matrix
        {
            get
            {
                return rm;
            }
        }

        public bool LogEnabled
        {
            get
            {
                return logEnabled;
            }
            set
            {
                logEnabled = value;
            }
        }
        public void StartLog()
        {
            tartDic[TocDef.CONTROLLER_COMMAND_DSP_WAVE_ARRAY].OnValueChanged += new TartValue.ValueChanged(OscMeasureMatrix_OnValueChanged);
            logEnabled = true;
            // Clearing the flag discards any change seen before logging began.
            updateFlag = false;
        }

        public void StopLog()
        {
            tartDic[TocDef.CONTROLLER_COMMAND_DSP_WAVE_ARRAY].OnValueChanged -= OscMeasureMatrix_OnValueChanged;
            logEnabled = false;
        }

        public bool UpdateWaveFormMatrix()
        {
            lock (lockObj)
            {
                // The flag is read and cleared under the lock; a change arriving during the copy
                // waits for the lock and sets it again, so the next call rebuilds.
                if (updateFlag)
                {
                    updateFlag = false;

                    SuperTartDB tart = dma.SuperTart as SuperTartDB;

                    byte[] waveArr = tart.GetObjectByteArray(TocDef.CONTROLLER_COMMAND_DSP_WAVE_ARRAY);
                    byte[] dispArr = tart.GetObjectByteArray(TocDef.CONTROLLER_COMMAND_DSP_WAVEFORM_SIZE);

                    using (Transaction trans = Transaction.On(rm))
                    {
                        // Both byte arrays must hold at least ptCnt bytes.
                        for (int i = 0; i < ptCnt; i++)
                        {
                            // Each byte is read as a signed value: 0xFF becomes -1.0, 0x7F becomes
                            // 127.0 and 200 becomes -56.0.
                            rm.SetValue(1, i, (double)(sbyte)waveArr[i], FromExperiment.UseProvidedValue);
                            rm.SetValue(2, i, (double)(sbyte)dispArr[i], FromExperiment.UseProvidedValue);
                        }
                    }

                    // The matrix goes to the instrument only after the transaction has closed.
                    dma.SetLastWaveformMatrix(this.Matrix,AresG2PointDataDefs.PointGraphTypeWaveform);

                    return true;
                }
            }

            return false;
        }

        void OscMeasureMatrix_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
            lock (lockObj)
            {
                // Only marks the data as changed; the copy happens in UpdateWaveFormMatrix.
                updateFlag = true;
            }
        }
    }
}
