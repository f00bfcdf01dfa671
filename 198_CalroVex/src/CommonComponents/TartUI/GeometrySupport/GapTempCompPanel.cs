/*
 * A docked panel that runs a tool-expansion calibration and shows the resulting gap temperature
 * compensation coefficient. SetInstrDoc must be called first: it builds the toolExpansionScalars
 * object and the ScalarControlDictionary that binds seven input boxes to its scalars, then sets
 * the radios and subscribes to state changes. Run copies the box values into the scalars and
 * starts the script, and each state change it raises enables or locks the inputs and switches
 * instrument data suppression. In the Done state the computed coefficient is shown, and Commit
 * writes it to the geometry and pushes it to two instrument database objects. disconnect
 * unsubscribes, aborts any running script and turns data suppression off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.Common.PublicInterfaces.Utils.Enums;


namespace CalroVex.CommonComponents.TartUI.GeometrySupport
{
	public class GapTempCompPanel : TartPanel
	{
		/// <summary>
		/// The instrument, geometry and scalars below are all taken from the SetInstrDoc arguments,
		/// so they are null until it runs.
		/// </summary>
		TartGeometryCalWrapper      calWrapper;
		CalroVex.CommonComponents.InstrumentAresG2.AresG2Instrument ares;
		IRheologyGeometry			aresGeom;
		toolExpansionScalars        toolScalars;
		ScalarControlDictionary		scd;

		public const string KeyStr = "ToolExpansionPanel";
		private GroupBox groupBox1;
		private Button runBtn;
		private Label rampLbl;
		private TextBox timeTwoBox;
		private Label label1;
		private Label label5;
		private TextBox tempOneBox;
		private Label label4;
		private Label label2;
		private TextBox tempTwoBox;
		private TextBox timeOneBox;
		private TextBox rampBox;
		private GroupBox groupBox2;
		private Button commitBtn;
		private Label label9;
		private Label label8;
		private TextBox newAlpha;
		private TextBox currAlpha;
		private TextBox gapBox;
		private Label gapLbl;
		private RadioButton stepRadio;
		private RadioButton rampRadio;
		private RadioButton zeroRadio;
		private RadioButton gapRadio;
		private TextBox forceBox;
		private Label forceLbl;
		private Panel panel2;
		private Panel panel1;
		private Label time1Units;
		private Label t1Units;
		private Label forceUnits;
		private Label gapUnits;
		private Label time2Units;
		private Label t2Units;
		private Label rampUnits;
		private Label a2Units;
		private Label a1Units;
		private Button abortBtn;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private Panel panel6;
		private Panel panel5;
		private Panel panel4;
		private Panel panel3;

        /// <summary>
        /// Set to Run on connect, and set to Done when the script finishes or the panel
        /// disconnects.
        /// </summary>
        Calibration.CalDocRunState DocState { get; set; }

		private System.ComponentModel.IContainer components = null;

		public GapTempCompPanel()
		{
			InitializeComponent();
		}

		#region "Public Functions"

        public override bool SetInstrDoc(TartGeometryCalWrapper calWrap, IGeometryDoc doc)
		{
            base.SetInstrDoc(calWrap, doc);
            this.calWrapper = calWrap;

			ares		= calWrapper.Ares;

			aresGeom	= doc.Geometry as IRheologyGeometry;
			// toolScalars must exist before initSCD, because the dictionary wraps
			// toolScalars.Scalars.
			toolScalars = new toolExpansionScalars(this.ares);
            toolScalars.InitCal();
			this.initSCD();

			// CheckedChanged fires only when the value actually changes, so both radios of each
			// pair are set, letting the one that becomes checked run the visibility handler.
			this.stepRadio.Checked	= this.toolScalars.IsStep;
			this.rampRadio.Checked	= !this.stepRadio.Checked;
			this.gapRadio.Checked	= this.toolScalars.IsGapMode;
			this.zeroRadio.Checked	= !this.gapRadio.Checked;

			// The handler refreshes the UI on every script state change and switches instrument
			// data suppression.
			this.toolScalars.OnTestStateChange	+= new CalroVex.CommonComponents.TartUI.GeometrySupport.toolExpansionScalars.TestStateChange(this.toolScalars_OnTestStateChange);
			
			// Without a geometry the box shows a resource message instead of a number. UpdateUI's
			// Idle case writes a formatted 0 instead.
			this.currAlpha.Text = (aresGeom != null) ? this.formatDouble(this.aresGeom.GapTemperatureCompensation) : 
                                                        Resources.NoGeometryDefined;

            AppVariablesHelper.VariablesApp.UnitDisplayNamesChanged += new System.EventHandler(this.UnitDisplayNamesChanged);
            this.DocState = Calibration.CalDocRunState.Run;
			// Instrument data stays suppressed while the panel is connected, until a state change
			// or disconnect clears it.
			ares.SuppressData = true;

            // With no geometry there is nowhere to commit a result, so running is blocked.
            if (this.aresGeom == null)
                this.runBtn.Enabled = false;

            this.UpdateUI();
            return true;
		}


        protected override void disconnect()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            AppVariablesHelper.VariablesApp.UnitDisplayNamesChanged -= new System.EventHandler(this.UnitDisplayNamesChanged);

            this.toolScalars.AbortScript();
            this.DocState = Calibration.CalDocRunState.Done;
            ares.SuppressData = false;
            base.disconnect();
        }

		#endregion

		#region "Script State Control"
		/// <summary>
		/// RunT1 suppresses instrument data, while Idle and Done release it. RunT2 leaves the flag
		/// as it is.
		/// </summary>
		private void toolScalars_OnTestStateChange()
		{
			switch (this.toolScalars.State)
			{
				case toolExpansionScalars.TestState.RunT1:
					this.ares.SuppressData = true;
					break;
				case toolExpansionScalars.TestState.Idle:
				case toolExpansionScalars.TestState.Done:
					this.ares.SuppressData = false;
					break;
			}
			this.InvokeUpdateUI();
		}
		
		private void initSCD()
		{
			// Each added control is paired with one scalar ID, so later SetUnits and SetValue
			// calls can address it by that ID.
			this.scd = new ScalarControlDictionary(this.toolScalars.Scalars,			this.tartUI.VariablesHandler.VariablePreferences,
												   this.tartUI.VariablesHandler);

			this.addSCD(RheologyScalarIds.ProcedureTemperature,                     tempOneBox);
			this.addSCD(RheologyScalarIds.ProcedureEndTemperature,                  tempTwoBox);
			this.addSCD(RheologyScalarIds.ProcedureDelayBeforeMeasure,              timeOneBox);
			this.addSCD(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,          timeTwoBox);
			this.addSCD(RheologyScalarIds.ProcedureTemperatureRampRate,             rampBox);
			this.addSCD(RheologyScalarIds.ProcedureAutoTensionCommandedForce,       forceBox);
			this.addSCD(RheologyScalarIds.Gap,			                            gapBox);

			// Units are applied after every control is bound.
			this.setUnits();
		}

		protected override void UpdateUI()
		{
            base.UpdateUI();
            switch(this.toolScalars.State)
			{
				case toolExpansionScalars.TestState.Idle:
					// A missing geometry shows as a formatted 0 here.
					this.currAlpha.Text = formatDouble((aresGeom != null) ? aresGeom.GapTemperatureCompensation : 0);
					this.newAlpha.Text  = "";
	
					this.commitBtn.Enabled	= false;
					this.newAlpha.Text = "";
	
					this.enableControls(true);
					break;
				case toolExpansionScalars.TestState.RunT1:
				case toolExpansionScalars.TestState.RunT2:
					this.commitBtn.Enabled	= false;
					this.newAlpha.Text = "";
	
					this.enableControls(false);
					break;
				// Done does not call enableControls, so the inputs stay as the running states left
				// them.
				case toolExpansionScalars.TestState.Done:
					// The scalar is scaled by 1e6 for display. For example, 1.2e-5 becomes 12,
					// which is the same scale onCommitCal stores in the geometry.
					double alpha = ((SuperValue)ares.GeneralScalars.Bucket[TartScalarIds.ToolExpansionCalc]).GetNumericValue() * 1.0e6;
                    newAlpha.Text = formatDouble(alpha);
					commitBtn.Enabled	= true;

                    DocState = Calibration.CalDocRunState.Done;
					break;
			}
		}

		/// <summary>
		/// Locks or unlocks every input and radio, and swaps the Run and Abort buttons so that only
		/// one of them is visible.
		/// </summary>
		private void enableControls(bool bOn)
		{
			this.forceBox.Enabled		= bOn;
			this.tempOneBox.Enabled		= tempTwoBox.Enabled    = bOn;
			this.rampBox.Enabled		= bOn;
			this.stepRadio.Enabled		= this.rampRadio.Enabled    = bOn;
			this.zeroRadio.Enabled		= this.gapRadio.Enabled     = bOn;
			this.timeOneBox.Enabled		= this.timeTwoBox.Enabled   = bOn;
			this.gapBox.Enabled			= bOn;

			this.abortBtn.Visible 	    = !bOn;
			this.runBtn.Visible 	    = bOn;
		}


		#endregion

		#region "Button Events"

		private void addSCD(Guid id, Control c)
		{
			this.scd.AddScalar(id, c);
		}

		private void onRun(object sender, System.EventArgs e)
		{
            try
            {
                // The state is marked in progress before the inputs are read. A TartDBExeception
                // from any of the steps below turns it into failed, and other exceptions
                // propagate.
                this.calWrapper.GeomState = GeomCalState.CALINPROGRESS;
                // The typed box values are copied into the scalars before InitCal and RunScript
                // use them.
                this.scd.UpdateFromControl();
                this.toolScalars.InitCal();
                this.toolScalars.RunScript();
            }
            catch (TartDBExeception)
            {
                this.calWrapper.GeomState = GeomCalState.CALFAILED;
            }
		}


		private void onAbort(object sender, System.EventArgs e)
		{
			this.toolScalars.AbortScript();
			this.calWrapper.GeomState = GeomCalState.CALFAILED;
		}

		private void onCommitCal(object sender, System.EventArgs e)
		{
			// The raw, unscaled calculated value is read here.
			double alpha = ((SuperValue)ares.GeneralScalars.Bucket[TartScalarIds.ToolExpansionCalc]).GetNumericValue();

			if (this.aresGeom != null)
			{
				// If the geometry is not a RheologyGeometry, the cast yields null and the date
				// write below fails.
				RheologyGeometry geom = this.aresGeom as RheologyGeometry;
				
				((SuperValue)geom.MiscellaneousBucket[TartScalarIds.GeometryToolExpanCalDate]).SetValue(System.DateTime.Now);

				// The geometry stores the 1e6-scaled value. For example, alpha 1.5e-5 is stored as
				// 15.
				this.aresGeom.GapTemperatureCompensation = alpha * 1.0e6;
				
				this.calWrapper.GeomState = GeomCalState.CALSUCCESS;
			}

            // CommitCal and the database push run whether or not a geometry is present.
            this.toolScalars.CommitCal();

			// The database receives 1000 times the raw value as a float. For example, 1.5e-5 is
			// sent as 0.015.
			this.pushAlpha((float)(1000.0 * alpha));

            this.ares.Notify(NotificationLevel.Information, TartInstrError.ToolExpansionCalibrationCommitted,
							     string.Format(Resources.ToolExpanCalStr, this.aresGeom.Name,
											   formatDouble(this.aresGeom.GapTemperatureCompensation)));
		}

        /// <summary>
        /// Writes the same value to two database objects, setting each one before pushing it to the
        /// server.
        /// </summary>
        private void pushAlpha(float alpha)
        {
            // write value to database
            this.ares.SuperTart.SetObject(TocDef.MSTAT_CORRECTION_GAP_ALPHA, alpha);
            this.ares.SuperTart.PushObjectToServer(TocDef.MSTAT_CORRECTION_GAP_ALPHA);
            this.ares.SuperTart.SetObject(TocDef.INITIAL_GAP_TEMPERATURE_COMPENSATION, alpha);
            this.ares.SuperTart.PushObjectToServer(TocDef.INITIAL_GAP_TEMPERATURE_COMPENSATION);
        }



		/// <summary>
		/// Both radios are wired here, so the handler runs for the radio being cleared and again
		/// for the one being checked, and both calls read stepRadio. Step mode hides the ramp rate
		/// row.
		/// </summary>
		private void onRampStepChng(object sender, System.EventArgs e)
		{
			this.toolScalars.IsStep		= this.stepRadio.Checked;
			this.rampBox.Visible		= !this.toolScalars.IsStep;
			this.rampLbl.Visible		= !this.toolScalars.IsStep;
			this.rampUnits.Visible		= !this.toolScalars.IsStep;
		}
		

		/// <summary>
		/// Gap mode shows the gap input, and the other mode shows the force input in the same
		/// layout cell. Both radios are wired here and read gapRadio.
		/// </summary>
		private void onGapForce(object sender, System.EventArgs e)
		{
			this.toolScalars.IsGapMode	= this.gapRadio.Checked;
			this.gapLbl.Visible			= this.toolScalars.IsGapMode;
			this.gapBox.Visible			= this.toolScalars.IsGapMode;
			this.gapUnits.Visible		= this.toolScalars.IsGapMode;

			this.forceBox.Visible		= !this.toolScalars.IsGapMode;
			this.forceLbl.Visible		= !this.toolScalars.IsGapMode;
			this.forceUnits.Visible		= !this.toolScalars.IsGapMode;
		}


        /// <summary>
        /// When display unit names change, the bound boxes are refreshed before their unit labels.
        /// </summary>
        private void UnitDisplayNamesChanged(object sender, EventArgs e)
        {
            this.setValues();
            this.setUnits();
        }

		/// <summary>
		/// Both alpha unit labels take their units from the same ToolExpansionCalc scalar.
		/// </summary>
		private void setUnits()
		{
			this.scd.SetUnits(RheologyScalarIds.Gap,								 this.gapUnits);
			this.scd.SetUnits(RheologyScalarIds.ProcedureAutoTensionCommandedForce,  this.forceUnits);
			this.scd.SetUnits(RheologyScalarIds.ProcedureTemperature,				 this.t1Units);
			this.scd.SetUnits(RheologyScalarIds.ProcedureDelayBeforeMeasure,         this.time1Units);
			this.scd.SetUnits(RheologyScalarIds.ProcedureTemperatureRampRate,		 this.rampUnits);
			this.scd.SetUnits(RheologyScalarIds.ProcedureEndTemperature,			 this.t2Units);
			this.scd.SetUnits(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,     this.time2Units);
			this.scd.SetUnits(TartScalarIds.ToolExpansionCalc,                       this.a1Units);
			this.scd.SetUnits(TartScalarIds.ToolExpansionCalc,                       this.a2Units);
		}

		/// <summary>
		/// Passes each of the seven bound boxes back to scd.SetValue under its scalar ID, mirroring
		/// initSCD.
		/// </summary>
		private void setValues()
		{
			this.scd.SetValue(RheologyScalarIds.ProcedureTemperature,                tempOneBox);
			this.scd.SetValue(RheologyScalarIds.ProcedureEndTemperature,			 tempTwoBox);
			this.scd.SetValue(RheologyScalarIds.ProcedureDelayBeforeMeasure,         timeOneBox);
			this.scd.SetValue(RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,     timeTwoBox);
			this.scd.SetValue(RheologyScalarIds.ProcedureTemperatureRampRate,		 rampBox);
			this.scd.SetValue(RheologyScalarIds.ProcedureAutoTensionCommandedForce,  forceBox);
			this.scd.SetValue(RheologyScalarIds.Gap,								 gapBox);
		}
		#endregion
		#region "Dispose"

		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit dispose, not when finalizing.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapTempCompPanel));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rampRadio = new System.Windows.Forms.RadioButton();
			this.stepRadio = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.gapRadio = new System.Windows.Forms.RadioButton();
			this.zeroRadio = new System.Windows.Forms.RadioButton();
			this.time1Units = new System.Windows.Forms.Label();
			this.panel6 = new System.Windows.Forms.Panel();
			this.forceUnits = new System.Windows.Forms.Label();
			this.gapUnits = new System.Windows.Forms.Label();
			this.timeOneBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.t1Units = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.forceBox = new System.Windows.Forms.TextBox();
			this.gapBox = new System.Windows.Forms.TextBox();
			this.tempOneBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.forceLbl = new System.Windows.Forms.Label();
			this.gapLbl = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.abortBtn = new System.Windows.Forms.Button();
			this.runBtn = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.time2Units = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.t2Units = new System.Windows.Forms.Label();
			this.rampLbl = new System.Windows.Forms.Label();
			this.rampUnits = new System.Windows.Forms.Label();
			this.timeTwoBox = new System.Windows.Forms.TextBox();
			this.tempTwoBox = new System.Windows.Forms.TextBox();
			this.rampBox = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.commitBtn = new System.Windows.Forms.Button();
			this.a2Units = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.newAlpha = new System.Windows.Forms.TextBox();
			this.a1Units = new System.Windows.Forms.Label();
			this.currAlpha = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tableLayoutPanel2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.time1Units, 2, 3);
			this.tableLayoutPanel2.Controls.Add(this.panel6, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.timeOneBox, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.label2, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.t1Units, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.panel5, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.tempOneBox, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.panel4, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.panel3, 1, 8);
			this.tableLayoutPanel2.Controls.Add(this.label5, 0, 7);
			this.tableLayoutPanel2.Controls.Add(this.time2Units, 2, 7);
			this.tableLayoutPanel2.Controls.Add(this.label4, 0, 6);
			this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.t2Units, 2, 6);
			this.tableLayoutPanel2.Controls.Add(this.rampLbl, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.rampUnits, 2, 5);
			this.tableLayoutPanel2.Controls.Add(this.timeTwoBox, 1, 7);
			this.tableLayoutPanel2.Controls.Add(this.tempTwoBox, 1, 6);
			this.tableLayoutPanel2.Controls.Add(this.rampBox, 1, 5);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.tableLayoutPanel2.SetColumnSpan(this.panel2, 3);
			this.panel2.Controls.Add(this.rampRadio);
			this.panel2.Controls.Add(this.stepRadio);
			this.panel2.Name = "panel2";
			// 
			// rampRadio
			// 
			resources.ApplyResources(this.rampRadio, "rampRadio");
			this.rampRadio.Name = "rampRadio";
			this.rampRadio.TabStop = true;
			this.rampRadio.UseVisualStyleBackColor = true;
			this.rampRadio.CheckedChanged += new System.EventHandler(this.onRampStepChng);
			// 
			// stepRadio
			// 
			resources.ApplyResources(this.stepRadio, "stepRadio");
			this.stepRadio.Name = "stepRadio";
			this.stepRadio.TabStop = true;
			this.stepRadio.UseVisualStyleBackColor = true;
			this.stepRadio.CheckedChanged += new System.EventHandler(this.onRampStepChng);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.tableLayoutPanel2.SetColumnSpan(this.panel1, 3);
			this.panel1.Controls.Add(this.gapRadio);
			this.panel1.Controls.Add(this.zeroRadio);
			this.panel1.Name = "panel1";
			// 
			// gapRadio
			// 
			resources.ApplyResources(this.gapRadio, "gapRadio");
			this.gapRadio.Name = "gapRadio";
			this.gapRadio.UseVisualStyleBackColor = true;
			this.gapRadio.CheckedChanged += new System.EventHandler(this.onGapForce);
			// 
			// zeroRadio
			// 
			resources.ApplyResources(this.zeroRadio, "zeroRadio");
			this.zeroRadio.Name = "zeroRadio";
			this.zeroRadio.UseVisualStyleBackColor = true;
			this.zeroRadio.CheckedChanged += new System.EventHandler(this.onGapForce);
			// 
			// time1Units
			// 
			resources.ApplyResources(this.time1Units, "time1Units");
			this.time1Units.Name = "time1Units";
			// 
			// panel6
			// 
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Controls.Add(this.forceUnits);
			this.panel6.Controls.Add(this.gapUnits);
			this.panel6.Name = "panel6";
			// 
			// forceUnits
			// 
			resources.ApplyResources(this.forceUnits, "forceUnits");
			this.forceUnits.Name = "forceUnits";
			// 
			// gapUnits
			// 
			resources.ApplyResources(this.gapUnits, "gapUnits");
			this.gapUnits.Name = "gapUnits";
			// 
			// timeOneBox
			// 
			resources.ApplyResources(this.timeOneBox, "timeOneBox");
			this.timeOneBox.Name = "timeOneBox";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// t1Units
			// 
			resources.ApplyResources(this.t1Units, "t1Units");
			this.t1Units.Name = "t1Units";
			// 
			// panel5
			// 
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Controls.Add(this.forceBox);
			this.panel5.Controls.Add(this.gapBox);
			this.panel5.Name = "panel5";
			// 
			// forceBox
			// 
			resources.ApplyResources(this.forceBox, "forceBox");
			this.forceBox.Name = "forceBox";
			// 
			// gapBox
			// 
			resources.ApplyResources(this.gapBox, "gapBox");
			this.gapBox.Name = "gapBox";
			// 
			// tempOneBox
			// 
			resources.ApplyResources(this.tempOneBox, "tempOneBox");
			this.tempOneBox.Name = "tempOneBox";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// panel4
			// 
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Controls.Add(this.forceLbl);
			this.panel4.Controls.Add(this.gapLbl);
			this.panel4.Name = "panel4";
			// 
			// forceLbl
			// 
			resources.ApplyResources(this.forceLbl, "forceLbl");
			this.forceLbl.Name = "forceLbl";
			// 
			// gapLbl
			// 
			resources.ApplyResources(this.gapLbl, "gapLbl");
			this.gapLbl.Name = "gapLbl";
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.abortBtn);
			this.panel3.Controls.Add(this.runBtn);
			this.panel3.Name = "panel3";
			// 
			// abortBtn
			// 
			resources.ApplyResources(this.abortBtn, "abortBtn");
			this.abortBtn.Name = "abortBtn";
			this.abortBtn.UseVisualStyleBackColor = true;
			this.abortBtn.Click += new System.EventHandler(this.onAbort);
			// 
			// runBtn
			// 
			resources.ApplyResources(this.runBtn, "runBtn");
			this.runBtn.Name = "runBtn";
			this.runBtn.UseVisualStyleBackColor = true;
			this.runBtn.Click += new System.EventHandler(this.onRun);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// time2Units
			// 
			resources.ApplyResources(this.time2Units, "time2Units");
			this.time2Units.Name = "time2Units";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// t2Units
			// 
			resources.ApplyResources(this.t2Units, "t2Units");
			this.t2Units.Name = "t2Units";
			// 
			// rampLbl
			// 
			resources.ApplyResources(this.rampLbl, "rampLbl");
			this.rampLbl.Name = "rampLbl";
			// 
			// rampUnits
			// 
			resources.ApplyResources(this.rampUnits, "rampUnits");
			this.rampUnits.Name = "rampUnits";
			// 
			// timeTwoBox
			// 
			resources.ApplyResources(this.timeTwoBox, "timeTwoBox");
			this.timeTwoBox.Name = "timeTwoBox";
			// 
			// tempTwoBox
			// 
			resources.ApplyResources(this.tempTwoBox, "tempTwoBox");
			this.tempTwoBox.Name = "tempTwoBox";
			// 
			// rampBox
			// 
			resources.ApplyResources(this.rampBox, "rampBox");
			this.rampBox.Name = "rampBox";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tableLayoutPanel1);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.commitBtn, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.a2Units, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.label9, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label8, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.newAlpha, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.a1Units, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.currAlpha, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// commitBtn
			// 
			resources.ApplyResources(this.commitBtn, "commitBtn");
			this.commitBtn.Name = "commitBtn";
			this.commitBtn.UseVisualStyleBackColor = true;
			this.commitBtn.Click += new System.EventHandler(this.onCommitCal);
			// 
			// a2Units
			// 
			resources.ApplyResources(this.a2Units, "a2Units");
			this.a2Units.Name = "a2Units";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// newAlpha
			// 
			this.newAlpha.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.newAlpha, "newAlpha");
			this.newAlpha.Name = "newAlpha";
			this.newAlpha.ReadOnly = true;
			this.newAlpha.TabStop = false;
			// 
			// a1Units
			// 
			resources.ApplyResources(this.a1Units, "a1Units");
			this.a1Units.Name = "a1Units";
			// 
			// currAlpha
			// 
			this.currAlpha.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.currAlpha, "currAlpha");
			this.currAlpha.Name = "currAlpha";
			this.currAlpha.ReadOnly = true;
			this.currAlpha.TabStop = false;
			// 
			// GapTempCompPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.DockSize = new System.Drawing.Size(392, 562);
			this.DoubleBuffered = true;
			this.ImageName = "TAGears";
			this.Name = "GapTempCompPanel";
			this.Title = "Gap Compensation";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
