/*
 * Fits a new inertia phase spline to measured data, compares it with the spline the instrument
 * already holds, and commits either one through a calibration file worker. DoCalculate must run
 * first. Its calculateSpline step finds the interrupted zone in the online results, builds
 * splSetInstr and splSetCalc, adds output zones evaluated from each, and records R², maximum
 * deviation and chi-square. DoCommit and DoRevertToOld read those spline sets, so they require a
 * prior DoCalculate. SaveInertiaPhaseFile writes the results document, including the added zones,
 * to a new file.
 */
using System;

using System.Collections.Generic;

using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.DataPump;

using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;

using CalroVex.CommonComponents.Variables;

using CalroVex.CommonComponents.General;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    // DMAInertiaPhaseCalc class
    public class DMAInertiaPhaseCalc
    {
        #region Constructors (1)

        /// <summary>
        /// The instrument must be an AresG2Instrument whose online results are a ResultsFileAresG2.
        /// Those results are captured once here and reused by every later calculation and save.
        /// </summary>
        public DMAInertiaPhaseCalc(ITartInstrument instr)
        {
            this.instr = instr;
            IResultsFileOnline rfo = (instr as AresG2Instrument).ResultsFactory.ResultsFileOnline;
            this.aresResults = rfo.Results as ResultsFileAresG2;
        }

        #endregion Constructors

        #region Fields and Properties (10)

        private ITartInstrument instr;


        private ResultsFileAresG2 aresResults;

        // Calculation constants
        private const int SplineArrayLength = 24;


        // Spline calculation and output structures
        private DMAInertiaPhaseSplineSet splSetCalc;
        /// <summary>
        /// Built from the instrument in calculateSpline; DoRevertToOld commits this set back.
        /// </summary>
        private DMAInertiaPhaseSplineSet splSetInstr;  // existing spline set

        #region Private Fields/Properties
        /// <summary>
        /// Column indexes into the output matrices, whose variables follow the outVars order.
        /// Because AngularFrequency is added first, index 1 (iPhase) is Delta.
        /// </summary>
        const int iFreq = 0;
        const int iPhase = 1;
        const int iStiff = 2;

        readonly Guid[] dmaVars = { VariableConstants.AngularFrequency, RheologyVariableConstants.RawPhaseOscForce, 
                                     RheologyVariableConstants.RawPhaseAxialDisp, RheologyVariableConstants.OscForce,
                                     RheologyVariableConstants.OscAxialDisp};
        private bool calcFlag = false;

        /// <summary>
        /// Variables added to every output zone and given to both spline sets; their order fixes
        /// the column indexes above.
        /// </summary>
        readonly Guid[] outVars = {
                                      VariableConstants.AngularFrequency,   // frequency
                                      VariableConstants.Delta
                                  };
        #endregion

        /// <summary>
        /// Backing fields, so calculateSpline can pass them as out arguments to the correlation
        /// call.
        /// </summary>
        private double _chiSqr;
        private double _devMax;
        #endregion FieldsAndProperties
        #region Function Members



        /// <summary>
        /// Returns false when the point-count check fails or when anything throws, including the
        /// null zone that results when no interrupted zone matches. The scalar update runs whenever
        /// calculateSpline returns, even when it returns false.
        /// </summary>
        public bool DoCalculate()
        {
            try
            {
                
                calcFlag = calculateSpline(aresResults);
                AresCalScalars localScalars = instr.CalScalars as AresCalScalars;
                localScalars.UpdateFTPScalars(aresResults, false);

            }
            catch (System.Exception)
            {
                calcFlag = false; 
            }

            return calcFlag;

        }

        /// <summary>
        /// DoCommit commits the previously computed spline matrix, splSetCalc.
        /// </summary>
        public bool DoCommit(CalFileWorker calWorker)
        {
            return commitSpline(calWorker);
        }

        public bool DoRevertToOld(CalFileWorker calWorker)
        {
            return revertSpline(calWorker);
        }

        /// <summary>
        /// Writes the results document under the user's application data path, using a date-based
        /// name and the .tri extension. While a candidate name exists, it tries names with a
        /// counter suffix. It returns true whenever SaveAs does not throw.
        /// </summary>
        public bool SaveInertiaPhaseFile()
        {
            bool rc = true;
            DateTime dt = DateTime.Now;
            String appData = App.Prefs.GetApplicationDataPath(
                ApplicationDataScope.User,
                new String[] { "DMA850" });
            String fileName = String.Format(DMACalResources.DMAInertiaPhaseCalc_FileTemplate,
                dt.Year, dt.Month, dt.Day);


            String newFile = System.IO.Path.Combine(appData, fileName);
            String saveFile = System.IO.Path.ChangeExtension(newFile, ".tri");

            int fileCount = 1;
            while (System.IO.File.Exists(saveFile) == true)
            {
                fileName = String.Format("{0}-({1})", newFile, fileCount++);
                saveFile = System.IO.Path.ChangeExtension(fileName, ".tri");
            }

            aresResults.Doc.SaveAs(saveFile);
            return rc;
        }

        /// <summary>
        /// Set only when a commit or revert hands a matrix to the worker successfully; nothing here
        /// clears it.
        /// </summary>
        public bool CommitFlag { get; private set; }

        /// <summary>
        /// Gets the R^2 calculation from the calculated data.
        /// </summary>
        /// <value>The r sqr.</value>
        public double RSqr { get; private set; }

        /// <summary>
        /// Gets the old (existing) R^2 value.
        /// </summary>
        /// <value>The r sqr old.</value>
        public double RSqrOld { get; private set; }

        /// <summary>
        /// Chi-square
        /// </summary>
        public double ChiSqr
        {
            get { return _chiSqr; }
            private set { _chiSqr = value; }
        }


        /// <summary>
        /// Maximum deviation
        /// </summary>
        public double DevMax
        {
            get { return _devMax; }
            private set { _devMax = value; }
        }
        #region Calculations (4)

        /// <summary>
        /// calculateSpline reports success only when the measured zone has exactly this many
        /// points, but the fit still runs for other counts.
        /// </summary>
        private const int expectedPointCount = 50;

        private int numTerms = 24;


        // calculateSpline calculates a cubic spline from experimental results
        bool calculateSpline(ResultsFileAresG2 aresResults)
        {
            bool rc = false;

            using (Transaction transaction = Transaction.On(aresResults))
            {
                double correlation = Double.NaN;

                splSetInstr = new DMAInertiaPhaseSplineSet(instr, new List<Guid>(outVars));

                IResultsZone workData = getPhaseZone(aresResults);
                IResultsZone outResult = buildOutputZone(aresResults);

                // rc reflects only the point count and any failure while evaluating the existing
                // spline; the new fit and its statistics are computed regardless.
                rc = workData.Matrix.PointCount == expectedPointCount;

                try
                {
                    outResult.Name = DMACalResources.DMAInertiaPhaseCalc_CurrentCalibration;
                    // With no valid stored spline there is nothing to compare, so the old R² is
                    // recorded as 0.
                    if (splSetInstr.ValidSplineMatrix)
                    {
                        
                        splSetInstr.FillOutputMatrix(outResult.Matrix, workData.Matrix, splSetInstr.LastSplineMatrix);
                        ResultsMatrix matrix = outResult.Matrix;
                        // Shifts the existing spline's phase values by π before the comparison.
                        // For example, a stored 0.10 rad becomes about 3.2416 rad in the
                        // current-calibration zone.
                        for (int i = 0; i < matrix.PointCount; i++)
                        {
                            double phaseShift  = matrix.GetDouble(iPhase, i);
                            matrix.SetValue(iPhase, i, phaseShift + Math.PI, FromExperiment.No);
                        }

                        splSetInstr.CalculateCorrelationCoefficients(workData.Matrix, outResult.Matrix, out correlation);
                    }
                    else
                    {
                        correlation = 0.0;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while evaluating the old spline is reported to the user and marks
                    // the result failed, but the new fit below still runs.
                    instr.TartUI.Notify ( NotificationLevel.Error, TartInstrError.SimpleSplineCommitFailed, ex.Message );
                    rc = false;
                }

                this.RSqrOld = correlation;

                // The new spline set is fitted to the measured matrix, then evaluated into a
                // second output zone. Correlating that zone against the measured data yields RSqr,
                // DevMax and ChiSqr.
                splSetCalc = new DMAInertiaPhaseSplineSet(workData.Matrix, new List<Guid>(outVars), instr);
                splSetCalc.BuildDMASplineVectors(numTerms);

                IResultsZone outData = buildOutputZone(aresResults);
                outData.Name = DMACalResources.DMAInertiaPhaseCalc_NewCalibration;
                splSetCalc.FillOutputMatrix(outData.Matrix, splSetCalc.LastSplineMatrix);

                double rsqr = double.NaN;
                splSetCalc.CalculateCorrelationCoefficients(workData.Matrix, outData.Matrix, out rsqr, out _devMax, out _chiSqr);

                RSqr = rsqr;
            }
            return rc;
        }

        /// <summary>
        /// commitSpline commits the Spline Matrix from splSetCalc to the CalFile worker.
        /// </summary>
        private bool commitSpline(CalFileWorker calWorker)
        {
            // Returns true whenever the matrix is valid, even if the commit fails. CommitFlag
            // tells the two outcomes apart, and a failure is reported through a notification.
            if (splSetCalc.ValidSplineMatrix)
            {
                bool rc = splSetCalc.CommitSplineMatrix(calWorker);

                if (rc)
                {
                    calWorker.RunWorkerAsync();
                    CommitFlag = true;
                }
                else
                    instr.TartUI.Notify(NotificationLevel.Error, TartInstrError.SimpleSplineCommitFailed);
                return true;
            }

            return false;
        }





        /// <summary>
        /// revertSpline commits the existing instrument spline matrix to the CalFile worker.
        /// </summary>
        private bool revertSpline(CalFileWorker calWorker)
        {
            if (splSetInstr.ValidSplineMatrix)
            {
                bool rc = splSetInstr.CommitSplineMatrix(calWorker);

                if (rc)
                {
                    calWorker.RunWorkerAsync();
                    CommitFlag = true;
                }
                else
                    instr.TartUI.Notify(NotificationLevel.Error, TartInstrError.SimpleSplineCommitFailed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes a fixed timestamp, as a file time, to the inertia phase cal-file stamp entry,
        /// pushes it to the server and waits for that transfer.
        /// </summary>
        public void UpdateCalStamp()
        {
            ISuperTartDB tds = instr.SuperTart;

            DateTime dt = new DateTime(2005, 10, 13);
            tds.SetObject(TocDef.TocDef_Cal_DMAInertiaPhaseCalFileStamp, (ulong)dt.ToFileTime());
            tds.PushObjectToServer(TocDef.TocDef_Cal_DMAInertiaPhaseCalFileStamp);
            tds.WaitTx(TocDef.TocDef_Cal_DMAInertiaPhaseCalFileStamp);
        }
        #endregion Calculations (4)

        #region Private Functions (2)

        /// <summary>
        /// Returns the first zone whose procedure type is Interrupted and whose ramp type equals
        /// SplineArrayLength, or null when none matches.
        /// </summary>
        private IResultsZone getPhaseZone(IResultsFile rf)
        {


            // Scan the file looking for a zone that contains the correct procedure
            // type and ramp type
            foreach (IResultsZone rz in rf)
            {
                if ((rz.ProcedureType == ProcedureType.Interrupted) &&
                    (rz.RampType == SplineArrayLength))
                    return rz;
            }

            return null;
        }

        /// <summary>
        /// Adds a deletable zone with one column per outVars entry and leaves the rows for the
        /// caller to fill. calculateSpline adds two such zones per run.
        /// </summary>
        private IResultsZone buildOutputZone(IResultsFile rf)
        {
            IResultsZone rz = rf.AddZone();
            using (Transaction transaction = Transaction.On(rz))
            {
                rz.ProcedureType = ProcedureType.Interrupted;
                rz.RampType = SplineArrayLength;
                rz.CanDelete = true;
                rz.Name = DMACalResources.DMAInertiaPhaseCalc_InterpolatedData;

                ResultsMatrix rm = rz.Matrix;
                using (Transaction t2 = Transaction.On(rm))
                {
                    foreach (Guid variableID in outVars)
                        rm.AddVariable(variableID);
                }
                return rz;
            }
        }

        #endregion Private Functions

        #endregion Function Members
    } // end class DMAInertiaPhaseCalc
}
