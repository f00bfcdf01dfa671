/*
 * Records the instrument's real-time DynCalcPhaseResidual scalar into a two-column ResultsMatrix
 * between StartLog and StopLog. StartLog empties the matrix, resets the reading counter and
 * subscribes to the scalar's change event, and StopLog unsubscribes. Each change after the warm-up
 * readings appends one row of (row index, residual). Callers read the collected rows through
 * Matrix.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using TartVariableConstants = CalroVex.CommonComponents.InstrumentAresG2.TartVariableConstants;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    internal class LevelingMatrix
    {
        AresG2Instrument dma;
        ResultsMatrix rm;
        int ptCnt;

        /// <summary>
        /// Because the handler stores a reading only when ptCnt &gt; 15, readings 0 through 15 are
        /// dropped. The first 16 non-NaN values are skipped, and the 17th becomes row 0.
        /// </summary>
        const int firstLogCnt = 15;

        public LevelingMatrix(AresG2Instrument dmaInstr)
        {
            dma = dmaInstr;
            rm = new ResultsMatrix();
            // Column order matters, because the handler writes by position: column 0 gets the
            // index and column 1 gets the residual.
            rm.AddVariable(RheologyVariableConstants.ZonePointIndex);
            rm.AddVariable(TartVariableConstants.DynCalcPhaseResidual);
        }
        public ResultsMatrix Matrix
        {
            get { return rm; }
        }

        public void StartLog()
        {   // Pressing Record 
            rm.RemoveAllPoints();
            SuperValue spv = (SuperValue)((IHasProcedureFactory)dma).RealTimeParameters.RealTimeScalars()[TartScalarIds.DynCalcPhaseResidual];
            spv.SuperValueChanged+=new EventHandler<SuperValueChangedEventArgs>(dynCalcPhaseChng);
            ptCnt = 0;
        }
        public void StopLog()
        {   // Pressing Stop
            SuperValue spv = (SuperValue)((IHasProcedureFactory)dma).RealTimeParameters.RealTimeScalars()[TartScalarIds.DynCalcPhaseResidual];
            // A newly built delegate for the same instance method compares equal to the one added
            // in StartLog, so -= removes it.
            spv.SuperValueChanged-=new EventHandler<SuperValueChangedEventArgs>(dynCalcPhaseChng);
        }          
        void dynCalcPhaseChng(object sender, SuperValueChangedEventArgs e)
        {
            SuperValue spv = (SuperValue)((IHasProcedureFactory)dma).RealTimeParameters.RealTimeScalars()[TartScalarIds.DynCalcPhaseResidual];
            // The value is read back from the scalar itself rather than from the event args.
            double d = spv.GetDouble();

            // NaN readings are neither stored nor counted toward the warm-up skip.
            if (double.IsNaN(d) == false)
            {
                if (ptCnt > firstLogCnt)
                {
                    using (Transaction tr = Transaction.On(rm))
                    {
                        int i = rm.PointCount;
                        rm.AddPoint();
                        // The index column stores the row number, so stored points run 0, 1, 2…
                        // regardless of how many readings were skipped.
                        rm.SetValue(0, i, i, FromExperiment.Yes);
                        rm.SetValue(1, i, d, FromExperiment.Yes);
                    }
                }
                ptCnt++;
            }
        }
    }
}
