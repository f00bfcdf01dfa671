/*
 * Provides a document tab that fits a phase-correction spline to oscillatory calibration data in a
 * results file, and can write that spline to a connected instrument or put back the instrument's
 * previous one. On construction, initCalculate finds or builds a source zone (frequency, phase
 * difference, normalized stiffness) and an interpolated output zone. Setting the term count then
 * fires onTermsChng, which fits the spline and shows its correlation coefficient. initCurrent then
 * scores the instrument's existing spline against the same source data, so it depends on
 * initCalculate having run first. Apply and Restore commit a spline matrix to the shared
 * CalFileWorker and run it in the background; onCalValidationDone re-enables the controls when it
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAresG2;
using ObjectTypeIds = CalroVex.CommonComponents.InstrumentAres.ObjectTypeIds;
using TartVariableConstants = CalroVex.CommonComponents.InstrumentAresG2.TartVariableConstants;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.TartUI.DocTabs {
	public class OspPhaseCalViewSettings : CalDocTabSettings {
		public OspPhaseCalViewSettings() : base( AppViewType.OspPhaseCal, ObjectTypeIds.OspPhaseCal ) {}
	}

	public class OspPhaseCalTab : CalroVex.Utils.DocTabBase, ISpecialDispose {

		/// <summary>
		/// Both SupportsSplineCal and the spin box's upper limit use 24: the instrument table entry
		/// must hold exactly this many reals.
		/// </summary>
		const int SplineArrayLength = 24;

		/// <summary>
		/// Starts at 12 while the designer default is 8, so the constructor's assignment changes
		/// the spin value and fires onTermsChng.
		/// </summary>
		int numTerms = 12;
		/// <summary>
		/// splSetCalc is fitted from this file's source data; splSetInstr holds the spline
		/// currently stored on the instrument and is what Restore writes back.
		/// </summary>
		OspPhaseSplineSet splSetCalc = null;
		OspPhaseSplineSet splSetInstr = null;

		/// <summary>
		/// Read by position in buildSourceZone, so the order of these five identifiers must not
		/// change.
		/// </summary>
		Guid[] ospVars = new Guid[] {
			VariableConstants.AngularFrequency,
			RheologyVariableConstants.OspDynForcePhaseData,
			RheologyVariableConstants.OspDynDispPhaseData,
			RheologyVariableConstants.OspDynForceMagData,
			RheologyVariableConstants.OspDynDispMagData
		};

		/// <summary>
		/// Added to new zones in this order, so their column positions are the iFreq, iPhase and
		/// iStiff indices below.
		/// </summary>
		Guid[] outVars = new Guid[] {
			VariableConstants.AngularFrequency,
			VariableConstants.Delta,
			TartVariableConstants.NormalizedMagnitude
		};

		const int iFreq = 0;
		const int iPhase = 1;
		const int iStiff = 2;
		/// <summary>
		/// Source rows are copied only up to the first row whose frequency exceeds maxFreq; rows
		/// below maxFreqStiffness set the stiffness normalization average.
		/// </summary>
		const double maxFreq = 202.0;
		const double maxFreqStiffness = 100.0;

		/// <summary>
		/// rzOutput holds the fitted curve, rzSource the measured curve, and rzCurrent the curve
		/// from the instrument's current spline; all three are zones in the open results file.
		/// </summary>
		IResultsZone rzOutput = null;
		IResultsZone rzSource = null;
		IResultsZone rzCurrent = null;

		CalroVex.CommonComponents.InstrumentAresG2.ITartInstrument instr = null;

		private System.Windows.Forms.Button exitBtn;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.GroupBox splinePhasePanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown splineSpin;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox rSqrPhaseBox;
		private System.Windows.Forms.GroupBox currentSplineBox;
		private System.Windows.Forms.Button restoreBtn;
		private System.Windows.Forms.TextBox currCntBox;
		private System.Windows.Forms.TextBox rSqrPhaseCurrBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private CalFileWorker calFileWorker1;

		private System.ComponentModel.IContainer components = null;


		public OspPhaseCalTab( CalroVex.Utils.IAppDoc doc, CalroVex.Utils.IAppViewSettings settings )
			: base( doc, settings )
		{
			InitializeComponent();

			this.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.scalers16;
			Title = "PhaseCal";						//this is not localized

			// initCalculate must run before the spin value is set, because onTermsChng does
			// nothing while splSetCalc is null, and before initCurrent, which skips building its
			// zone when rzSource is null.
			applyButton.Enabled = initCalculate();
			splineSpin.Value = (decimal)numTerms;

			// The current-calibration group is shown whenever the instrument holds a valid spline,
			// even if no comparison zone could be built.
			bool vis = initCurrent();
			currentSplineBox.Visible = vis;
		}


		/// <summary>
		/// Captured in initCalculate; after a successful fit, onTermsChng enables Apply only when
		/// this is true, overriding the constructor's value.
		/// </summary>
		bool IsOnline {
			get;
			set;
		}


		/// <summary>
		/// Any exception during setup is swallowed and reported as false, which leaves Apply
		/// disabled.
		/// </summary>
		private bool initCalculate() {
			try {
				if( MainApp.App is IHasInstrument ) {
					if( (MainApp.App as IHasInstrument).Instrument is ITartInstrument
						 && Doc is IResults )
					{
						instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
						this.IsOnline = instr.IsOnline;
						calFileWorker1.Init( instr.SuperTart, CalModeTypes.OspPhaseCorrection );

						IResultsFile rf = (Doc as IResults).Results;
						if( rf is ResultsFileAresG2 )
							return initCalculate( rf as ResultsFileAresG2 );
					}
				}
			}
			catch( Exception ) {
			}
			return false;
		}


		/// <summary>
		/// Returns true once the instrument's spline matrix is valid; the row count and correlation
		/// fields are filled only as far as the data allows.
		/// </summary>
		private bool initCurrent() {
			if( MainApp.App is IHasInstrument ) {
				if( (MainApp.App as IHasInstrument).Instrument is ITartInstrument
					 && Doc is IResults )
				{
					instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;

					splSetInstr = new OspPhaseSplineSet( instr, new List<Guid>( outVars ) );
					if( splSetInstr.ValidSplineMatrix ) {
						currCntBox.Text = splSetInstr.LastSplineMatrix.RowCount.ToString();

						IResultsFile rf = (Doc as IResults).Results;
						if( rf is ResultsFileAresG2 && rzSource != null ) {

                            using ( Transaction.On(rf) ) {
                                rzCurrent = buildOutputZone( rf );
                                rzCurrent.Name = "Current Calibration";
                                // Evaluates the instrument's stored spline at the source zone's
                                // points so its fit can be compared with the newly calculated one.
                                splSetInstr.FillOutputMatrix( rzCurrent.Matrix, rzSource.Matrix, splSetInstr.LastSplineMatrix );

                                double currRsqrd = Double.NaN;
                                if( splSetInstr.CalculateCorrelationCoefficients( rzSource.Matrix, rzCurrent.Matrix, out currRsqrd ) ) {
                                    this.rSqrPhaseCurrBox.Text = formatDbl( currRsqrd );
                                }
                            }
                        }
                        return true;
					}
				}
			}
			return false;
		}

		#region ISpecialDispose Implementation

		public void SpecialDispose( bool disposing ) {
			if( disposing ) {
				DisposeForm();					//private to this class - in case a deriving class has done the same thing
				DisconnectEvents();				//private to this class - in case a deriving class has done the same thing
			}
		}

		private void DisposeForm() {
		}

		private void DisconnectEvents() {
		}

		#endregion

		/// <summary>
		/// An existing phase source zone is reused only if it has at least 10 points; otherwise a
		/// new one is derived from the miscellaneous phase-cal zone. An existing interpolated zone
		/// is likewise reused before a new one is made.
		/// </summary>
		private bool initCalculate( ResultsFileAresG2 aresResults ) {

           using ( Transaction.On( aresResults ) ) {

				rzSource = getPhaseZone( aresResults, AresCalibrationRampType.CalRampPhase );
				if( rzSource == null || rzSource.Matrix.PointCount < 10 ) {
					IResultsZone rzCalPhase = getCalPhaseZone( aresResults );
					using( Transaction b = Transaction.On( rzCalPhase ) ) {
						rzSource = buildSourceZone( aresResults, getCalPhaseZone( aresResults ) );
					}
				}

                rzOutput = getPhaseZone( aresResults, AresCalibrationRampType.CalRampInterpolated );
				if( rzOutput == null )
					rzOutput = buildOutputZone( aresResults );

				splSetCalc = new OspPhaseSplineSet( rzSource.Matrix, new List<Guid>( outVars ), instr );
			}

			return true;
		}

		/// <summary>
		/// Controls stay disabled while the worker runs; they are restored here only if nothing was
		/// started, and otherwise by onCalValidationDone.
		/// </summary>
		void onApply( object sender, EventArgs e ) {
			applyButton.Enabled = false;
			splinePhasePanel.Enabled = false;
			currentSplineBox.Enabled = false;
			Cursor = Cursors.WaitCursor;

			bool started = false;
			if( splSetCalc.ValidSplineMatrix ) {
				if( splSetCalc.CommitSplineMatrix( this.calFileWorker1 ) ) {
					this.calFileWorker1.RunWorkerAsync();
					started = true;
				} else {
					instr.TartUI.Notify( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Status, TartInstrError.FactoryCalFileError );
				}
			}
			if( !started ) {
				applyButton.Enabled = true;
				splinePhasePanel.Enabled = true;
				currentSplineBox.Enabled = true;
			}
			Cursor = Cursors.Default;

			// Restore is offered after an apply only when the instrument had a valid spline to go
			// back to.
			restoreBtn.Enabled = splSetInstr.ValidSplineMatrix;			//see if we can restore

		}

		void onExit( object sender, EventArgs e ) {
			Doc.RemoveView( Settings );
		}

		protected string formatDbl( double d ) {
			const int FieldWidth = 8;
			const int DigitsOfPrecision = 4;
			const bool DropTrailingZeroes = false;
			return DoubleFormatter.Format( d, DoubleFormatter.DoubleFormat.Standard, FieldWidth, DigitsOfPrecision, DropTrailingZeroes );
		}

		/// <summary>
		/// Refits the spline with the chosen term count, overwrites the output zone and shows R
		/// squared; any failure shows the invalid text and disables Apply.
		/// </summary>
		void onTermsChng( object sender, EventArgs e ) {
			try {
				numTerms = (int)splineSpin.Value;
				if( splSetCalc != null ) {
					// The spline points are spaced linearly in frequency, not in log space.
					TAMatrix matResult = splSetCalc.BuildSourceSplineVectors( numTerms, logFlag: false );
					splSetCalc.FillOutputMatrix( rzOutput.Matrix, rzSource.Matrix, matResult );

					Double RsquaredPhase = 0;
					splSetCalc.CalculateCorrelationCoefficients( rzSource.Matrix, rzOutput.Matrix, out RsquaredPhase );
					rSqrPhaseBox.Text = formatDbl( RsquaredPhase );
					applyButton.Enabled = IsOnline;
				}
			}
			catch( Exception ) {
				rSqrPhaseBox.Text = Properties.Resources.PhaseCalDoc_Invalid;
				applyButton.Enabled = false;
			}
		}

		private bool dataInstrumentMatch( IResultsFile rf ) {
			return rf.InstrumentType == instr.InstrumentType;
		}

		/// <summary>
		/// True only for an instrument whose table has a CalFrqPhDta entry of real type holding
		/// exactly SplineArrayLength values.
		/// </summary>
		public static bool SupportsSplineCal( IInstrument instr ) {
			bool retVal = false;
			if( instr is ITartInstrument ) {
                ISuperTartDB toc = ( instr as ITartInstrument ).SuperTart;
				if( toc.HasTocDef( TocDef.CalFrqPhDta ) ) {
					if( toc.GetObjType( TocDef.CalFrqPhDta ) == TartCast.Real ) {
						if( toc.GetObjQty( TocDef.CalFrqPhDta ) == SplineArrayLength )
							retVal = true;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns the first miscellaneous zone with the phase-cal ramp, or null if the file has
		/// none.
		/// </summary>
		private IResultsZone getCalPhaseZone( IResultsFile rf ) {
			IResultsZone rzRV = null;
			foreach( IResultsZone z in rf ) {
				if( z.ProcedureType == ProcedureType.Miscellaneous ) {					//AresMisc
					if( z.RampType == (int)MiscRampType.PhaseCal ) {					//RampPhaseCal
						rzRV = z;
						break;
					}
				}
			}
			return rzRV;
		}


		/// <summary>
		/// Returns the first calibration zone with the requested ramp type, or null.
		/// </summary>
		private ResultsZone getPhaseZone( IResultsFile rf, AresCalibrationRampType calRamp ) {
			ResultsZone rzRV = null;
			foreach( ResultsZone z in rf ) {
				if( z.ProcedureType == ProcedureType.AresCalibration ) {				//AresCal
					if( z.RampType == (int)calRamp ) {									//CalRampPhase or CalRampInterpolated
						rzRV = z;
						break;
					}
				}
			}
			return rzRV;
		}

		private IResultsZone buildOutputZone( IResultsFile rf ) {
            IResultsZone rzNew = rf.AddZone();
			rzNew.ProcedureType = ProcedureType.AresCalibration;					//AresCal
			rzNew.RampType = (int)AresCalibrationRampType.CalRampInterpolated;		//CalRampInterpolated
			rzNew.Name = "Interpolated Data";

			ResultsMatrix m = rzNew.Matrix;
			using( Transaction b = Transaction.On( m ) ) {
				foreach( Guid g in outVars )									//outVars are standard Phase Calibration Output Vars
					m.AddVariable( g );
			}
			return rzNew;
		}


		/// <summary>
		/// Copies rows 0 to toidx-1 from the raw zone. Phase is force phase minus displacement
		/// phase. Stiffness is force magnitude over displacement magnitude, then replaced by (mean
		/// stiffness of rows below maxFreqStiffness) / (row stiffness).
		/// </summary>
		private IResultsZone buildSourceZone( IResultsFile rf, IResultsZone z ) {
            IResultsZone rzNew = rf.AddZone();
			rzNew.ProcedureType = ProcedureType.AresCalibration;					//AresCal
			rzNew.RampType = (int)AresCalibrationRampType.CalRampPhase;				//CalRampPhase
			rzNew.Name = "Source Data";

			ResultsMatrix m = z.Matrix;
			using( Transaction b = Transaction.On( m ) ) {
				int iAvFreq = m.GetVariableIndex( ospVars[0] );						//AngularFrequency
				int iForcePh = m.GetVariableIndex( ospVars[1] );					//OspDynamicForcePhase
				int iDispPh = m.GetVariableIndex( ospVars[2] );						//OspDynamicDispPhase
				int iForceMg = m.GetVariableIndex( ospVars[3] );					//OspDynamicForceMagnitude
				int iDispMg = m.GetVariableIndex( ospVars[4] );						//OspDynamicDisplacementMagnitude

				int toidx = -1;				//max frequency
				double maxf = double.NegativeInfinity;
				int tomxIdx = 0;			//max freq index

				// find max frequency (well, as close to) and knock its butt off
				for( int row = 0; row < m.PointCount; row++ ) {
					double v = m.GetDouble( iAvFreq, row );
					if( v > maxf ) {
						tomxIdx = row;
						maxf = v;
					}
					if( v > maxFreq ) {
						toidx = row;
						break;
					}
				}

				if( toidx == -1 )		//schwoosh too possibility that the last point is less thanmaxFreq
					toidx = tomxIdx;

				ResultsMatrix mNew = rzNew.Matrix;
				using( Transaction c = Transaction.On( mNew ) ) {
					foreach( Guid g in outVars )									//outVars are standard Phase Calibration Output Vars
						mNew.AddVariable( g );

					mNew.AddPoint( toidx );

					double sumOver100Hz = 0.0;
					int numOver100Hz = 0;
					// Row toidx itself is not copied, so toidx 0 copies no rows.
					for( int row = 0; row < toidx; row++ ) {
						double da = m.GetDouble( iAvFreq, row );
						mNew.SetValue( iFreq, row, da, FromExperiment.WasSet );

						double df = m.GetDouble( iForcePh, row );
						double dd = m.GetDouble( iDispPh, row );
						mNew.SetValue( iPhase, row, df - dd, FromExperiment.WasSet );

						mNew.SetValue( iStiff, row, m.GetDouble( iForceMg, row ) / m.GetDouble( iDispMg, row ), FromExperiment.WasSet );
						// Despite its name, sumOver100Hz accumulates rows whose frequency is below
						// maxFreqStiffness.
						if( da < maxFreqStiffness ) {
							sumOver100Hz += mNew.GetDouble( iStiff, row );
							++numOver100Hz;
						}
					}

					//Approximate what the the calibration data must be scaled by and apply the scaler.
					if( numOver100Hz > 0 ) {
						sumOver100Hz /= numOver100Hz;
						// Example: stiffness 40 and 60 below the limit average to 50, so a row
						// with stiffness 25 becomes 50 / 25 = 2 and a row with stiffness 50
						// becomes 1.
						for( int row = 0; row < mNew.PointCount; ++row ) {
							double d = sumOver100Hz / mNew.GetDouble( iStiff, row );
							mNew.SetValue( iStiff, row, d, FromExperiment.WasSet );
						}
					}
				}
			}
			return rzNew;
		}

		/// <summary>
		/// Writes the instrument's previously read spline back through the same worker; Restore is
		/// disabled after one attempt whether or not the commit succeeded.
		/// </summary>
		private void onRestore( object sender, EventArgs e ) {
			if( splSetInstr != null ) {
				if( splSetInstr.ValidSplineMatrix ) {
					if( splSetInstr.CommitSplineMatrix(this.calFileWorker1 ) ) {
						splinePhasePanel.Enabled = false;
						this.calFileWorker1.RunWorkerAsync();
					}
					restoreBtn.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Calibration for Phase was OK.
		/// Go update the UI Document
		/// </summary>
		private void onCalValidationDone( object sender, RunWorkerCompletedEventArgs e ) {
			Cursor = Cursors.Default;
			// Apply is re-enabled only when ValidationDone returns false; the two group boxes are
			// always re-enabled.
			if( !CalVerifyNotify.ValidationDone( instr, TocDef.PhsCalData, this.calFileWorker1 ) )
				this.applyButton.Enabled = true;
			this.splinePhasePanel.Enabled = true;
			this.currentSplineBox.Enabled = true;
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Spin range is 4 to 24 terms. The worker's completion event is wired to
		/// onCalValidationDone, which is how the controls come back after Apply or Restore.
		/// </summary>
		private void InitializeComponent() {
			this.exitBtn = new System.Windows.Forms.Button();
			this.applyButton = new System.Windows.Forms.Button();
			this.splinePhasePanel = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.rSqrPhaseBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.splineSpin = new System.Windows.Forms.NumericUpDown();
			this.currentSplineBox = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.restoreBtn = new System.Windows.Forms.Button();
			this.currCntBox = new System.Windows.Forms.TextBox();
			this.rSqrPhaseCurrBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.calFileWorker1 = new CalFileWorker();
			this.splinePhasePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splineSpin)).BeginInit();
			this.currentSplineBox.SuspendLayout();
			this.SuspendLayout();
			//
			// exitBtn
			//
			this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.exitBtn.Location = new System.Drawing.Point( 156, 258 );
			this.exitBtn.Name = "exitBtn";
			this.exitBtn.Size = new System.Drawing.Size( 75, 32 );
			this.exitBtn.TabIndex = 8;
			this.exitBtn.Text = "&Exit";
			this.exitBtn.UseVisualStyleBackColor = true;
			this.exitBtn.Click += new System.EventHandler( this.onExit );
			//
			// applyButton
			//
			this.applyButton.Location = new System.Drawing.Point( 77, 71 );
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size( 136, 32 );
			this.applyButton.TabIndex = 7;
			this.applyButton.Text = "&Apply New Values";
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += new System.EventHandler( this.onApply );
			//
			// splinePhasePanel
			//
			this.splinePhasePanel.Controls.Add( this.applyButton );
			this.splinePhasePanel.Controls.Add( this.label2 );
			this.splinePhasePanel.Controls.Add( this.rSqrPhaseBox );
			this.splinePhasePanel.Controls.Add( this.label1 );
			this.splinePhasePanel.Controls.Add( this.splineSpin );
			this.splinePhasePanel.Location = new System.Drawing.Point( 10, 10 );
			this.splinePhasePanel.Name = "splinePhasePanel";
			this.splinePhasePanel.Size = new System.Drawing.Size( 234, 114 );
			this.splinePhasePanel.TabIndex = 4;
			this.splinePhasePanel.TabStop = false;
			this.splinePhasePanel.Text = "Calculated Phase angle correction";
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 6, 48 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 141, 13 );
			this.label2.TabIndex = 4;
			this.label2.Text = "Phase correlation coefficient";
			//
			// rSqrPhaseBox
			//
			this.rSqrPhaseBox.Location = new System.Drawing.Point( 153, 45 );
			this.rSqrPhaseBox.Name = "rSqrPhaseBox";
			this.rSqrPhaseBox.ReadOnly = true;
			this.rSqrPhaseBox.Size = new System.Drawing.Size( 60, 20 );
			this.rSqrPhaseBox.TabIndex = 3;
			this.rSqrPhaseBox.TabStop = false;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 57, 21 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 88, 13 );
			this.label1.TabIndex = 2;
			this.label1.Text = "Number of Terms";
			//
			// splineSpin
			//
			this.splineSpin.Location = new System.Drawing.Point( 153, 19 );
			this.splineSpin.Maximum = new decimal( new int[] { 24, 0, 0, 0 } );
			this.splineSpin.Minimum = new decimal( new int[] { 4, 0, 0, 0 } );
			this.splineSpin.Name = "splineSpin";
			this.splineSpin.Size = new System.Drawing.Size( 55, 20 );
			this.splineSpin.TabIndex = 1;
			this.splineSpin.Value = new decimal( new int[] { 8, 0, 0, 0 } );
			this.splineSpin.ValueChanged += new System.EventHandler( this.onTermsChng );
			//
			// currentSplineBox
			//
			this.currentSplineBox.Controls.Add( this.label7 );
			this.currentSplineBox.Controls.Add( this.restoreBtn );
			this.currentSplineBox.Controls.Add( this.currCntBox );
			this.currentSplineBox.Controls.Add( this.rSqrPhaseCurrBox );
			this.currentSplineBox.Controls.Add( this.label5 );
			this.currentSplineBox.Controls.Add( this.label6 );
			this.currentSplineBox.Location = new System.Drawing.Point( 10, 128 );
			this.currentSplineBox.Name = "currentSplineBox";
			this.currentSplineBox.Size = new System.Drawing.Size( 234, 124 );
			this.currentSplineBox.TabIndex = 5;
			this.currentSplineBox.TabStop = false;
			this.currentSplineBox.Text = "Current Phase angle correction";
			//
			// label7
			//
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point( 6, 68 );
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size( 180, 13 );
			this.label7.TabIndex = 14;
			this.label7.Text = "(Calculated relative to provided data)";
			//
			// restoreBtn
			//
			this.restoreBtn.Enabled = false;
			this.restoreBtn.Location = new System.Drawing.Point( 85, 84 );
			this.restoreBtn.Name = "restoreBtn";
			this.restoreBtn.Size = new System.Drawing.Size( 136, 32 );
			this.restoreBtn.TabIndex = 13;
			this.restoreBtn.Text = "&Restore Old Values";
			this.restoreBtn.UseVisualStyleBackColor = true;
			this.restoreBtn.Click += new System.EventHandler( this.onRestore );
			//
			// currCntBox
			//
			this.currCntBox.Location = new System.Drawing.Point( 153, 19 );
			this.currCntBox.Name = "currCntBox";
			this.currCntBox.ReadOnly = true;
			this.currCntBox.Size = new System.Drawing.Size( 60, 20 );
			this.currCntBox.TabIndex = 12;
			this.currCntBox.TabStop = false;
			//
			// rSqrPhaseCurrBox
			//
			this.rSqrPhaseCurrBox.Location = new System.Drawing.Point( 153, 45 );
			this.rSqrPhaseCurrBox.Name = "rSqrPhaseCurrBox";
			this.rSqrPhaseCurrBox.ReadOnly = true;
			this.rSqrPhaseCurrBox.Size = new System.Drawing.Size( 60, 20 );
			this.rSqrPhaseCurrBox.TabIndex = 10;
			this.rSqrPhaseCurrBox.TabStop = false;
			//
			// label5
			//
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point( 6, 48 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 141, 13 );
			this.label5.TabIndex = 8;
			this.label5.Text = "Phase correlation coefficient";
			//
			// label6
			//
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point( 57, 22 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 88, 13 );
			this.label6.TabIndex = 7;
			this.label6.Text = "Number of Terms";
			//
			// calFileWorker1
			//
			this.calFileWorker1.CalState = default( CalStateTypes );
			this.calFileWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler( this.onCalValidationDone );
			//
			// OspPhaseCalTab
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.exitBtn );
			this.Controls.Add( this.currentSplineBox );
			this.Controls.Add( this.splinePhasePanel );
			this.Name = "OspPhaseCalTab";
			this.Size = new System.Drawing.Size( 260, 302 );
			this.splinePhasePanel.ResumeLayout( false );
			this.splinePhasePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splineSpin)).EndInit();
			this.currentSplineBox.ResumeLayout( false );
			this.currentSplineBox.PerformLayout();
			this.ResumeLayout( false );
		}
	}
}
