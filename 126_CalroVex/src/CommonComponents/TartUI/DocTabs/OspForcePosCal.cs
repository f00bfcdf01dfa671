/*
 * Shows a force versus position calibration: on construction it finds the calibration zone in a
 * ResultsFileAresG3 results file, fits a polynomial of force against displacement and shows the
 * fitted coefficients, the instrument's current C1 and C2, and residuals before and after
 * correction. Construction sets the instrument handle and the fitted c1 and c2, and the Apply
 * handler reads them later. Apply pushes c1 and c2 to the instrument database, stamps the
 * calibration date, then asks the instrument to update and save its data. Exit removes the view
 * from its document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public partial class OspForcePosCal : DocTabBase, ISpecialDispose
    {
        /// <summary>
        /// NaN means no fit has run yet, so apply refuses to push anything when construction
        /// failed.
        /// </summary>
        private float c1 = float.NaN;
        private float c2 = float.NaN;

        /// <summary>
        /// Set only when the app's instrument is an ITartInstrument; every later database call goes
        /// through it.
        /// </summary>
        private ITartInstrument instr;

        /// <summary>
        /// Divisor in the force scaling, so a zero read from the database is replaced before use.
        /// </summary>
        private double xducerMass = 0;

        /// <summary>
        /// Column order of the matrix built from the zone; the Guid.Empty third slot lines up with
        /// iCorrForce, which calcResidual overwrites with corrected force.
        /// </summary>
        private readonly Guid[] ospVars = new Guid[] 
        {
            RheologyVariableConstants.OspTransDispMagData,
            VariableConstants.StdyNormalForce,
            Guid.Empty,
        };

        private const int iDisp = 0;
        private const int iForce = 1;
        private const int iCorrForce = 2;
        private const int skipPtCnt = 64;
        private const TocDef calTD = TocDef.DynNfCalDate;

        public OspForcePosCal(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            InitializeComponent();
            this.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.scalers16;
            this.Title = "ForcePositionCal";
            // The button starts enabled only when a zone was found and a fit was shown.
            applyButton.Enabled = initCalculate();
        }

        /// <summary>
        /// Use the ISpecialDispose pattern to make sure the child resources 
        /// (that are disposable) are disposed in a deterministic fashion.
        /// </summary>
        public void SpecialDispose(bool disposing)
        {
            if (disposing)
            {
                DisposeForm();
                DisconnectEvents();
            }
        }

        private void DisposeForm()
        {

        }

        private void DisconnectEvents()
        {

        }

        private bool initCalculate()
        {
            if (MainApp.App is IHasInstrument)
            {
                if ((MainApp.App as IHasInstrument).Instrument is ITartInstrument && Doc is IResults)
                {
                    instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                    IResultsFile rf = (Doc as IResults).Results;
                    // Any other results file type leaves the view with no fit and Apply disabled.
                    if (rf is ResultsFileAresG3) return initCalculate(rf as ResultsFileAresG3);
                }
            }
            return false;
        }

        private List<double> fetchCurrent()
        {
            ISuperTartDB tartDB = instr.SuperTart;
            List<double> retval = new List<double>();
            // A database exception leaves the list with zero or one entry, which fill treats as no
            // previous values.
            try
            {
                retval.Add(tartDB.PullFloatObject(TocDef.SP_NORM_POSN_CORR1));
                retval.Add(tartDB.PullFloatObject(TocDef.SP_NORM_POSN_CORR2));
            }
            catch (TartDBExeception) { };
            return retval;
        }

        private bool apply()
        {
            // Only C1 and C2 are written, never C0; && stops at the first failed push, so C2 is
            // not sent if C1 fails.
            if (!Single.IsNaN(c1) && !Single.IsNaN(c2)) return pushFloat(c1, TocDef.SP_NORM_POSN_CORR1) && pushFloat(c2, TocDef.SP_NORM_POSN_CORR2);
            return false;
        }

        private bool pushFloat(float x, TocDef td)
        {
            ISuperTartDB tartDB = instr.SuperTart;
            tartDB.SetObject(td, x);
            tartDB.PushObjectToServer(td);
            // The result is whether the server acknowledged the transfer.
            return tartDB.WaitTx(td);
        }
        
        /// <summary>
        /// Each residual is the square root of the summed squared deviations from the mean, divided
        /// by the row count; for forces 1 and 3 the mean is 2, the sum is 2, and the residual is
        /// sqrt(2)/2, about 0.707. The corrected residual does the same on force minus the fitted
        /// curve at each displacement.
        /// </summary>
        private void calcResidual(List<double> coeff, TAMatrix m, out double residualUnCorr, out double redsualCorr)
        {
            int c = m.RowCount;
            double sum = 0;
            for (int i = 0; i < c; i++) sum += m[i, iForce];
            double mean = sum / c;
            sum = 0;
            for (int i = 0; i < c; i++)
            {
                double d = m[i, iForce] - mean;
                sum += d * d;
            }
            residualUnCorr = Math.Sqrt(sum) / c;
            for (int i = 0; i < c; i++)
            {
                double d = m[i, iDisp];
                double force = coeff[0] + (coeff[1] * d) + (coeff[2] * d * d);
                // Writes into the scratch column, so the matrix passed in is changed.
                m[i, iCorrForce] = m[i, iForce] - force;
            }
            sum = 0;
            for (int i = 0; i < c; i++) sum += m[i, iCorrForce];
            double meanCorr = sum / c;
            sum = 0;
            for (int i = 0; i < c; i++)
            {
                double d = m[i, iCorrForce] - meanCorr;
                sum += d * d;
            }
            redsualCorr = Math.Sqrt(sum) / c;
        }

        private bool initCalculate(ResultsFileAresG3 aresResults)
        {
            ISuperTartDB tartDB = instr.SuperTart;
            this.xducerMass = tartDB.PullFloatObject(TocDef.SP_XDUCERMASS);
            // Zero falls back to a fixed mass so the force scaling below never divides by zero.
            if (xducerMass == 0) xducerMass = 575;
            // The file transaction stays open around the zone's transaction while the matrix is
            // read.
            using (Transaction t = Transaction.On(aresResults))
            {
                IResultsZone z = getCalZone(aresResults);
                if (z == null)
                    return false;
                using (Transaction t2 = Transaction.On(z))
                {
                    TAMatrix m = new TAMatrix(z.Matrix, new List<Guid>(ospVars), false);
                    // The first skipPtCnt rows (or all, when fewer) are marked NaN so RemoveNaN
                    // drops them.
                    for (int i = 0; i < skipPtCnt && i < m.RowCount; i++) { m[i, iDisp] = double.NaN; m[i, iForce] = double.NaN; }
                    // Drops the skipped rows plus any rows whose data was already NaN.
                    m.RemoveNaN();
                    for (int i = 0; i < m.RowCount; i++)
                    {
                        m[i, iDisp] = m[i, iDisp] * (1000); // micrometers -> nm
                        m[i, iForce] = m[i, iForce] * (-101.9716213/xducerMass); // N -> mN; convert to forcekg and '-' for sign
                    }
                    Polynomial p = new CalroVex.CommonComponents.Analysis.Polynomial(m, iDisp, iForce , 3);
                    fill(m, new List<double>(p.Coefficients));
                }
            }
            return true;
        }

        private void fill(TAMatrix m, List<double> coeffList)
        {
            List<double> cur = fetchCurrent();
            // Previous values show only when both reads succeeded.
            if (cur.Count == 2)
            {
                c1Prev.Text = formatScientific(cur[0]);
                c2Prev.Text = formatScientific(cur[1]);
            }
            if (coeffList.Count == 3)
            {
                c0Calc.Text = formatScientific(coeffList[0]);
                c1Calc.Text = formatScientific(coeffList[1]);
                c2Calc.Text = formatScientific(coeffList[2]);
            }
            double residualUnCorrected;
            double residualCorrected;
            // calcResidual indexes coeffList[0] to [2] whatever its count, unlike the display
            // check above.
            calcResidual(coeffList, m, out residualUnCorrected, out residualCorrected);
            unCorrRes.Text = formatScientific(residualUnCorrected);
            corrRes.Text = formatScientific(residualCorrected);
            // Stored as float because they are pushed to float database objects.
            c1 = (float)coeffList[1];
            c2 = (float)coeffList[2];
        }

        #region event handlers

        private void onApply(object sender, EventArgs e)
        {
            // The button stays disabled after this handler returns, whether apply succeeded or
            // not.
            applyButton.Enabled = false;
            Cursor = Cursors.WaitCursor;
            if (apply())
            {
                string details = "C1 = " + formatScientific(c1) +
                                 " C2 = " + formatScientific(c2);
                instr.TartUI.InfoMsg(AresInfoMsg.DynamicNFCal, details);

                ISuperTartDB tartDB = instr.SuperTart;
                // The calibration date is written only after both coefficients were acknowledged.
                tartDB.SetObject(TocDef.DynNfCalDate, (ulong)DateTime.Now.ToFileTime());
                tartDB.PushObjectToServer(TocDef.DynNfCalDate);
                tartDB.WaitTx(TocDef.DynNfCalDate);
                // Its bool result is not checked here; it is reported through a notification.
                doTDBSave();
            }
            Cursor = Cursors.Default;
        }
        private void onExit(object sender, EventArgs e)
        {
            Doc.RemoveView(Settings);
        }

        #endregion

        #region utilities

        /// <summary>
        /// Double formatter in scientific at a uniform width.
        /// </summary>
        protected string formatScientific(double d)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.Scientific, 8, 4, false);
        }

        /// <summary>
        /// The Ortho NF cal is Ramp 9, ProcType is RheoCal
        /// </summary>
        private IResultsZone getCalZone(IResultsFile rf)
        {
            IResultsZone z = null;
            // The first zone that matches both tests wins; null when none matches.
            foreach (IResultsZone z1 in rf)
            {
                if (z1.ProcedureType == ProcedureType.AresCalibration)
                {
                    if (z1.RampType == 9)
                    {
                        z = z1;
                        break;
                    }
                }
            }
            return z;
        }
        protected bool doTDBSave()
        {
            ISuperTartDB tartDB = instr.SuperTart;
            bool brtrn = false;
            tartDB.SetCmdOpRemote(OpId.UpdateTestData);
            // SaveData is sent only after UpdateTestData is acknowledged, and either failure
            // leaves the result false.
            if (tartDB.WaitTx(TocDef.CMDT_OPCTRL))
            {
                tartDB.SetCmdOpRemote(OpId.SaveData);
                if (tartDB.WaitTx(TocDef.CMDT_OPCTRL)) brtrn = true;
            }
            // Reports the outcome at Info level whether or not the save succeeded.
            instr.TartUI.Notify(NotificationLevel.Info, TartInstrError.N_CMD_RSP, string.Format(" Do TDBSave {0}", brtrn));
            return brtrn;
        }
        #endregion

    }
}
