/*
 * Fits a polynomial of scaled force against displacement from a force-position calibration zone in
 * the open results file. It shows the fitted coefficients beside the instrument's current A and B
 * values, with residuals before and after correction, and on Apply pushes the new C1 and C2 to the
 * instrument database. The constructor runs initCalculate, which reads the transducer mass, picks
 * the zone, cleans and scales the data, fits it, then calls fill to display results and store c1
 * and c2. onApply later pushes those fields, writes a timestamp and issues the save commands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Utils = CalroVex.Utils;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class OspForcePosCal : DocTabBase, ISpecialDispose
    {
        /// <summary>
        /// Set in initCalculate once the app's instrument is an ITartInstrument; the other
        /// instrument calls only run after that, since Apply stays disabled unless initCalculate
        /// returned true.
        /// </summary>
        private ITartInstrument instr = null;

        /// <summary>
        /// Divisor in the force scaling; falls back to 575 when the database returns 0.
        /// </summary>
        private double xducerMass;

        /// <summary>
        /// Stay NaN until fill runs, and apply refuses to push while either is NaN.
        /// </summary>
        private float c1 = float.NaN;
        private float c2 = float.NaN;

        /// <summary>
        /// Column order of the working matrix; the Guid.Empty entry gives a third column,
        /// iCorrForce, that calcResidual fills with force minus the fitted curve.
        /// </summary>
        private readonly Guid[] ospVars = new Guid[] {
            RheologyVariableConstants.OspTransDispMagData,
            VariableConstants.StdyNormalForce,
            Guid.Empty
        };

        /// <summary>
        /// These indices must match the positions in ospVars.
        /// </summary>
        const int iDisp = 0;
        const int iForce = 1;
        const int iCorrForce = 2;

        /// <summary>
        /// Number of leading rows dropped before fitting.
        /// </summary>
        const int skipPtCnt = 64;

		const TocDef calTD = TocDef.ForcePositionCalFittedTimeStamp;

        #region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private System.Windows.Forms.Button exitBtn;

		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.GroupBox currentSplineBox;

		private System.Windows.Forms.TextBox c0Calc;
		private System.Windows.Forms.TextBox unCorrRes;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox c2Prev;
		private System.Windows.Forms.TextBox c1Prev;
		private System.Windows.Forms.TextBox c2Calc;
		private System.Windows.Forms.TextBox c1Calc;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBox5;
		private System.Windows.Forms.TextBox corrRes;
		private System.Windows.Forms.Label label1;
        #endregion


        public OspForcePosCal(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
			// Required designer support.
			InitializeComponent();

            Image = CalroVex.CommonComponents.TartUI.Properties.Resources.scalers16;
            Title = "ForcePositionCal";

            // Apply can only be used when the fit completed and c1 and c2 hold values.
            applyButton.Enabled = initCalculate();
			
        }

        /// <summary>
        /// Returns false unless the app has an ITartInstrument, Doc is IResults and its results
        /// file is a ResultsFileAresG2.
        /// </summary>
        private bool initCalculate()
        {
            if ( MainApp.App is IHasInstrument)
            {
                if ( (MainApp.App as IHasInstrument).Instrument is ITartInstrument && Doc is IResults)
                {
                    instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                    IResultsFile rf = (Doc as IResults).Results;
            
                    if (rf is ResultsFileAresG2 )
                        return initCalculate(rf as ResultsFileAresG2 );
                    
                }
            }
            return false;
        }
		/// <summary>
		/// Acts only when disposing is true; both helpers have empty bodies.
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
        /// <summary>
        /// If a TartDBExeception is thrown partway, the list holds zero or one value, and fill then
        /// leaves the Previous boxes blank.
        /// </summary>
        private List<double> fetchCurrent()
       {
           ISuperTartDB superTart = instr.SuperTart;

           List<double> l = new List<double>();
           try
           {
               l.Add(superTart.PullFloatObject ( TocDef.ForcePositionCalImInCStackStruct_OrthForceSpline_A) );
               l.Add(superTart.PullFloatObject ( TocDef.ForcePositionCalImInCStackStruct_OrthForceSpline_B) );
           }
           catch (TartDBExeception)
           {
           }
      
           return l;
       }
        /// <summary>
        /// The &amp;&amp; short-circuits, so B is not written if A's push does not confirm.
        /// </summary>
        private bool apply()
        {
            if (!Single.IsNaN(c1) && !Single.IsNaN(c2))
                return  pushFloat(c1, TocDef.ForcePositionCalImInCStackStruct_OrthForceSpline_A) &&
                        pushFloat(c2, TocDef.ForcePositionCalImInCStackStruct_OrthForceSpline_B);
             
            return false;
        }
        /// <summary>
        /// Sets the local value, sends it to the server, and reports whether the transfer was
        /// confirmed.
        /// </summary>
        private bool pushFloat(float x, TocDef td)
        {
            ISuperTartDB superTart = instr.SuperTart;
            superTart.SetObject(td, x);
            superTart.PushObjectToServer(td);
            return superTart.WaitTx(td);
        }
        private bool initCalculate(ResultsFileAresG2 aresResults)
        {
            ISuperTartDB superTart = instr.SuperTart;
            xducerMass = superTart.PullFloatObject (TocDef.ForcePositionCalRawStack_FSensMass);
            // The fallback also keeps the force scaling below from dividing by zero.
            if (xducerMass == 0) xducerMass = 575;// Default, just in case DB value is hosed

            using (Transaction rt = Transaction.On(aresResults))
            {
                IResultsZone zone = getCalZone(aresResults);
                // With no matching zone nothing is displayed and Apply stays disabled.
                if (zone == null)
                    return false;
                using (Transaction zt = Transaction.On(zone))
                {
                    TAMatrix m = new TAMatrix(zone.Matrix, new List<Guid>(ospVars), false);

                    // remove skip points
                    for (int i = 0; i < skipPtCnt && i < m.RowCount; i++)
                    {
                        // Only the displacement and force cells are blanked, and fewer rows are
                        // touched if the matrix is shorter than skipPtCnt.
                        m[i, iDisp] = Double.NaN;
                        m[i, iForce] = Double.NaN;
                    }

                    m.RemoveNaN();
                    // Convert to mm from m
                    for (int i = 0; i < m.RowCount; ++i)
                    {
                        m[i, iDisp] *= 1000;

                        // Example: a raw force of 1.0 with the default mass 575 becomes about
                        // -0.17734.
                        m[i, iForce] *= -101.9716213 / xducerMass;
                    }

                    // calcResidual treats coefficient i as the x^i term, with x in millimetres.
                    Polynomial p = new Polynomial(m, iDisp, iForce, 3);

                    fill(m, new List<double>(p.Coefficients));
                }
            }
            return true;
        }
        /// <summary>
        /// Both results are the square root of the summed squared deviations from the mean, divided
        /// by the row count. Example: forces 1 and 3 give mean 2, squares summing to 2, and
        /// sqrt(2)/2 ≈ 0.707. With zero rows both come out NaN.
        /// </summary>
        private void calcResidual(List<double> coeff, TAMatrix m, out double residualUnCorr, out double redsualCorr)
        {
            int rowCount = m.RowCount;

            double sum = 0;
            // first calculate the residual with no correction
            for (int i = 0; i < rowCount; ++i)
                sum += m[i, iForce];
            double mean = sum / rowCount;
            double meanSquareSum = 0;
            for (int i = 0; i < rowCount; ++i)
            {
                double diff = m[i, iForce] - mean;
                meanSquareSum += diff*diff;
            }
            residualUnCorr = Math.Sqrt(meanSquareSum)/rowCount;

            // now compute second residual
            for (int i = 0; i < rowCount; ++i)
            {
                double x = m[i, iDisp];

                double y = coeff[0]+coeff[1]*x+coeff[2]*x*x;
                // Overwrites the third column and needs at least three coefficients.
                m[i, iCorrForce] = m[i, iForce] - y;
            }
            sum = 0;
            for (int i = 0; i < rowCount; ++i)
                sum += m[i, iCorrForce];
            mean = sum / rowCount;
            meanSquareSum = 0;
            for (int i = 0; i < rowCount; ++i)
            {
                double diff = m[i, iCorrForce] - mean;
                meanSquareSum += diff * diff;
            }
            redsualCorr = Math.Sqrt(meanSquareSum) / rowCount;
        }
        private void fill(TAMatrix m, List<double> coeffList)
        {
            List<double> current = fetchCurrent();
            // The Previous boxes are filled only when both stored values were read.
            if (current.Count == 2)
            {
                c1Prev.Text = formatScientific(current[0]);
                c2Prev.Text = formatScientific(current[1]);
            }

            if (coeffList.Count == 3)
            {
                c0Calc.Text = formatScientific(coeffList[0]);
                c1Calc.Text = formatScientific(coeffList[1]);
                c2Calc.Text = formatScientific(coeffList[2]);
            }


            double residualUnCorr;
            double redsualCorr;
            calcResidual ( coeffList,m,out residualUnCorr,out redsualCorr);
            unCorrRes.Text = formatScientific(residualUnCorr);
            corrRes.Text = formatScientific(redsualCorr);

            // Only C1 and C2 are kept for Apply; C0 is displayed but never pushed.
            c1 = (float) coeffList[1];
            c2 = (float) coeffList[2];

        }
        private void onApply(object sender, System.EventArgs e)
        {
            // The button stays disabled after a click whether or not the push succeeds.
            applyButton.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            if (apply())
            {
                string msg = "C1 = " + formatScientific(c1) + " C2 = " + formatScientific(c2);
                instr.TartUI.InfoMsg(AresInfoMsg.Tart_info_msg_xdcr_force_disp_cal, msg);
                
                // set and store time stamp
                ISuperTartDB superTart = instr.SuperTart;
                // The timestamp is written only after both coefficients were confirmed, as the
                // local time in Windows file-time ticks.
                superTart.SetObject(TocDef.ForcePositionCalFittedTimeStamp,(UInt64) DateTime.Now.ToFileTime());
                superTart.PushObjectToServer(TocDef.ForcePositionCalFittedTimeStamp);
                superTart.WaitTx(TocDef.ForcePositionCalFittedTimeStamp);

                // save into calibration files
                doTDBSave();
            }
            this.Cursor = Cursors.Default;
        }

 		private void onExit(object sender, System.EventArgs e)
        {
            ((IViewableDoc)Doc).RemoveView(Settings);
 		}

        protected string formatScientific(double d)
        {
            return DoubleFormatter.Format(
                    d,
                    DoubleFormatter.DoubleFormat.G,
                    8,
                    4,
                    false
                );
        }

        /// <summary>
        /// Returns the first zone, in file order, that has the ForcePositionCal procedure and the
        /// OscTestGeneral ramp, or null if none matches.
        /// </summary>
        private IResultsZone getCalZone(IResultsFile rf )
        {
            IResultsZone target = null;
            foreach (IResultsZone rz in rf)
            {
                if (rz.ProcedureType == ProcedureType.ForcePositionCal)
                {
                    if (rz.RampType == (UInt32) CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.OscillationRampType.OscTestGeneral )
                    {
                        target = rz;
                        break;
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// The second remote operation runs only if the first one's command transfer is confirmed.
        /// The outcome is sent as a debug notification either way.
        /// </summary>
        protected bool doTDBSave()
        {
            ISuperTartDB superTart = instr.SuperTart;

            bool doSave = false;
            superTart.SetCmdOpRemote(CalroVex.ISLCode.BaseOp.OpId.SaveCalCoef);
            if (superTart.WaitTx(TocDef.TAI_OpCommandTd) == true)
            {
                superTart.SetCmdOpRemote(CalroVex.ISLCode.BaseOp.OpId.CalSaverSaveCalCoef);
                if (superTart.WaitTx(TocDef.TAI_OpCommandTd) == true)
                {
                    doSave = true;
                }
            }
            ((ITartInstrNotify)instr.TartUI).Notify(
                NotificationLevel.Debug,
                TartInstrError.Tart_Instr_Warn_new_cal_check_Msg,
                String.Format(" Do TDBSave {0}", doSave)
                );
            return  doSave;
       }
		#region Component Designer generated code

		/// <summary>
		/// Disposes the designer components before the base cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}




        private void InitializeComponent()
        {
			this.exitBtn = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.currentSplineBox = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.c2Prev = new System.Windows.Forms.TextBox();
			this.c1Prev = new System.Windows.Forms.TextBox();
			this.textBox5 = new System.Windows.Forms.TextBox();
			this.corrRes = new System.Windows.Forms.TextBox();
			this.c2Calc = new System.Windows.Forms.TextBox();
			this.c1Calc = new System.Windows.Forms.TextBox();
			this.c0Calc = new System.Windows.Forms.TextBox();
			this.unCorrRes = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.currentSplineBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// exitBtn
			// 
			this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.exitBtn.Location = new System.Drawing.Point(184, 243);
			this.exitBtn.Name = "exitBtn";
			this.exitBtn.Size = new System.Drawing.Size(75, 32);
			this.exitBtn.TabIndex = 8;
			this.exitBtn.Text = "&Exit";
			this.exitBtn.UseVisualStyleBackColor = true;
			this.exitBtn.Click += new System.EventHandler(this.onExit);
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(118, 190);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(136, 32);
			this.applyButton.TabIndex = 7;
			this.applyButton.Text = "&Apply New Values";
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += new System.EventHandler(this.onApply);
			// 
			// currentSplineBox
			// 
			this.currentSplineBox.Controls.Add(this.label1);
			this.currentSplineBox.Controls.Add(this.applyButton);
			this.currentSplineBox.Controls.Add(this.label9);
			this.currentSplineBox.Controls.Add(this.label8);
			this.currentSplineBox.Controls.Add(this.label4);
			this.currentSplineBox.Controls.Add(this.label3);
			this.currentSplineBox.Controls.Add(this.c2Prev);
			this.currentSplineBox.Controls.Add(this.c1Prev);
			this.currentSplineBox.Controls.Add(this.textBox5);
			this.currentSplineBox.Controls.Add(this.corrRes);
			this.currentSplineBox.Controls.Add(this.c2Calc);
			this.currentSplineBox.Controls.Add(this.c1Calc);
			this.currentSplineBox.Controls.Add(this.c0Calc);
			this.currentSplineBox.Controls.Add(this.unCorrRes);
			this.currentSplineBox.Controls.Add(this.label5);
			this.currentSplineBox.Controls.Add(this.label6);
			this.currentSplineBox.Location = new System.Drawing.Point(5, 5);
			this.currentSplineBox.Name = "currentSplineBox";
			this.currentSplineBox.Size = new System.Drawing.Size(260, 232);
			this.currentSplineBox.TabIndex = 5;
			this.currentSplineBox.TabStop = false;
			this.currentSplineBox.Text = "Orthogonal Force versus Position Calibration";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 167);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(92, 13);
			this.label1.TabIndex = 25;
			this.label1.Text = "Corrected residual";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(187, 34);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(48, 13);
			this.label9.TabIndex = 24;
			this.label9.Text = "Previous";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(118, 34);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(57, 13);
			this.label8.TabIndex = 23;
			this.label8.Text = "Calculated";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(93, 89);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(20, 13);
			this.label4.TabIndex = 22;
			this.label4.Text = "C1";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(93, 115);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(20, 13);
			this.label3.TabIndex = 21;
			this.label3.Text = "C2";
			// 
			// c2Prev
			// 
			this.c2Prev.Location = new System.Drawing.Point(190, 112);
			this.c2Prev.Name = "c2Prev";
			this.c2Prev.ReadOnly = true;
			this.c2Prev.Size = new System.Drawing.Size(60, 20);
			this.c2Prev.TabIndex = 20;
			this.c2Prev.TabStop = false;
			// 
			// c1Prev
			// 
			this.c1Prev.Location = new System.Drawing.Point(190, 86);
			this.c1Prev.Name = "c1Prev";
			this.c1Prev.ReadOnly = true;
			this.c1Prev.Size = new System.Drawing.Size(60, 20);
			this.c1Prev.TabIndex = 19;
			this.c1Prev.TabStop = false;
			// 
			// textBox5
			// 
			this.textBox5.Location = new System.Drawing.Point(190, 60);
			this.textBox5.Name = "textBox5";
			this.textBox5.ReadOnly = true;
			this.textBox5.Size = new System.Drawing.Size(60, 20);
			this.textBox5.TabIndex = 18;
			this.textBox5.TabStop = false;
			this.textBox5.Text = "----------";
			this.textBox5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// corrRes
			// 
			this.corrRes.Location = new System.Drawing.Point(121, 164);
			this.corrRes.Name = "corrRes";
			this.corrRes.ReadOnly = true;
			this.corrRes.Size = new System.Drawing.Size(60, 20);
			this.corrRes.TabIndex = 17;
			this.corrRes.TabStop = false;
			// 
			// c2Calc
			// 
			this.c2Calc.Location = new System.Drawing.Point(121, 112);
			this.c2Calc.Name = "c2Calc";
			this.c2Calc.ReadOnly = true;
			this.c2Calc.Size = new System.Drawing.Size(60, 20);
			this.c2Calc.TabIndex = 16;
			this.c2Calc.TabStop = false;
			// 
			// c1Calc
			// 
			this.c1Calc.Location = new System.Drawing.Point(121, 86);
			this.c1Calc.Name = "c1Calc";
			this.c1Calc.ReadOnly = true;
			this.c1Calc.Size = new System.Drawing.Size(60, 20);
			this.c1Calc.TabIndex = 15;
			this.c1Calc.TabStop = false;
			// 
			// c0Calc
			// 
			this.c0Calc.Location = new System.Drawing.Point(121, 60);
			this.c0Calc.Name = "c0Calc";
			this.c0Calc.ReadOnly = true;
			this.c0Calc.Size = new System.Drawing.Size(60, 20);
			this.c0Calc.TabIndex = 12;
			this.c0Calc.TabStop = false;
			// 
			// unCorrRes
			// 
			this.unCorrRes.Location = new System.Drawing.Point(121, 138);
			this.unCorrRes.Name = "unCorrRes";
			this.unCorrRes.ReadOnly = true;
			this.unCorrRes.Size = new System.Drawing.Size(60, 20);
			this.unCorrRes.TabIndex = 10;
			this.unCorrRes.TabStop = false;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(10, 141);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(105, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Uncorrected residual";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(93, 63);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(20, 13);
			this.label6.TabIndex = 7;
			this.label6.Text = "C0";
			// 
			// OspForcePosCal
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.exitBtn);
			this.Controls.Add(this.currentSplineBox);
			this.Name = "OspForcePosCal";
			this.Size = new System.Drawing.Size(274, 287);
			this.currentSplineBox.ResumeLayout(false);
			this.currentSplineBox.PerformLayout();
			this.ResumeLayout(false);
        }
		#endregion
	}
}
