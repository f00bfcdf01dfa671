/*
 * Fits a phase-angle correction curve to calibration data held in the open results file, shows how
 * closely it matches that data, and commits it to the connected instrument. The constructor calls
 * initCalculate before initCurrent because initCurrent needs the source zone that initCalculate
 * finds or builds. initCalculate creates splSetCalc and initCurrent creates splSetInstr, which
 * wraps the correction already stored on the instrument. Each change of term count or frequency
 * spacing refits splSetCalc through onTermsChng and rewrites the output zone. Apply and Restore
 * commit a matrix through calFileWorker1 and run it in the background, and onCalValidationDone
 * re-enables the controls when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartVariableConstants = CalroVex.CommonComponents.InstrumentAresG2.TartVariableConstants;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using System.Diagnostics;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class SplinePhaseCalTab : CalroVex.Utils.DocTabBase, CalroVex.CommonComponents.General.ISpecialDispose
    {
        /// <summary>
        /// Columns read from the reference zone of AresG2 data. buildSourceZone reads them by
        /// position 0 to 4 (frequency, two raw phases, oscillatory numerator, oscillatory
        /// denominator), so their order matters.
        /// </summary>
        static readonly Guid[] aresVars = new Guid[] { VariableConstants.AngularFrequency, 
														RheologyVariableConstants.RawPhaseTorque,
														RheologyVariableConstants.RawPhaseDisplacement,
														VariableConstants.OscillatoryTorque, 
														VariableConstants.OscillatoryDisplacement };
        /// <summary>
        /// Same positional layout, used for every instrument type other than AresG2, with axial
        /// force and displacement in place of torque and displacement.
        /// </summary>
        static readonly Guid[] rsaVars = new Guid[] { VariableConstants.AngularFrequency, 
														RheologyVariableConstants.RawPhaseOscForce,
														RheologyVariableConstants.RawPhaseAxialDisp,
														RheologyVariableConstants.OscForce, 
														RheologyVariableConstants.OscAxialDisp};
		/// <summary>
		/// Column layout of every source and output zone this tab creates; iFreq, iPhase and iStiff
		/// index into it, so they must follow this order.
		/// </summary>
		static readonly Guid[] outVars = new Guid[]{	VariableConstants.AngularFrequency,
														VariableConstants.Delta,
														TartVariableConstants.NormalizedMagnitude};
        /// <summary>
        /// SupportsSplineCal accepts an instrument only when its spline phase vector holds exactly
        /// this many doubles; splineSpin's designer maximum is also 32.
        /// </summary>
        const int SplineArrayLength = 32;
        /// <summary>
        /// Fitted from the source zone and rebuilt on every term or spacing change; only this set
        /// is committed by Apply.
        /// </summary>
        PhaseSplineSet splSetCalc = null;
        /// <summary>
        /// Built from the instrument's stored correction; used for the "current" correlation boxes
        /// and for Restore.
        /// </summary>
        PhaseSplineSet splSetInstr = null;
        /// <summary>
        /// Receives the evaluated new fit; it is reused from the file when a
        /// CalibrationInterpolated zone already exists.
        /// </summary>
        IResultsZone rzOutput = null;
        /// <summary>
        /// Data that both fits are scored against; stays null when initCalculate finds no usable
        /// calibration data.
        /// </summary>
        IResultsZone rzSource = null;
        IResultsZone rzCurrent = null;
        /// <summary>
        /// Set by initCalculate and initCurrent only when the application exposes an
        /// ITartInstrument; otherwise it stays null.
        /// </summary>
        ITartInstrument instr = null;
		const int iFreq = 0;
        const int iPhase = 1;
        const int iStiff = 2;
        /// <summary>
        /// Frequency cutoff for source points on every instrument type except Ds.
        /// </summary>
        const double maxFreq = 680.0;
        const double maxFreqDMA = 1256.0;
        /// <summary>
        /// Points below this frequency are averaged to normalise stiffness in buildSourceZone.
        /// </summary>
        const double maxFreqStiffness = 100.0;
        /// <summary>
        /// The constructor writes this into splineSpin, and onTermsChng reads it back on every
        /// change.
        /// </summary>
        int numTerms = 20;
        private Button exitBtn;
        private Button applyButton;
        private GroupBox splinePhasePanel;
        private Label label1;
        private NumericUpDown splineSpin;
        private Label label3;
        private TextBox rSqrMagBox;
        private Label label2;
        private TextBox rSqrPhaseBox;
        private GroupBox currentSplineBox;
        private Button restoreBtn;
        private TextBox currCntBox;
        private TextBox rSqrMagCurrBox;
        private TextBox rSqrPhaseCurrBox;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private GroupBox polynomialBox;
        private Label label8;
        private CalFileWorker calFileWorker1;
        private ComboBox FreqCalcTypeCombo;
        private Label label9;
		 
		#region Designer
		private System.ComponentModel.IContainer components = null;

		#region Dispose/Destructor
		/// <summary>
		/// Disposes only the designer container; any spline sets and zones stay with the results
		/// file.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Defined
		/// <summary>
		/// Both splineSpin and FreqCalcTypeCombo raise onTermsChng. polynomialBox is added to the
		/// tab at the same position as currentSplineBox, and the constructor shows exactly one of
		/// the two.
		/// </summary>
		private void InitializeComponent()
		{
			this.exitBtn = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.splinePhasePanel = new System.Windows.Forms.GroupBox();
			this.FreqCalcTypeCombo = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.rSqrMagBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.rSqrPhaseBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.splineSpin = new System.Windows.Forms.NumericUpDown();
			this.currentSplineBox = new System.Windows.Forms.GroupBox();
			this.polynomialBox = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.restoreBtn = new System.Windows.Forms.Button();
			this.currCntBox = new System.Windows.Forms.TextBox();
			this.rSqrMagCurrBox = new System.Windows.Forms.TextBox();
			this.rSqrPhaseCurrBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.calFileWorker1 = new CalroVex.AresLink.TartDBWrapper.CalFileWorker();
			this.splinePhasePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splineSpin)).BeginInit();
			this.currentSplineBox.SuspendLayout();
			this.polynomialBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// exitBtn
			// 
			this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.exitBtn.Location = new System.Drawing.Point(156, 380);
			this.exitBtn.Name = "exitBtn";
			this.exitBtn.Size = new System.Drawing.Size(75, 32);
			this.exitBtn.TabIndex = 8;
			this.exitBtn.Text = "&Exit";
			this.exitBtn.UseVisualStyleBackColor = true;
			this.exitBtn.Click += new System.EventHandler(this.onExit);
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(77, 145);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(136, 32);
			this.applyButton.TabIndex = 7;
			this.applyButton.Text = "&Apply New Values";
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += new System.EventHandler(this.onApply);
			// 
			// splinePhasePanel
			// 
			this.splinePhasePanel.Controls.Add(this.FreqCalcTypeCombo);
			this.splinePhasePanel.Controls.Add(this.label9);
			this.splinePhasePanel.Controls.Add(this.label3);
			this.splinePhasePanel.Controls.Add(this.applyButton);
			this.splinePhasePanel.Controls.Add(this.rSqrMagBox);
			this.splinePhasePanel.Controls.Add(this.label2);
			this.splinePhasePanel.Controls.Add(this.rSqrPhaseBox);
			this.splinePhasePanel.Controls.Add(this.label1);
			this.splinePhasePanel.Controls.Add(this.splineSpin);
			this.splinePhasePanel.Location = new System.Drawing.Point(10, 10);
			this.splinePhasePanel.Name = "splinePhasePanel";
			this.splinePhasePanel.Size = new System.Drawing.Size(234, 196);
			this.splinePhasePanel.TabIndex = 4;
			this.splinePhasePanel.TabStop = false;
			this.splinePhasePanel.Text = "Calculated Phase angle correction";
			// 
			// FreqCalcTypeCombo
			// 
			this.FreqCalcTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FreqCalcTypeCombo.FormattingEnabled = true;
			this.FreqCalcTypeCombo.Items.AddRange(new object[] {
            "Linear",
            "Log",
            "Path length"});
			this.FreqCalcTypeCombo.Location = new System.Drawing.Point(151, 45);
			this.FreqCalcTypeCombo.Name = "FreqCalcTypeCombo";
			this.FreqCalcTypeCombo.Size = new System.Drawing.Size(77, 21);
			this.FreqCalcTypeCombo.TabIndex = 9;
			this.FreqCalcTypeCombo.SelectedIndexChanged += new System.EventHandler(this.onTermsChng);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(48, 48);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(97, 13);
			this.label9.TabIndex = 8;
			this.label9.Text = "Frequency spacing";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(14, 122);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(133, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Gain correlation coefficient";
			// 
			// rSqrMagBox
			// 
			this.rSqrMagBox.Location = new System.Drawing.Point(153, 119);
			this.rSqrMagBox.Name = "rSqrMagBox";
			this.rSqrMagBox.ReadOnly = true;
			this.rSqrMagBox.Size = new System.Drawing.Size(60, 20);
			this.rSqrMagBox.TabIndex = 5;
			this.rSqrMagBox.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 96);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(141, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Phase correlation coefficient";
			// 
			// rSqrPhaseBox
			// 
			this.rSqrPhaseBox.Location = new System.Drawing.Point(153, 93);
			this.rSqrPhaseBox.Name = "rSqrPhaseBox";
			this.rSqrPhaseBox.ReadOnly = true;
			this.rSqrPhaseBox.Size = new System.Drawing.Size(60, 20);
			this.rSqrPhaseBox.TabIndex = 3;
			this.rSqrPhaseBox.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(57, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Number of Terms";
			// 
			// splineSpin
			// 
			this.splineSpin.Location = new System.Drawing.Point(153, 19);
			this.splineSpin.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
			this.splineSpin.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.splineSpin.Name = "splineSpin";
			this.splineSpin.Size = new System.Drawing.Size(55, 20);
			this.splineSpin.TabIndex = 1;
			this.splineSpin.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
			this.splineSpin.ValueChanged += new System.EventHandler(this.onTermsChng);
			// 
			// currentSplineBox
			// 
			this.Controls.Add(this.polynomialBox);
			this.currentSplineBox.Controls.Add(this.label7);
			this.currentSplineBox.Controls.Add(this.restoreBtn);
			this.currentSplineBox.Controls.Add(this.currCntBox);
			this.currentSplineBox.Controls.Add(this.rSqrMagCurrBox);
			this.currentSplineBox.Controls.Add(this.rSqrPhaseCurrBox);
			this.currentSplineBox.Controls.Add(this.label4);
			this.currentSplineBox.Controls.Add(this.label5);
			this.currentSplineBox.Controls.Add(this.label6);
			this.currentSplineBox.Location = new System.Drawing.Point(10, 212);
			this.currentSplineBox.Name = "currentSplineBox";
			this.currentSplineBox.Size = new System.Drawing.Size(234, 162);
			this.currentSplineBox.TabIndex = 5;
			this.currentSplineBox.TabStop = false;
			this.currentSplineBox.Text = "Current Phase angle correction";
			// 
			// polynomialBox
			// 
			this.polynomialBox.Controls.Add(this.label8);
			this.polynomialBox.Location = new System.Drawing.Point(10, 212);
			this.polynomialBox.Name = "polynomialBox";
			this.polynomialBox.Size = new System.Drawing.Size(234, 87);
			this.polynomialBox.TabIndex = 9;
			this.polynomialBox.TabStop = false;
			this.polynomialBox.Text = "Current Phase angle correction";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(19, 23);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(57, 13);
			this.label8.TabIndex = 7;
			this.label8.Text = "Polynomial";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(14, 100);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(180, 13);
			this.label7.TabIndex = 14;
			this.label7.Text = "(Calculated relative to provided data)";
			// 
			// restoreBtn
			// 
			this.restoreBtn.Enabled = false;
			this.restoreBtn.Location = new System.Drawing.Point(85, 118);
			this.restoreBtn.Name = "restoreBtn";
			this.restoreBtn.Size = new System.Drawing.Size(136, 32);
			this.restoreBtn.TabIndex = 13;
			this.restoreBtn.Text = "&Restore Old Values";
			this.restoreBtn.UseVisualStyleBackColor = true;
			this.restoreBtn.Click += new System.EventHandler(this.onRestore);
			// 
			// currCntBox
			// 
			this.currCntBox.Location = new System.Drawing.Point(153, 19);
			this.currCntBox.Name = "currCntBox";
			this.currCntBox.ReadOnly = true;
			this.currCntBox.Size = new System.Drawing.Size(60, 20);
			this.currCntBox.TabIndex = 12;
			this.currCntBox.TabStop = false;
			// 
			// rSqrMagCurrBox
			// 
			this.rSqrMagCurrBox.Location = new System.Drawing.Point(153, 71);
			this.rSqrMagCurrBox.Name = "rSqrMagCurrBox";
			this.rSqrMagCurrBox.ReadOnly = true;
			this.rSqrMagCurrBox.Size = new System.Drawing.Size(60, 20);
			this.rSqrMagCurrBox.TabIndex = 11;
			this.rSqrMagCurrBox.TabStop = false;
			// 
			// rSqrPhaseCurrBox
			// 
			this.rSqrPhaseCurrBox.Location = new System.Drawing.Point(153, 45);
			this.rSqrPhaseCurrBox.Name = "rSqrPhaseCurrBox";
			this.rSqrPhaseCurrBox.ReadOnly = true;
			this.rSqrPhaseCurrBox.Size = new System.Drawing.Size(60, 20);
			this.rSqrPhaseCurrBox.TabIndex = 10;
			this.rSqrPhaseCurrBox.TabStop = false;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(14, 74);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(133, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Gain correlation coefficient";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(141, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Phase correlation coefficient";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(57, 22);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 13);
			this.label6.TabIndex = 7;
			this.label6.Text = "Number of Terms";
			// 
			// calFileWorker1
			// 
			this.calFileWorker1.CalState = CalroVex.AresLink.TartDBWrapper.CalStateTypes.GoodCal;
			this.calFileWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onCalValidationDone);
			// 
			// SplinePhaseCalTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.exitBtn);
			this.Controls.Add(this.currentSplineBox);
			this.Controls.Add(this.splinePhasePanel);
			this.Name = "SplinePhaseCalTab";
			this.Size = new System.Drawing.Size(260, 452);
			this.splinePhasePanel.ResumeLayout(false);
			this.splinePhasePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splineSpin)).EndInit();
			this.currentSplineBox.ResumeLayout(false);
			this.currentSplineBox.PerformLayout();
			this.polynomialBox.ResumeLayout(false);
			this.polynomialBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Constructor
        public SplinePhaseCalTab(CalroVex.Utils.IAppDoc doc, CalroVex.Utils.IAppViewSettings settings)
            : base(doc, settings)
        {
			InitializeComponent();
            // Spacing defaults to "Linear". The combo index is later cast to FreqCalcType, so the
            // item order has to match that enum's values.
            FreqCalcTypeCombo.SelectedIndex = 0;
            Image = Resources.scalers16;
			Title = "PhaseCal";
            // Apply starts enabled only when a source zone and a calculation set exist; the
            // onTermsChng call below may change this.
            applyButton.Enabled = initCalculate();
            splineSpin.Value = numTerms;
            // Must follow initCalculate, since the current correlation needs rzSource.
            bool bcurr = initCurrent();
            // Forces an initial fit so the new correlation boxes are filled even if the spin value
            // did not change.
            onTermsChng(null, null);
            // When the instrument holds no valid stored matrix, the polynomial box stands in for
            // the current-correction box.
            currentSplineBox.Visible = bcurr;
            polynomialBox.Visible = bcurr?false:true;
        }
        /// <summary>
        /// Returns true only when the app exposes an ITartInstrument, the document is an IResults
        /// and its file is a ResultsFileAresG2 that yields source data. The worker is initialised
        /// in UserPhase mode even when the file is of another type.
        /// </summary>
        private bool initCalculate()
        {
            if (CalroVex.Utils.MainApp.App is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)
            {
                if ((CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument is ITartInstrument &&
            Doc is CalroVex.CommonComponents.ResultsHandler.IResults)
                {
                    instr = (CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument as ITartInstrument;
                    // The calibration worker needs to know what mode we are in.  
                    calFileWorker1.Init(instr.SuperTart, CalModeTypes.UserPhase);

                    IResultsFile rf = (Doc as IResults).Results;
                
                    if (rf is ResultsFileAresG2)
                        return initCalculate(rf as ResultsFileAresG2);
                }
            }
            return false ;
        }
        /// <summary>
        /// Returns true whenever the instrument's stored matrix is valid, even if no source zone
        /// exists. In that case the current correlation boxes stay empty.
        /// </summary>
        private bool initCurrent()
        {
            if (CalroVex.Utils.MainApp.App is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)
            {
                if ((CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument is ITartInstrument &&
            Doc is CalroVex.CommonComponents.ResultsHandler.IResults)
                {
                    instr = (CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument as ITartInstrument;

                    splSetInstr = new PhaseSplineSet(instr, new List<Guid>(outVars));
                    if (splSetInstr.ValidSplineMatrix)
                    {
                        currCntBox.Text = splSetInstr.LastSplineMatrix.RowCount.ToString();
                        IResultsFile rf = (Doc as IResults).Results;
                        // rzSource is null here when initCalculate failed, so the stored
                        // correction cannot be scored.
                        if (rf is ResultsFileAresG2 && rzSource != null)
                        {
                            using (CalroVex.CommonComponents.General.Transaction t = CalroVex.CommonComponents.General.Transaction.On((CalroVex.CommonComponents.General.ITransactionable)rf))
                            {
                                // Each run adds a further output zone, renamed so it can be told
                                // apart from the new fit.
                                rzCurrent = buildOutputZone(rf);
                                rzCurrent.Name = "Current Calibration";
                                // Evaluates the stored correction at the source frequencies so it
                                // can be compared point by point with the measured data.
                                splSetInstr.FillOutputMatrix(rzCurrent.Matrix, rzSource.Matrix, splSetInstr.LastSplineMatrix );
                                double rSqrPhase = double.NaN, rSqrMag = double.NaN;
                                Trace.WriteLine("CalculateCorrelationCoefficients() : Current calibration ");
                                // The boxes are written only when the calculation reports success,
                                // so otherwise they stay blank.
                                if(splSetInstr.CalculateCorrelationCoefficients(rzSource.Matrix, rzCurrent.Matrix, out rSqrPhase, out rSqrMag))
                                {
                                    rSqrPhaseCurrBox.Text = formatDbl(rSqrPhase);
                                    rSqrMagCurrBox.Text = formatDbl(rSqrMag);
                                }
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Physical Disposal
        /// <summary>
        /// Both helpers are empty, so this method currently has no effect.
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
        #endregion

        /// <summary>
        /// Prefers a UserPhaseCalibration zone with the CalibrationResult ramp and at least 10
        /// points. Otherwise it builds a fresh source zone from the Calibration phase-reference
        /// zone, and returns false only when neither exists. For example, a CalibrationResult zone
        /// with 8 points is passed over.
        /// </summary>
        private bool initCalculate(ResultsFileAresG2 aresResults)
        {
            using (CalroVex.CommonComponents.General.Transaction t = CalroVex.CommonComponents.General.Transaction.On((CalroVex.CommonComponents.General.ITransactionable)aresResults))
            {
                // Find Calibration data
                rzSource = getPhaseZone(aresResults, AresCalibrationRampType.CalibrationResult);
                if (rzSource == null || rzSource.Matrix.PointCount < 10)
                {
                    // If no matrix in the RezCalRampPhaseResult zone or too few points then use
                    // RezCalPhaseRef instead.
                    IResultsZone iz = getCalPhaseZone(aresResults);
                    if (iz == null)
                        return false;
                    using (CalroVex.CommonComponents.General.Transaction t2 = CalroVex.CommonComponents.General.Transaction.On((CalroVex.CommonComponents.General.ITransactionable)iz))
                    {
                        rzSource = buildSourceZone(aresResults, getCalPhaseZone(aresResults), aresResults.InstrumentType);
                    }
                }
                // An existing interpolated zone is reused, so reopening the tab does not add
                // another output zone unless none is found.
                rzOutput = getPhaseZone(aresResults, AresCalibrationRampType.CalibrationInterpolated);
                if (rzOutput==null)
                   rzOutput = buildOutputZone(aresResults);
                // The calculation set is bound to the source matrix chosen above, so every later
                // fit uses that data.
                splSetCalc = new PhaseSplineSet(rzSource.Matrix, new List<Guid>(outVars), instr);
            }
            return true;
        }
        /// <summary>
        /// Controls stay disabled until onCalValidationDone re-enables them after the worker
        /// finishes; when the worker is not started the panels are re-enabled here.
        /// </summary>
        private void onApply(object sender, EventArgs e)
        {
            // Apply itself is not re-enabled in the no-worker branch below; it waits for a later
            // refit or for the worker's completion.
            applyButton.Enabled = false;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            splinePhasePanel.Enabled = false;
            currentSplineBox.Enabled = false;
            // If the calculated matrix is not valid, nothing is committed.
            bool bWorker = false;
            if (splSetCalc.ValidSplineMatrix)
            {
                // A false result means the worker was not prepared, so the user is notified and
                // nothing runs.
                bWorker = splSetCalc.CommitSplineMatrix(calFileWorker1);
                if (bWorker)
                    calFileWorker1.RunWorkerAsync();
                else 
                {
                    instr.TartUI.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                           TartInstrError.InvalidPhaseSettings);
                }
            }
            if (!bWorker)
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                splinePhasePanel.Enabled = true;
                currentSplineBox.Enabled = true;
            }
            // Restore becomes available after an Apply whenever the stored matrix captured at
            // construction is valid.
            restoreBtn.Enabled = splSetInstr.ValidSplineMatrix;
        }
        private void onExit(object sender, EventArgs e)
        {
            // Closes this tab by removing its view from the document.
            Doc.RemoveView(Settings);
        }
        /// <summary>
        /// Shared formatter for all four correlation boxes, so the new and current values appear in
        /// the same form.
        /// </summary>
        protected string formatDbl(double d)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.Significant, 8, 4, false);
        }
        /// <summary>
        /// Does nothing but record the term count until splSetCalc exists. After that it refits,
        /// rewrites rzOutput and scores it against rzSource. Any exception during the fit marks
        /// both boxes invalid and blocks Apply.
        /// </summary>
        private void onTermsChng(object sender, EventArgs e)
        {
            try
            {
                numTerms = (int)splineSpin.Value;
                if (splSetCalc != null)
                {
                    // The combo index maps directly to the enum value: 0 is Linear, 1 is Log and 2
                    // is Path length, provided the enum follows that order.
                    FreqCalcType cType = (FreqCalcType)FreqCalcTypeCombo.SelectedIndex;
                    Trace.WriteLine(" *************** BuildSourceSplineVectors terms = " + numTerms.ToString() + " calcType: " + cType.ToString());
                    TAMatrix splCalcVectors = splSetCalc.BuildSourceSplineVectors(numTerms, cType);
                    splSetCalc.FillOutputMatrix(rzOutput.Matrix, rzSource.Matrix, splCalcVectors);
                    double rSqrPhase = 0.0, rSqrMag = 0.0;
                    Trace.WriteLine("CalculateCorrelationCoefficients() : NEW calibration ");
                    splSetCalc.CalculateCorrelationCoefficients(rzSource.Matrix, rzOutput.Matrix, out rSqrPhase, out rSqrMag);
                    Trace.WriteLine(" *************** BuildSourceSplineVectors rSqrPhase = " + rSqrPhase.ToString());
                    rSqrPhaseBox.Text = formatDbl(rSqrPhase);
                    rSqrMagBox.Text = formatDbl(rSqrMag);
                    applyButton.Enabled = true;
                }
            }
            catch (Exception)
            {
                rSqrPhaseBox.Text = Resources.PhaseCalDoc_Invalid;
                rSqrMagBox.Text = Resources.PhaseCalDoc_Invalid;
                applyButton.Enabled = false;
                return;
            }
        }

		/// <summary>
		/// Compares the file's recorded instrument type with the connected instrument's. It
		/// requires rf to implement IResultsFileEx and instr to be set.
		/// </summary>
		private bool dataInstrumentMatch(IResultsFile rf)
		{		
			return ( (IResultsFileEx)rf ).InstrumentType == instr.InstrumentType;
		}
        /// <summary>
        /// True only for an ITartInstrument whose SuperTart defines the spline phase vector as a
        /// double array of exactly SplineArrayLength elements. Any other shape returns false.
        /// </summary>
        public static bool SupportsSplineCal(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instr) 
        {
            bool bHasSplineCal = false;
            if (instr is ITartInstrument)
            {
                ISuperTartDB superTart = (instr as ITartInstrument).SuperTart;
                if (superTart.HasTocDef(TocDef.TDEF_SPLINE_PHASE_VEC))
                {
                    // The expected size is 32, and the type should be DOUBLEARRAY->PHASEVEC->CAL->GEOMETRY
                    if (superTart.GetObjType(TocDef.TDEF_SPLINE_PHASE_VEC) == TartCast.DOUBLEARRAY &&
                        superTart.GetObjQty(TocDef.TDEF_SPLINE_PHASE_VEC) == SplineArrayLength)
                        bHasSplineCal = true;
                }
            }
            return bHasSplineCal;
        }
        /// <summary>
        /// Returns the first phase-reference zone recorded under the Calibration procedure, or null
        /// if there is none.
        /// </summary>
        IResultsZone getCalPhaseZone(IResultsFile rf)
        {
            IResultsZone cpFound = null;
            foreach (IResultsZone rz in rf)
            {
                if (rz.ProcedureType == ProcedureType.Calibration)
                {
                    if (rz.RampType == (int)AresCalibrationRampType.CalibrationPhaseReference)
                    {
                        cpFound = rz;
                        break;
                    }
                }
            }
            return cpFound;
        }

        
        /// <summary>
        /// Returns the first UserPhaseCalibration zone with the given ramp, in the file's
        /// enumeration order. Zones made by buildOutputZone match CalibrationInterpolated, but
        /// zones made by buildSourceZone use SplineSource and never match CalibrationResult.
        /// </summary>
        IResultsZone getPhaseZone(IResultsFile rf, AresCalibrationRampType calRamp)
        {
            IResultsZone cpFound = null;
            foreach (IResultsZone rz in rf)
            {
                if (rz.ProcedureType == ProcedureType.UserPhaseCalibration)
                {
                    if (rz.RampType == (int)calRamp)
                    {
                        cpFound = rz;
                        break;
                    }
                }
            }
            return cpFound;
        }
        /// <summary>
        /// Creates an empty, deletable zone with the outVars columns and no points;
        /// FillOutputMatrix fills it later.
        /// </summary>
        static IResultsZone buildOutputZone(IResultsFile rf)
        {
            IResultsZone cpFound = rf.AddZone();
            cpFound.ProcedureType = ProcedureType.UserPhaseCalibration;
            cpFound.RampType = (int)AresCalibrationRampType.CalibrationInterpolated;
            cpFound.CanDelete = true;
            cpFound.Name = "Interpolated Data";
            ResultsMatrix m = cpFound.Matrix;

            using (CalroVex.CommonComponents.General.Transaction t = CalroVex.CommonComponents.General.Transaction.On((CalroVex.CommonComponents.General.ITransactionable)m))
            {
                foreach (Guid type in outVars)
                    m.AddVariable(type);
            }
            return cpFound;
        }
        /// <summary>
        /// Builds a deletable "Source Data" zone from the reference zone z. Each kept point gets
        /// its frequency, the raw-phase difference, and the oscillatory ratio normalised against
        /// its low-frequency average. If z has no points, or its first point is already over the
        /// limit, the zone gets zero points.
        /// </summary>
        static IResultsZone buildSourceZone(IResultsFile rf, IResultsZone z, InstrumentType instrType)
        {
            IResultsZone rzSource = rf.AddZone();
            rzSource.ProcedureType = ProcedureType.UserPhaseCalibration;
            rzSource.RampType = (int)AresCalibrationRampType.SplineSource;
            rzSource.Name = "Source Data";
            rzSource.CanDelete = true;

            // Only AresG2 uses the torque/displacement columns; every other type reads the axial
            // columns.
            Guid[] varVect = instrType != InstrumentType.AresG2 ? rsaVars : aresVars;
            // First find max usable freq
            ResultsMatrix rm = z.Matrix;
            // Ds gets the higher cutoff; every other type, including AresG2, uses maxFreq.
            double maxfrequency = (instrType == InstrumentType.Ds) ? maxFreqDMA : maxFreq;
            using (CalroVex.CommonComponents.General.Transaction t = CalroVex.CommonComponents.General.Transaction.On((CalroVex.CommonComponents.General.ITransactionable)rm))
            {
                // Indices are looked up by position in varVect, matching the order of aresVars and
                // rsaVars.
                int freqIndex = rm.GetVariableIndex(varVect[0]);
                int torIndex = rm.GetVariableIndex(varVect[1]);
                int dispIndex = rm.GetVariableIndex(varVect[2]);
                int torOscIndex = rm.GetVariableIndex(varVect[3]);
                int dispOscIndex = rm.GetVariableIndex(varVect[4]);
                
                int validPointCount = -1;
                double maxFrequencyFound = Double.NegativeInfinity;
                int validPointCountMax=-1;

                // The scan stops at the first point whose frequency exceeds the limit, so only the
                // points before it are used; if none exceeds it, the count is one past the index
                // of the highest frequency seen. Example: frequencies 10, 300, 700 with limit 680
                // give a count of 2; frequencies 10, 300, 500 give 3, so the top point is kept.
                for (int i = 0; i < rm.PointCount; i++)
                {
                    double freq = rm.GetDouble(freqIndex, i);
                    if (freq > maxFrequencyFound)
                    {
                        validPointCountMax = i;
                        maxFrequencyFound = freq;
                    }
                    if (freq > maxfrequency)
                    {
                        validPointCount = i;
                        break;
                    }
                }
                if (validPointCount == -1)
                    validPointCount = validPointCountMax + 1;

                ResultsMatrix m = rzSource.Matrix;
                // Now build data set
                using (CalroVex.CommonComponents.General.Transaction t2 = CalroVex.CommonComponents.General.Transaction.On((CalroVex.CommonComponents.General.ITransactionable)m))
                {
                    foreach (Guid type in outVars)
                        m.AddVariable(type);

                    // Rows are allocated up front so that SetValue can write into each index
                    // below.
                    m.AddPoint(validPointCount);
                    double sumOverStiffnessRange = 0.0;
                    int countOver100 = 0;
                    for (int i = 0; i < validPointCount; i++)
                    {
                        double v = rm.GetDouble(freqIndex, i);
                        m.SetValue(iFreq, i, v, FromExperiment.True);
                        // Difference of rm values are acutally in Torque & Displacement!  Just need to get
                         double phasediff = rm.GetDouble(torIndex, i) - rm.GetDouble(dispIndex, i);
                        m.SetValue(iPhase, i, phasediff, FromExperiment.True);
                        // Raw stiffness is the oscillatory numerator divided by the denominator;
                        // it is replaced below when any point lies under maxFreqStiffness.
                        m.SetValue(iStiff, i, rm.GetDouble(torOscIndex, i) / rm.GetDouble(dispOscIndex, i), FromExperiment.True);
                        if (v < maxFreqStiffness)
                        {
                            sumOverStiffnessRange += m.GetDouble(iStiff, i);
                            countOver100++;
                        }
                    }
                    // Each stiffness becomes the low-frequency mean divided by that point's own
                    // value. For example, points under 100 with 4 and 6 give a mean of 5, so a
                    // point of 10 becomes 0.5 and a point of 4 becomes 1.25. With no point under
                    // 100, the raw ratios stay.
                    if (countOver100 > 0)
                    {
                        sumOverStiffnessRange /= countOver100;
                        for (int i = 0; i < m.PointCount; i++)
                        {
                            double mult_const = sumOverStiffnessRange / m.GetDouble(iStiff, i);
                            m.SetValue(iStiff, i, mult_const, FromExperiment.True);
                        }
                    }
                }
            }
            return rzSource;
        }

        /// <summary>
        /// Recommits the stored correction. Restore is disabled whether or not the commit succeeds.
        /// Unlike Apply, a failed commit raises no notification and leaves the panel enabled.
        /// </summary>
        private void onRestore(object sender, EventArgs e)
        {
            if (splSetInstr != null)
            {
                if (splSetInstr.ValidSplineMatrix)
                {
                    if (splSetInstr.CommitSplineMatrix(calFileWorker1))
                    {
                        // Locks the fit controls until onCalValidationDone runs.
                        splinePhasePanel.Enabled = false;
                        calFileWorker1.RunWorkerAsync();
                    }
                    restoreBtn.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Runs when the worker finishes, after either Apply or Restore. Apply is re-enabled only
        /// when ValidationDone returns false, while both panels are always re-enabled.
        /// </summary>
        private void onCalValidationDone(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
            Trace.WriteLine("onCalValidationDone: " + calFileWorker1.CalState.ToString());
            if (!CalVerifyNotify.ValidationDone(instr, TocDef.TDEF_KO_PHASEANGLE, calFileWorker1))
                applyButton.Enabled = true;
            splinePhasePanel.Enabled = true;
            currentSplineBox.Enabled = true;
        }
    }
}
