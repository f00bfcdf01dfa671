/*
 * Computes a phase angle calibration from the instrument's online results file. DoCalculate first
 * measures how well the instrument's current spline correction fits the calibration zone and keeps
 * those results as the Old statistics. It then builds a new spline set with the requested number
 * of terms and computes the same statistics for it. DoCommit needs a prior DoCalculate, because it
 * uses the spline set built there; it commits the matrix through the worker and starts the worker.
 * UpdateCalStamp records the calculation time in the instrument database, and SavePhaseAngleFile
 * saves the results document under a new, unused file name.
 */
using System;
using System.Collections.Generic;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartVariableConstants = CalroVex.CommonComponents.InstrumentAresG2.TartVariableConstants;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.Utils;

using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    class DMAPhaseCalc
    {
        ITartInstrument instr;
        ResultsFileAresG2 aresResults;
        const int SplineArrayLength = 32;
        /// <summary>
        /// Spline set from the new calculation; DoCommit reads it.
        /// </summary>
        PhaseSplineSet splSetCalc;
        /// <summary>
        /// Spline set loaded from the instrument's current calibration, used only to score the
        /// existing correction.
        /// </summary>
        PhaseSplineSet splSetInstr;
        /// <summary>
        /// rzSource is built by calculateCurrentPhaseCal and read by calculateNewPhaseCal. rzOutput
        /// holds values corrected by the new spline, and rzCurrent holds values corrected by the
        /// current spline.
        /// </summary>
        IResultsZone rzOutput;
        IResultsZone rzSource;
        IResultsZone rzCurrent;
        /// <summary>
        /// Passed to each PhaseSplineSet as the list of output variables it fills.
        /// </summary>
        readonly Guid[] outVars = new Guid[]
        {
            VariableConstants.AngularFrequency,
            VariableConstants.Delta,
            TartVariableConstants.NormalizedMagnitude
        };
        readonly Guid[] dmaVars = new Guid[]
        {
            VariableConstants.AngularFrequency,
            RheologyVariableConstants.RawPhaseOscForce,
            RheologyVariableConstants.RawPhaseAxialDisp,
            RheologyVariableConstants.OscForce,
            RheologyVariableConstants.OscAxialDisp,
        };

        #region Constructors / Properties
        public DMAPhaseCalc(ITartInstrument instr)
        {
            this.instr = instr;
            // The instrument must be an AresG2Instrument. Its online results file is the data
            // source for every calculation in this class.
            var liveFile = ((instr as AresG2Instrument).ResultsFactory.ResultsFileOnline);
            this.aresResults = liveFile.Results as ResultsFileAresG2;
            // NaN marks statistics that have not been computed yet.
            RSqrPhase = RSqrMag = ChiSqr = DevMax = double.NaN;
            RSqrPhaseOld = RSqrMagOld = ChiSqrOld = DevMaxOld = double.NaN;
        }
        public double RSqrPhase { get => _rSqrPhase;
            private set { _rSqrPhase = value; }
        }
        public double RSqrMag { get => _rSqrMag;
            private set { _rSqrMag = value; }
        }
        public double ChiSqr { get => _chiSqr;
            private set { _chiSqr = value; }
        }
        public double DevMax { get => _devMax;
            private set { _devMax = value; }
        }
        public double RSqrPhaseOld { get => _rSqrPhaseOld;
            private set { _rSqrPhaseOld = value; }
        }
        public double RSqrMagOld { get => _rSqrMagOld;
            private set { _rSqrMagOld = value; }
        }
        public double ChiSqrOld { get => _chiSqrOld;
            private set { _chiSqrOld = value; }
        }
        public double DevMaxOld { get => _devMaxOld;
            private set { _devMaxOld = value; }
        }
        /// <summary>
        /// Mean extensional stiffness over the calibration zone, set by calculateCurrentPhaseCal.
        /// </summary>
        public double AverageStiffness { get; private set; }
        public bool CommitFlag { get; private set; }
        #endregion
        #region Private variables
        double _rSqrPhase;
        double _rSqrMag;
        double _chiSqr;
        double _devMax;
        double _rSqrPhaseOld;
        double _rSqrMagOld;
        double _chiSqrOld;
        double _devMaxOld;
        #endregion
        #region Public methods
        /// <summary>
        /// The order matters: calculateCurrentPhaseCal sets rzSource, which the new calculation
        /// reads. Only the new calculation's success is returned.
        /// </summary>
        public bool DoCalculate(int numTerms, FreqCalcType calcType)
        {
            //Do a calc of current phase correction with new phase angle correction
            calculateCurrentPhaseCal();

            //Calculate a new set of correlation terms
            return calculateNewPhaseCal(numTerms, calcType);
        }
        /// <summary>
        /// Returns false without committing if the matrix is invalid, and also when the commit
        /// fails, in which case a critical notification is raised first.
        /// </summary>
        public bool DoCommit(CalFileWorker calWorker)
        {
            //Save the spline matrix and push them to the instrument
            if (splSetCalc.ValidSplineMatrix)
            {
                if (splSetCalc.CommitSplineMatrix(calWorker))
                {
                    // The worker runs asynchronously, so true means the work has started, not that
                    // it has finished.
                    calWorker.RunWorkerAsync();
                    return true;
                }
                else
                {
                    instr.TartUI.Notify(NotificationLevel.Critical, TartInstrError.ErrBadSplineConditionCalc);
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Writes the time as a Windows file time, pushes it, and waits for the transfer.
        /// DMAPhaseCalSection reads this item as its last calibration time.
        /// </summary>
        public void UpdateCalStamp()
        {
            var dataBase = instr.SuperTart;
            DateTime rTimeCalculation = DateTime.Now;
            dataBase.SetObject(TocDef.TOC_09_12_PhaseAngleLastCalc_TDT, (UInt64)rTimeCalculation.ToFileTime());
            dataBase.PushObjectToServer(TocDef.TOC_09_12_PhaseAngleLastCalc_TDT);
            dataBase.WaitTx(TocDef.TOC_09_12_PhaseAngleLastCalc_TDT);
        }
        public bool SavePhaseAngleFile()
        {
            DateTime now = DateTime.Now;

            // Files are saved under the global application data folder "DMA850".
            var folderDMA = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Global, "DMA850");

            string fileName = string.Format(DMACalResources.DMAPhaseCalc_FileTemplate, now.Year, now.Month, now.Day);
            string newFilePath = System.IO.Path.Combine(folderDMA, fileName);
            string newFilePlusExt = System.IO.Path.ChangeExtension(newFilePath, ".tri");
            // If base.tri exists, the loop tries base-(1).tri, then base-(2).tri, and so on until
            // a name is free.
            int i = 1;
            while (System.IO.File.Exists(newFilePlusExt))
            {
                string testFilePath = String.Format(@"{0}-({1})", newFilePath, i++);

                newFilePlusExt = System.IO.Path.ChangeExtension(testFilePath, ".tri");
            }
            // Always returns true. An exception from SaveAs is not caught here.
            aresResults.Doc.SaveAs(newFilePlusExt, null);
            return true;
        }
        #endregion
        #region Private methods
        private bool calculateNewPhaseCal(int numTerms, FreqCalcType calcType)
        {
            #region Do the new calc
            // A new output zone is built on every calculation.
            rzOutput = SplinePhaseHelpers.BuildOutputZone(aresResults);
            rzOutput.Name = DMACalResources.DMAPhaseCalc_rzOutput;

            //Create a new matrix of corrected values
            splSetCalc = new PhaseSplineSet(rzSource.Matrix, new List<Guid>(outVars), instr);
            try
            {
                // The spline is built first, and FillOutputMatrix then applies LastSplineMatrix to
                // the source values.
                var matSrc = splSetCalc.BuildSourceSplineVectors(numTerms, calcType);

                splSetCalc.FillOutputMatrix(rzOutput.Matrix, rzSource.Matrix, splSetCalc.LastSplineMatrix);

                // Properties cannot be passed as out arguments, so the backing fields receive the
                // statistics.
                splSetCalc.CalculateCorrelationCoefficients(rzSource.Matrix, rzOutput.Matrix, out _rSqrPhase, out _rSqrMag, out _chiSqr, out _devMax);
                return true;
            }
            catch (TriosGeneralException)
            {
                instr.TartUI.Notify(NotificationLevel.Critical, TartInstrError.ErrNonInvertableSpline);
                return false;
            }

            #endregion
        }

        private bool calculateCurrentPhaseCal()
        {
            var zoneCal = SplinePhaseHelpers.GetCalPhaseZone(aresResults);
            rzSource = SplinePhaseHelpers.BuildSourceZone(aresResults, zoneCal, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DMA);
            rzSource.Name = DMACalResources.DMAPhaseCalc_rzSource;

            //Calc average stiffness
            var dStiffArr = zoneCal.Matrix.GetDoubles(VariableConstants.ExtensionalStiffness, 0, zoneCal.Matrix.PointCount);
            double dAve = 0.0;
            // NaN values are left out of the sum but still counted in the divisor: 10, NaN and 20
            // give 30 / 3 = 10. An empty array gives NaN.
            for (int i = 0; i < dStiffArr.Length; i++)
            {
                if (!double.IsNaN(dStiffArr[i]))
                    dAve += dStiffArr[i];
            }
            AverageStiffness = (dStiffArr.Length != 0) ? dAve / dStiffArr.Length : double.NaN;

            #region Calculate the RSqr, ChiSqr and DeviationOld values based on current correction
            //Create a new spline set object using the current calibration
            splSetInstr = new PhaseSplineSet(instr, new List<Guid>(outVars));

            // The phase edit and the zone creation below run inside a transaction on the results
            // file.
            using (Transaction.On(aresResults))
            {
                #region Determine Phase offset and remove from corrected data
                int iCount = zoneCal.Matrix.PointCount;
                double[] dArray = zoneCal.Matrix.GetDoubles(VariableConstants.Delta, 0, iCount);
                int iIndex = zoneCal.Matrix.GetVariableIndex(VariableConstants.Delta);
                // Subtracts the current calibration's MinPhaseOffset from every Delta point and
                // writes the result back into the calibration zone as experiment data.
                for (int i = 0; i < iCount; i++)
                    dArray[i] = dArray[i] - splSetInstr.MinPhaseOffset;
                zoneCal.Matrix.SetValues(iIndex, 0, iCount, dArray, FromExperiment.Yes);
                #endregion

                rzCurrent = SplinePhaseHelpers.BuildOutputZone(aresResults);
                rzCurrent.Name = DMACalResources.DMAPhaseCalc_rzCurrent;

                //Create a new matrix of corrected values
                if (splSetInstr.ValidSplineMatrix)
                {
                    splSetInstr.FillOutputMatrix(rzCurrent.Matrix, rzSource.Matrix, splSetInstr.LastSplineMatrix);

                    splSetInstr.CalculateCorrelationCoefficients(rzSource.Matrix, rzCurrent.Matrix, out _rSqrPhaseOld, out _rSqrMagOld, out _chiSqrOld, out _devMaxOld);
                }
            }
            #endregion
            // Always returns true; DoCalculate ignores this result.
            return true;
        }
        #endregion
    }
}
