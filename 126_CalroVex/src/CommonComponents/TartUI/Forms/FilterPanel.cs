/*
 * Computes a filter slope from a results matrix and lets the user write it to an instrument value
 * and validate it. SetTocDef must run first: it binds the instrument database, the results zone
 * and the TocDef, and reads the current value into slopeRef and slopeOld. Calculate builds a
 * Polynomial for each of ten interleaved point sets, then shows the mean and spread of one
 * coefficient. Commit writes that mean, and Reset writes slopeRef back; both push the value to the
 * server and wait under lockObj.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using System.Collections.Generic;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.G3.Forms
{
    public class FilterPanel : UserControl
    {
        private IResultsZone zone;
        private ISuperTartDB tart;
        /// <summary>
        /// Set by Commit before it writes, so it reads true after any Commit call whether or not
        /// the transfer succeeded.
        /// </summary>
        private bool commitFlag = false;
        private InstrumentGeneral.InstrumentType onlineInstr;
        private double slopeNew;
        private double slopeOld;
        /// <summary>
        /// Value read in SetTocDef; Reset writes it back, and nothing shown here changes it
        /// afterwards.
        /// </summary>
        private double slopeRef;
        /// <summary>
        /// Population standard deviation of the ten coefficients Calculate averages, shown in
        /// ErrorBox.
        /// </summary>
        private double slopeRsd;  // slopeRelStdDev
        private TocDef tdSlope;
        /// <summary>
        /// Serializes Reset and Commit so their write, push and wait steps for the same TocDef
        /// don't interleave.
        /// </summary>
        private readonly object lockObj = new object();
        const double magicMinRate = 6410.0;

        private GroupBox groupBox1;
        private Label label6;
        private Label label5;
        private TextBox ErrorBox;
        private Label label4;
        private Label label2;
        private TextBox slopeBoxNew;
        private TextBox slopeBoxOld;

        private int ptsPerOctive = 10;
        private int octavesTotal = 4;

        /// <summary>
        /// Order matters in each of these arrays: Calculate takes index 0 as the frequency column
        /// and subtracts the column at index 2 from the one at index 1.
        /// </summary>
        private readonly Guid[] aresVars = new Guid[] {
                                VariableConstants.AngularFrequency,
                                RheologyVariableConstants.RawPhaseTorque,
                                RheologyVariableConstants.RawPhaseDisplacement,
                            };

        private readonly Guid[] rsaVars = new Guid[] {
                                VariableConstants.AngularFrequency,
                                RheologyVariableConstants.RawPhaseOscForce,
                                RheologyVariableConstants.RawPhaseAxialDisp,
                            };

        private readonly Guid[] ospVars = new Guid[] {
                                VariableConstants.AngularFrequency,
                                RheologyVariableConstants.OspDynForcePhaseData,
                                RheologyVariableConstants.OspDynDispPhaseData,
                            };

        private IContainer components = null;

        public FilterPanel()
        {
            InitializeComponent();
        }

        public bool CommitFlag
        {
            get { return this.commitFlag; }
        }

        public string SummaryString
        {
            get
            {
                return String.Format("Slope = {0}", this.formatDbl(slopeNew));
            }
        }

        public void SetTocDef(ITartInstrument instr, IResultsZone z, TocDef td)
        {
            this.tart = instr.SuperTart;
            this.onlineInstr = instr.InstrumentType;
            this.tdSlope = td;
            this.zone = z;
            slopeRef = slopeOld = this.tart.TartDic.GetTV(this.tdSlope).GetDouble();
            slopeBoxOld.Text = this.formatDbl(slopeOld);
        }

        /// <summary>
        /// Restores the value read in SetTocDef and returns WaitTx's result; it does not touch the
        /// text boxes.
        /// </summary>
        public bool Reset()
        {
            lock (lockObj)
            {
                this.tart.TartDic.GetTV(this.tdSlope).SetValue(slopeRef);
                this.tart.PushObjectToServer(this.tdSlope);
                return this.tart.WaitTx(this.tdSlope);
            }
        }

        /// <summary>
        /// Writes slopeNew, copies the new text into the previous-value box before waiting, and
        /// adds a validation entry only when WaitTx returns true; the value is narrowed to float
        /// for that entry.
        /// </summary>
        public bool Commit(ICalValidate calValidate)
        {
            this.commitFlag = true;
            lock (lockObj)
            {
                tart.TartDic.GetTV(tdSlope).SetValue(slopeNew);
                tart.PushObjectToServer(tdSlope);
                slopeBoxOld.Text = slopeBoxNew.Text;
                bool retval = tart.WaitTx(tdSlope);
                if (retval)
                {
                    calValidate.AddValidate(this.tdSlope, (float)this.slopeNew);
                }
                return retval;
            }
        }

        /// <summary>
        /// bOk is only ever set false, never true, so the caller must set it true beforehand; on an
        /// instrument mismatch the results are still computed and shown before bOk is cleared.
        /// </summary>
        public void Calculate(InstrumentGeneral.InstrumentType instrType, bool bOspFlag, ref bool bOk)
        {
            ResultsMatrix m = zone.Matrix;
            Guid[] vars;
            // The OSP column set takes precedence over the instrument type check.
            if (bOspFlag)
            {
                vars = ospVars;
            }
            else
            {
                vars = InstrumentHelper.IsAresInstrument(instrType) ? aresVars : rsaVars;
            }

            // Missing columns leave the displayed values and slopeNew unchanged.
            if (!m.ContainsVariables(new List<Guid>(vars)))
            {
                bOk = false;
                return;
            }

            int freqCol = m.GetVariableIndex(vars[0]);
            int phaseCol = m.GetVariableIndex(vars[1]);
            int displacementCol = m.GetVariableIndex(vars[2]);

            // determine highest available shear rate
            double maxShear = Double.NegativeInfinity;
            // With no points the loop does not run, maxShear stays negative infinity and four
            // octaves are used.
            double[] freqList = m.GetDoubles(freqCol, 0, (int)m.PointCount, true);
            for (int row = 0; row < m.PointCount; row++)
            {
                if (freqList[row] > maxShear)
                {
                    maxShear = freqList[row];
                }
            }
            // octavesTotal is chosen afresh on each call, so an earlier five-octave run does not
            // carry over to later calls.
            octavesTotal = 4;
            // Example: a highest frequency of 700 gives five octaves, so rows up to 4 * 10 + 9 =
            // 49 are read and the matrix must hold at least 50 points; four octaves need 40.
            if (maxShear > 630.0)
            { // need to permit 5
                octavesTotal = 5;
            }

            TAMatrix rsltsAll = new TAMatrix(ptsPerOctive, 3); // allocate for 3 results, so we can calc std deviation
            // One row per octave: column 0 is frequency, column 1 the phase difference at that
            // frequency for the current offset.
            TAMatrix rsltsForOnePt = new TAMatrix(octavesTotal, 2);
            for (int offset = 0; offset < ptsPerOctive; offset++)
            {
                for (int octave = 0; octave < octavesTotal; octave++)
                {
                    rsltsForOnePt[octave, 0] = m.GetDouble(freqCol, octave * ptsPerOctive + offset);
                    double x1 = m.GetDouble(phaseCol, octave * ptsPerOctive + offset);
                    double x2 = m.GetDouble(displacementCol, octave * ptsPerOctive + offset);
                    rsltsForOnePt[octave, 1] = x1 - x2;
                }
                // Each offset takes every tenth row starting at that offset, one from each octave,
                // giving four or five points for the Polynomial.
                Polynomial poly = new Polynomial(rsltsForOnePt, 0, 1, 2);
                // choose "corners"  in the geometricResults channels consistent with the filterToolsSLope TOD var
                //  even if the octaves don't imply it

                // ( 2 * pi * frequency = shear rate ), and since it's all divided by a scalar constant it all cancels out eventually
                rsltsAll[offset, 0] = magicMinRate * Math.Pow(2.0, (double)offset / ptsPerOctive);
                for (int i = 0; i < 2; i++)
                {
                    rsltsAll[offset, i + 1] = poly.Coefficients[i];  // only the first 2 coeffs( the linear ones )
                }
            }
            // now finish by analyzing all of these values..
            double sumY = 0.0;
            double sumY2 = 0.0;
            for (int offset = 0; offset < ptsPerOctive; offset++)
            { // NOTE: need to do value index 2,   not 1, since one of the inputs needs removal.
              // since we're not doing a true poly fit, we don't care about x anyway.
                double thisY = rsltsAll[offset, 2];
                sumY += thisY;
                sumY2 += thisY * thisY;
            }
            // Mean and population standard deviation from running sums: if all ten values are 0.5,
            // sumY is 5, sumY2 is 2.5, slopeNew is 0.5 and slopeRsd is sqrt((2.5 - 10 * 0.25) /
            // 10) = 0.
            slopeNew = sumY / ptsPerOctive;
            slopeRsd = Math.Sqrt((sumY2 - ptsPerOctive * slopeNew * slopeNew) / ptsPerOctive);
            this.slopeBoxNew.Text = this.formatDbl(this.slopeNew);
            this.ErrorBox.Text = this.formatDbl(this.slopeRsd);

            if (instrType != this.onlineInstr)
            {
                bOk = false;
            }
            return;
        }


        public override string Text
        {
            get { return base.Text; }
            // Also copies the text to the group box caption, so the panel's Text shows as the
            // frame title.
            set
            {
                this.groupBox1.Text = value;
                base.Text = value;
            }
        }
        private string formatDbl(double x)
        {
            return DoubleFormatter.Format(x, DoubleFormatter.DoubleFormat.eFixed, 10, 5);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.ErrorBox = new TextBox();
            this.label4 = new Label();
            this.label2 = new Label();
            this.slopeBoxNew = new TextBox();
            this.slopeBoxOld = new TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.ErrorBox);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.slopeBoxNew);
            this.groupBox1.Controls.Add(this.slopeBoxOld);
            this.groupBox1.Location = new Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(232, 91);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(69, 16);
            this.label6.Name = "label6";
            this.label6.Size = new Size(59, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "New Value";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(148, 16);
            this.label5.Name = "label5";
            this.label5.Size = new Size(78, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Previous Value";
            // 
            // ErrorBox
            // 
            this.ErrorBox.Location = new Point(72, 63);
            this.ErrorBox.Name = "ErrorBox";
            this.ErrorBox.ReadOnly = true;
            this.ErrorBox.Size = new Size(60, 20);
            this.ErrorBox.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(7, 66);
            this.label4.Name = "label4";
            this.label4.Size = new Size(43, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Fit Error";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(7, 40);
            this.label2.Name = "label2";
            this.label2.Size = new Size(59, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Filter Slope";
            // 
            // slopeBoxNew
            // 
            this.slopeBoxNew.Location = new Point(72, 37);
            this.slopeBoxNew.Name = "slopeBoxNew";
            this.slopeBoxNew.ReadOnly = true;
            this.slopeBoxNew.Size = new Size(60, 20);
            this.slopeBoxNew.TabIndex = 4;
            // 
            // slopeBoxOld
            // 
            this.slopeBoxOld.Location = new Point(151, 37);
            this.slopeBoxOld.Name = "slopeBoxOld";
            this.slopeBoxOld.ReadOnly = true;
            this.slopeBoxOld.Size = new Size(60, 20);
            this.slopeBoxOld.TabIndex = 1;
            // 
            // FilterPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "FilterPanel";
            this.Size = new Size(252, 113);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    } // class FilterPanel : UserControl
}//namespace CommonComponents.TartUI.Forms
