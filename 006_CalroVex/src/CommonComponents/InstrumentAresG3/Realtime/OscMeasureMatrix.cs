/*
 * Keeps a three-column results matrix of waveform samples in step with two device byte arrays. The
 * constructor registers both device entries, sizes the matrix from the second entry's element
 * count, and fills column 0 with sample indices. StartLog hooks a change event on the first entry
 * that only raises a flag. A caller then polls UpdateWaveFormMatrix, which clears the flag, copies
 * both byte arrays into columns 1 and 2, and hands the matrix to the instrument; StopLog unhooks
 * the event.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
	/// <summary>
	/// This class is responsible for managing the on time updating of the Results Matrix that
	/// stores the data used to display the Waveform Graph in realtime.
	/// </summary>
	public class OscMeasureMatrix
	{
        private AresG3Instrument dma;
        private CalroVex.Rheology.ARES.TartDBWrapperG3.ITartDictionary tartDic;
        private CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rm;
        private int ptCnt;
        /// <summary>
        /// Set by the change handler and consumed by UpdateWaveFormMatrix; several changes between
        /// two polls give one refresh.
        /// </summary>
        private bool updateFlag = false;
        private Object lockObj = new Object();
        private bool logEnabled = false;

        public OscMeasureMatrix(AresG3Instrument dmaInstr)
        {
            dma = dmaInstr;
            tartDic = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)dma.SuperTart).TartDic;

            // Entries are added only when missing, so an instance built over a dictionary that
            // already has them adds nothing.
            if (!tartDic.HasKey((TocDef)366))
                tartDic.Add((TocDef)366);

            if (!tartDic.HasKey((TocDef)367))
                tartDic.Add((TocDef)367);

            // The second entry's element count sets the row count; both byte arrays read on each
            // refresh must hold at least this many bytes.
            ptCnt = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)dma.SuperTart).GetObjQty((TocDef)367);

            rm = new ResultsMatrix();

            var matrixVariable = new Guid[]
                    {
                        RheologyVariableConstants.WaveformX,
                        RheologyVariableConstants.WaveformTorque,
                        RheologyVariableConstants.WaveformDisplacement
                    };

            foreach (var v in matrixVariable)
            {
                rm.AddVariable(v, ValueStorageType.Float);
            }

            rm.AddPoint(ptCnt);

            // Column 0 holds the sample index, so the x values run 0, 1, and so on up to ptCnt -
            // 1.
            for (int i = 0; i < ptCnt; i++)
            {
                rm.SetValue(0, i, (double)i, FromExperiment.False);
            }
        }
        public ResultsMatrix Matrix
        {
            get { return rm; }
        }

        /// <summary>
        /// Start and stop real time log of waveform graphing based on the status
        /// of DMA.
        /// </summary>
        public bool LogEnabled 
        { 
            get {return logEnabled;} 
            set{ logEnabled = value;}
        }
        public void StartLog()
        {
            lock (lockObj)
            {
                // Clearing the flag before hooking the event stops a change left over from an
                // earlier log from causing a refresh.
                updateFlag = false;
            }
            tartDic[(TocDef)366].OnValueChanged +=
                                          new TartValue.ValueChanged(OscMeasureMatrix_OnValueChanged);
            logEnabled = true;
        }

        public void StopLog()
        {
            tartDic[(TocDef)366].OnValueChanged -=
                                          new TartValue.ValueChanged(OscMeasureMatrix_OnValueChanged);
            logEnabled = false;
        }

        public bool UpdateWaveFormMatrix()
        {
            lock (lockObj)
            {
                if (updateFlag)
                {
                    updateFlag = false;

                    var superTart = dma.SuperTart as SuperTartDB;

                    // load waveformtorque          
                    byte[] b1 = ((CalroVex.Rheology.ARES.TartDBWrapperG3.TartWrap)superTart).GetObjectByteArray((TocDef)366);
                    byte[] b2 = ((CalroVex.Rheology.ARES.TartDBWrapperG3.TartWrap)superTart).GetObjectByteArray((TocDef)367);

                    // Both columns are written inside one transaction on the matrix, which closes
                    // when the using block ends.
                    using (var tr = Transaction.On(rm))
                    {
                        for (int i = 0; i < ptCnt; i++)
                        {
                            // Each byte is read as signed: 0x7F gives 127, 0x80 gives -128 and
                            // 0xFF gives -1.
                            rm.SetValue(1, i, (double)(sbyte)b1[i], FromExperiment.False);
                            rm.SetValue(2, i, (double)(sbyte)b2[i], FromExperiment.False);
                        }
                    }
                    
                    dma.SetLastWaveformMatrix(this.Matrix, AresG3PointDataDefs.PointGraphTypeWaveform);

                    return true;
                }
            }

            // False means no change event has arrived since the last refresh.
            return false;
        }

        void OscMeasureMatrix_OnValueChanged(CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap tw, TocDef tdChng)
        {
            lock (lockObj)
            {
                // Only the flag is set here; the arrays are read later by the polling call under
                // the same lock.
                updateFlag = true;
            }
        }
	}
}
