/*
 * Computes an A/D gain calibration from a calibration zone of a results file, shows the new and
 * stored slope with the fit error, and writes the slope to the instrument's TART dictionary. Init
 * picks the dictionary keys and the variable sets by panel mode, reads the stored values, and
 * finds the source zone. Inside a transaction on the results file, Init then adds an output zone
 * and runs calculateADGain, and it fills the text boxes last. calculateADGain groups points into
 * runs of equal commanded displacement, fits mean phase against 2 raised to the gain index, and
 * writes one row per gain level to the output zone. Commit uses the keys and slope set by Init,
 * and it writes the slope and a zero offset under a lock.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using ResultsZone = CalroVex.CommonComponents.ResultsHandler.IResultsZone;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;
using Dformatter = CalroVex.CommonComponents.General.DoubleFormatter;
using ResultsFile = CalroVex.CommonComponents.ResultsHandler.IResultsFile;
using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;
using FromExperiment = CalroVex.CommonComponents.ResultsHandler.FromExperiment;
using TaValidate = CalroVex.Rheology.ARES.TartDBWrapperG3.ICalValidate;

namespace CalroVex.CommonComponents.TartUI.G3.Forms
{
    public class AdGainPanel : UserControl
    {
        /// <summary>
        /// The first zone of the results file with Cal procedure type and GainCalTqAv2 ramp type,
        /// or null when there is none.
        /// </summary>
        private ResultsZone zoneSrc;
        /// <summary>
        /// The GainCal output zone that Init creates; calculateADGain fills it only when the fit
        /// succeeds.
        /// </summary>
        private ResultsZone zoneCalc;
        private Rheology.ARES.TartDBWrapperG3.ISuperTartDB tart;
        /// <summary>
        /// Set at the start of Commit, so it reads true even when a transfer fails.
        /// </summary>
        private bool commitFlag;

        /// <summary>
        /// Serializes Commit calls on this panel instance.
        /// </summary>
        readonly object lockObj = new object();
        /// <summary>
        /// Position matters: calculateADGain reads index 0 as displacement, 1 as phase and 2 as
        /// gain index, and it adds the output arrays as matrix columns 0 to 2 in this order.
        /// </summary>
        readonly Guid[] varIdsTq = { Variables.VariableConstants.OscillatoryDisplacementCommanded, Variables.VariableConstants.Delta, InstrumentAres.TartVariableConstants.ADGainIndex };
        readonly Guid[] outVarsTq = { InstrumentAres.TartVariableConstants.ADGainIndex, InstrumentAres.TartVariableConstants.PhaseLag, InstrumentAres.TartVariableConstants.ResidualPhaseLag };

        readonly Guid[] varIdsForce = { RheologyGeneral.RheologyVariableConstants.DynDispStrainCmdData, RheologyGeneral.RheologyVariableConstants.RawPhaseOscForce, InstrumentAres.TartVariableConstants.ADGainIndex };
        readonly Guid[] outVarsForce = { InstrumentAres.TartVariableConstants.InputGain, InstrumentAres.TartVariableConstants.PhaseLag, InstrumentAres.TartVariableConstants.ResidualPhaseLag };

        readonly Guid[] varIdsDisp = { RheologyGeneral.RheologyVariableConstants.DynDispStrainCmdData, RheologyGeneral.RheologyVariableConstants.RawPhaseAxialDisp, InstrumentAres.TartVariableConstants.ADDispGainIndex };
        readonly Guid[] outVarsDisp = { InstrumentAres.TartVariableConstants.InputGain, InstrumentAres.TartVariableConstants.PhaseLag, InstrumentAres.TartVariableConstants.ResidualPhaseLag };

        /// <summary>
        /// Compared with instrTypeInstr after the fit; a mismatch makes the result false even
        /// though the output zone is filled.
        /// </summary>
        ResultsHandler.InstrumentGeneral.InstrumentType instrTypeData;
        ResultsHandler.InstrumentGeneral.InstrumentType instrTypeInstr;

        /// <summary>
        /// Selects both the dictionary keys and the variable arrays; Force and Torque share keys
        /// but read different phase variables.
        /// </summary>
        ADPanelMode panelMode;

        // results
        double slopeNew;
        /// <summary>
        /// Read from the dictionary in Init, or 0.0 when the key is absent.
        /// </summary>
        double slopeOld;
        double offsetNew;
        double offsetOld;
        double fitError;
        /// <summary>
        /// Both keys stay unset if Init receives a mode its switch doesn't handle, and then
        /// groupBox1 gets an empty caption.
        /// </summary>
        Rheology.ARES.TartDBWrapperG3.TocDef tdSlope;
        Rheology.ARES.TartDBWrapperG3.TocDef tdOffset;

        // tart test frequency
        const double testFreq = 2 * Math.PI * 100.0;	// rad/s
        /// <summary>
        /// Absolute tolerance in rad/s around testFreq (about 628.319); a point at 628.30 passes
        /// (difference 0.019), one at 628.35 fails (0.031).
        /// </summary>
        const double freqTol = 0.02;


        private GroupBox groupBox1;
        private Label label6;
        private Label label5;
        private TextBox ErrorBox;
        private Label label4;
        private Label label2;
        private TextBox slopeBoxNew;
        private TextBox slopeBoxOld;
        private Label failLbl;
        private Label missingDataLbl;
        private System.ComponentModel.IContainer components = null;

        public AdGainPanel()
        {
            InitializeComponent();
            // Both labels share one spot and are shown only by calculateADGain when it fails.
            failLbl.Visible = false;
            missingDataLbl.Visible = false;
        }

        public bool CommitFlag
        {
            get { return commitFlag; }
        }

        // calculate and display a/d gain cal results
        public bool Init(InstrumentAresG3.ITartInstrument instr, InstrumentAresG3.ResultsFileAresG3 rf, ADPanelMode pMode)
        {
            // Returns true only when a source zone exists, at least five gain levels are fitted,
            // and the instrument types match.
            bool ans = false;
            tart = instr.SuperTart;
            panelMode = pMode;
            instrTypeInstr = instr.InstrumentType;

            string forceAresLbl = "";
            switch (panelMode)
            {
                case ADPanelMode.Force:
                case ADPanelMode.Torque:
                    tdSlope = Rheology.ARES.TartDBWrapperG3.TocDef.RATNormalGain;
                    tdOffset = Rheology.ARES.TartDBWrapperG3.TocDef.RATNormalOffset;
                    forceAresLbl = panelMode == ADPanelMode.Torque ? Properties.Resources.ADGainAresTqMode : Properties.Resources.ADGainAresRSAForceMode;
                    break;
                case ADPanelMode.Disp:
                    tdSlope = Rheology.ARES.TartDBWrapperG3.TocDef.RATStrainTorqueGain;
                    tdOffset = Rheology.ARES.TartDBWrapperG3.TocDef.RATStrainTorqueOffset;
                    forceAresLbl = Properties.Resources.ADGainAresRSAStnMode;
                    break;
            }


            groupBox1.Text = forceAresLbl;

            // A missing key yields 0.0 rather than an exception.
            slopeOld = tart.TartDic.HasKey(tdSlope) ? tart.TartDic.GetTV(tdSlope).GetDouble() : 0.0;
            offsetOld = tart.TartDic.HasKey(tdOffset) ? tart.TartDic.GetTV(tdOffset).GetDouble() : 0.0;

            instrTypeData = rf.InstrumentType;			// results zone type
            zoneSrc = getCalZone(rf);						// source cal zone

            // Without a source zone no output zone is added, and fillForm shows whatever slopeNew
            // and fitError already hold, zero on a fresh panel.
            if (zoneSrc != null)
            {
                using (General.Transaction f = General.Transaction.On(rf))
                {
                    zoneCalc = rf.AddZone(ResultsHandler.InstrumentGeneral.ProcedureType.GainCal, false, false, false, false);
                    zoneCalc.RampType = (int)Rheology.ARES.TartDBWrapperG3.RampType.GainCalResult;
                    zoneCalc.Name = forceAresLbl;

                    ans = calculateADGain();
                }
            }
            fillForm();
            return ans;
        }


        /// <summary>
        /// The panel mode plays no part in the search; the first matching zone in enumeration order
        /// wins.
        /// </summary>
        private ResultsZone getCalZone(ResultsFile rf)
        {
            // find cal zone
            ResultsZone srcZone = null;
            foreach (var z in rf)
            {
                if (z.ProcedureType == ResultsHandler.InstrumentGeneral.ProcedureType.Cal)
                {
                    if (z.RampType == (uint)Rheology.ARES.TartDBWrapperG3.RampType.GainCalTqAv2)
                    {
                        srcZone = z;
                        break;
                    }
                }
            }
            return srcZone;
        }

        private void fillForm()
        {
            slopeBoxNew.Text = formatDbl(slopeNew);
            slopeBoxOld.Text = formatDbl(slopeOld);
            ErrorBox.Text = formatDbl(fitError);
        }

        /// <summary>
        /// The slope is written, then the offset is written as zero. Both are recorded in
        /// calValidate first. The return value is true only when both transfer waits succeed.
        /// </summary>
        public bool Commit(Rheology.ARES.TartDBWrapperG3.ICalValidate calValidate)
        {
            // The flag is set before any write so that callers can tell a commit was attempted.
            commitFlag = true;
            lock (lockObj)
            {
                calValidate.AddValidate(tdSlope, (float)slopeNew);
                calValidate.AddValidate(tdOffset, 0.0f);

                tart.TartDic.GetTV(tdSlope).SetValue(slopeNew);
                tart.PushObjectToServer(tdSlope);
                // Both the slope and the offset wait decide the return value.
                bool slopeOk = tart.WaitTx(tdSlope);
                // The previous-value box is updated only after the slope transfer is confirmed.
                if (slopeOk)
                    slopeBoxOld.Text = slopeBoxNew.Text;	// update stored cal display

                tart.TartDic.GetTV(tdOffset).SetValue(0.0);
                tart.PushObjectToServer(tdOffset);
                bool offsetOk = tart.WaitTx(tdOffset);
                return slopeOk && offsetOk;
            }
        }


        // a/d gain cal calculation
        private bool calculateADGain()
        {
            bool ans = false;

            Guid[] varIdArray = null;
            Guid[] outVarArray = null;

            switch (panelMode)
            {
                case ADPanelMode.Torque:
                    varIdArray = varIdsTq;
                    outVarArray = outVarsTq;
                    break;
                case ADPanelMode.Force:
                    varIdArray = varIdsForce;
                    outVarArray = outVarsForce;
                    break;

                case ADPanelMode.Disp:
                    varIdArray = varIdsDisp;
                    outVarArray = outVarsDisp;
                    break;

            }

            // get source data
            ResultsMatrix sm = zoneSrc.Matrix;
            // Requires all three mode variables plus angular frequency; otherwise the missing-data
            // label is shown.
            if (!sm.ContainsVariables(new List<Guid>(varIdArray))
                || !sm.ContainsVariable(Variables.VariableConstants.AngularFrequency)
                )
            {
                missingDataLbl.Visible = true;
                return false;
            }

            // check angular frequency
            int angInd = sm.GetVariableIndex(Variables.VariableConstants.AngularFrequency);
            // A single point off the test frequency rejects the whole zone.
            for (int ipt = 0; ipt < sm.PointCount; ipt++)
            {
                double q = sm.GetDouble(angInd, ipt);
                if (Math.Abs(q - testFreq) > freqTol)
                {
                    missingDataLbl.Visible = true;
                    return false;
                }
            }


            int varIndDisp = sm.GetVariableIndex(varIdArray[0]);
            int varIndTq = sm.GetVariableIndex(varIdArray[1]);
            int varIndGainInd = sm.GetVariableIndex(varIdArray[2]);
            int ptCount = sm.PointCount;

            // count distinct displacements
            int displCount = 1;
            // Counts changes between consecutive points, not unique values: displacements A, A, B,
            // A give 3. The count sizes r before any rows are filled.
            double dval = sm.GetDouble(varIndDisp, 0);
            for (int ipt = 0; ipt < ptCount; ipt++)
            {
                double curDispVal = sm.GetDouble(varIndDisp, ipt);
                if (!curDispVal.EqualishTo(dval))
                {
                    displCount++;
                    dval = curDispVal;
                }
            }

            // scan for max torque at each displacement
            CalroVex.CommonComponents.Analysis.TAMatrix r = new CalroVex.CommonComponents.Analysis.TAMatrix(displCount, 3);
            // Column 0 of r holds 2 raised to the gain index, column 1 holds phase relative to the
            // first level, and column 2 holds the residual from the fit.
            int tCount = 0;
            int rInd = 0;
            double tsum = 0.0;
            double gsum = 0.0;

            // gSum (int) accumulates gain indices, while gsum above holds the first level's phase
            // baseline.
            int gSum = 0;

            dval = sm.GetDouble(varIndDisp, 0);
            // Runs one step past the last point; that step uses displacement 0.0 to flush the
            // final run and then breaks.
            for (int ipt = 0; ipt <= ptCount; ipt++)
            {
                double curDispVal = ipt < ptCount ? sm.GetDouble(varIndDisp, ipt) : 0.0;
                // On a change of displacement, the run ends as row rInd. Example: a run with mean
                // phase -0.30 gives yy 0.30, and with a first-level baseline of 0.10 the row
                // stores 0.20, while row 0 always stores 0. A run with no accepted points doesn't
                // advance rInd.
                if (!curDispVal.EqualishTo(dval) && tCount > 0)
                {
                    double xx = (double)(gSum) / (double)(tCount);
                    r[rInd, 0] = Math.Pow(2.0, xx);
                    double yy = -tsum / (double)tCount;
                    if (rInd == 0)
                        gsum = yy;
                    r[rInd, 1] = yy - gsum;
                    dval = curDispVal;
                    tsum = 0.0;

                    gSum = 0;

                    tCount = 0;
                    rInd++;
                }
                // A zero displacement stops the scan after the preceding run is flushed.
                if (curDispVal.IsZeroish()) break;

                double torq = sm.GetDouble(varIndTq, ipt);
                int gainInd = sm.GetInt(varIndGainInd, ipt);
                // Only points whose gain index equals the row being filled count, so the nth run
                // must be taken at gain index n, and column 0 becomes 2^rInd: row 3 gives 8.
                if (rInd == gainInd)
                {
                    tsum += torq;

                    // add in gain index
                    gSum += gainInd;

                    tCount++;
                }
            }

            // remove any trailing empty slots
            for (int ir = displCount - 1; ir > 0; ir--)
                if (r[ir, 0].IsZeroish()) r.RemoveRow(ir);

            // The loop above removes rows above index 0 whose column 0 is zero; at least five
            // remaining levels are needed, otherwise the fail label shows and the result is false.
            displCount = r.RowCount;
            if (displCount >= 5)
            {
                // The code takes Coefficients[0] as the offset and Coefficients[1] as the slope of
                // column 1 against column 0.
                CalroVex.CommonComponents.Analysis.Polynomial p = new CalroVex.CommonComponents.Analysis.Polynomial(r, 0, 1, 2);
                offsetNew = p.Coefficients[0];
                slopeNew = p.Coefficients[1];
                fitError = p.Error;

                // Residuals are computed before the division below, so they are in the same units
                // as column 1.
                for (int ir = 0; ir < displCount; ir++)
                    r[ir, 2] = r[ir, 1] - (slopeNew * r[ir, 0] + offsetNew);

                // convert slope & offset to rad
                slopeNew /= testFreq;
                // The slope and offset are both divided by testFreq: a slope of 0.0628 becomes
                // about 1.0e-4.
                offsetNew /= testFreq;

                // add output variables
                foreach (Guid g in outVarArray)
                    zoneCalc.Matrix.AddVariable(g);


                ResultsMatrix zm = zoneCalc.Matrix;

                // copy source data to output zone
                for (int ir = 0; ir < displCount; ir++)
                {
                    double x = r[ir, 0];
                    // Column 0 minus one gives the stored gain id: 2^3 - 1 = 7 for row 3.
                    if (x.NotZeroish())
                    {
                        zm.AddPoint();
                        zm.SetValue(0, ir, x - 1.0, FromExperiment.Yes);	// gain id
                        zm.SetValue(1, ir, r[ir, 1], FromExperiment.Yes);	// phase lag
                        zm.SetValue(2, ir, r[ir, 2], FromExperiment.Yes);	// residual phase lag
                    }
                }
                // A mismatch still leaves the output zone and form filled but returns false.
                ans = instrTypeInstr == instrTypeData;
            }
            else
                failLbl.Visible = true;

            return ans;
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Mirrors the caption into groupBox1 so the visible title follows Text.
                groupBox1.Text = value;
                base.Text = value;
            }
        }

        private string formatDbl(double x)
        {
            // The three boxes and SummaryString all share this one scientific format.
            return Dformatter.Format(x, DoubleFormat.Sci, 10, 5, false);
        }

        public string SummaryString
        {
            get
            {
                // Reports only the new slope, after its division by testFreq.
                return string.Format(Properties.Resources.ADGainCalSummaryString, formatDbl(slopeNew));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new System.Windows.Forms.GroupBox();
            this.missingDataLbl = new System.Windows.Forms.Label();
            this.failLbl = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.ErrorBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.slopeBoxNew = new System.Windows.Forms.TextBox();
            this.slopeBoxOld = new System.Windows.Forms.TextBox();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.missingDataLbl);
            groupBox1.Controls.Add(this.failLbl);
            groupBox1.Controls.Add(this.label6);
            groupBox1.Controls.Add(this.label5);
            groupBox1.Controls.Add(this.ErrorBox);
            groupBox1.Controls.Add(this.label4);
            groupBox1.Controls.Add(this.label2);
            groupBox1.Controls.Add(this.slopeBoxNew);
            groupBox1.Controls.Add(this.slopeBoxOld);
            groupBox1.Location = new System.Drawing.Point(10, 10);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(308, 110);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Torque Channel";
            // 
            // missingDataLbl
            // 
            this.missingDataLbl.AutoSize = true;
            this.missingDataLbl.Location = new System.Drawing.Point(7, 86);
            this.missingDataLbl.Name = "missingDataLbl";
            this.missingDataLbl.Size = new System.Drawing.Size(162, 13);
            this.missingDataLbl.TabIndex = 17;
            this.missingDataLbl.Text = "Missing required data for analysis";
            // 
            // failLbl
            // 
            this.failLbl.AutoSize = true;
            this.failLbl.Location = new System.Drawing.Point(6, 86);
            this.failLbl.Name = "failLbl";
            this.failLbl.Size = new System.Drawing.Size(286, 13);
            this.failLbl.TabIndex = 16;
            this.failLbl.Text = "Slope/offset calculation failed: too few gain levels detected";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(114, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "New Value";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(193, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Previous Value";
            // 
            // ErrorBox
            // 
            this.ErrorBox.Location = new System.Drawing.Point(119, 63);
            this.ErrorBox.Name = "ErrorBox";
            this.ErrorBox.ReadOnly = true;
            this.ErrorBox.Size = new System.Drawing.Size(71, 20);
            this.ErrorBox.TabIndex = 10;
            this.ErrorBox.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 66);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Fit Error";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Gain slope [rad/gain]";
            // 
            // slopeBoxNew
            // 
            this.slopeBoxNew.Location = new System.Drawing.Point(119, 37);
            this.slopeBoxNew.Name = "slopeBoxNew";
            this.slopeBoxNew.ReadOnly = true;
            this.slopeBoxNew.Size = new System.Drawing.Size(71, 20);
            this.slopeBoxNew.TabIndex = 4;
            this.slopeBoxNew.TabStop = false;
            // 
            // slopeBoxOld
            // 
            this.slopeBoxOld.Location = new System.Drawing.Point(196, 37);
            this.slopeBoxOld.Name = "slopeBoxOld";
            this.slopeBoxOld.ReadOnly = true;
            this.slopeBoxOld.Size = new System.Drawing.Size(71, 20);
            this.slopeBoxOld.TabIndex = 1;
            this.slopeBoxOld.TabStop = false;
            // 
            // AdGainPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox1);
            this.Name = "AdGainPanel";
            this.Size = new System.Drawing.Size(321, 127);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
