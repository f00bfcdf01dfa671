/*
 * Shows and edits the gap settings of an ARES G2 instrument in a WinForms options page. The
 * settings are gap handling at test start, stage step and slew, and the gap-closure mode with its
 * limits. Values move between the instrument's StageControl bucket and the controls through the
 * inherited svh helper. Controls are filled under three group ids, so saves can check which group
 * changed. The constructor builds the controls and then calls InitFields to load them.
 * SaveDataChanges writes them back only when canCalibrate is true, and may move the stage
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.Options
{
	/// <summary>
	/// AresGapOptions.
	/// </summary>
	public sealed class AresGapOptions : AresOptionsBase
	{
		/// <summary>
		/// Group ids passed to svh fill calls and tested with svh.IsChanged. gapSet tags the gap
		/// handling and tolerance fields. closeSet tags only the close-mode combo. stageSet tags
		/// the stage fields and also every closure text box.
		/// </summary>
		const int gapSet = 1;
		const int stageSet = 2;
		const int closeSet = 3;

		/// <summary>
		/// These limits appear only in the range tooltips built by MakeToolTip. MINSTEP and MINSLEW
		/// are also the values written into the boxes when the defaults checkbox is on.
		/// </summary>
		const double MINSTEP = 0.00001;
		const double MAXSTEP = 0.65535;
		const double MINSLEW = 0.01;
		const double MAXSLEW = 200.0;

		private AresOptionsPanel aresOptionsPanel1;
		private System.Windows.Forms.Label label2;
		private OptionsBorderBox optionsBorderBox1;
		private System.Windows.Forms.ComboBox Link_AresGapHandling_L;
		private System.Windows.Forms.CheckBox ShowWarningWhenTaringGapCheck;
		private System.Windows.Forms.Label Link_GapTolerance_U;
		private System.Windows.Forms.TextBox Link_GapTolerance_E;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel stagePanel;
		private OptionsBorderBox optionsBorderBox2;
		private System.Windows.Forms.CheckBox defaultCheckBox;
		private ScalarLimitTextBox Link_ControlGapStageSlew_E;
		private System.Windows.Forms.Label Link_ControlGapStageSlew_U;
		private System.Windows.Forms.Label label17;
		private ScalarLimitTextBox Link_ControlGapStageStep_E;
		private System.Windows.Forms.Label backoffDistanceLbl;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label stageForceLbl;
		private System.Windows.Forms.TextBox stageForceBox;
		private System.Windows.Forms.Label Link_ControlGapStageStep_U;
		private System.Windows.Forms.TextBox backoffDistanceBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel closurePanel;
		private OptionsBorderBox optionsBorderBox3;
		private System.Windows.Forms.ComboBox ControlGapCloseMode_L;
		private System.Windows.Forms.Label ControlGapRate_U;
		private System.Windows.Forms.TextBox ControlGapRate_E;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label ControlGapHenckyRate_U;
		private System.Windows.Forms.TextBox ControlGapHenckyRate_E;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label ControlGapForceCmd_U;
		private System.Windows.Forms.TextBox ControlGapForceCmd_E;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label ControlGapCloseDistance_U;
		private System.Windows.Forms.TextBox ControlGapCloseDistance_E;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label ControlGapMaxRate_U;
		private System.Windows.Forms.Label ControlGapMaxForce_U;
		private System.Windows.Forms.TextBox ControlGapMaxRate_E;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox ControlGapMaxForce_E;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox ControlGapMaxTime_E;
		private System.Windows.Forms.Label ControlGapMaxTime_U;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
		private System.Windows.Forms.FlowLayoutPanel fpanelDist;
		private System.Windows.Forms.FlowLayoutPanel fpanelMaxVel;
		private System.Windows.Forms.FlowLayoutPanel fpanelHencky;
		private System.Windows.Forms.FlowLayoutPanel fpanelForce;
		private System.Windows.Forms.TableLayoutPanel tpanelMaxSet;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.FlowLayoutPanel fpanelRate;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
		private System.Windows.Forms.FlowLayoutPanel testStartPanel;

		/// <summary>
		/// Copied into aresOptionsPanel1.PanelName by the instrument constructor.
		/// </summary>
		[Localizable(false)]
		public static string PanelName = "AresGapOptions";

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Created lazily by MakeToolTip and owned by components, so Dispose releases it.
		/// </summary>
		private ToolTip rangeToolTip;

		public AresGapOptions()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// InitializeComponent must run first, because InitFields fills controls that it creates.
		/// </summary>
		public AresGapOptions(AresG2Instrument ares) : base(ares)
		{
			InitializeComponent();
			InitFields();

			this.aresOptionsPanel1.ParentPanel = this;
			this.aresOptionsPanel1.PanelName = AresGapOptions.PanelName;
			this.aresOptionsPanel1.Layout += new LayoutEventHandler(AresOptionsBase_Layout);

			//-- gap dropdown width
			this.Link_AresGapHandling_L.Width = DropDownWidth(Link_AresGapHandling_L);
		}

		/// <summary>
		/// Returns the widest item text in pixels for the combo's font, plus 20. For items
		/// measuring 80, 120 and 95, the result is 140. An empty list gives 20.
		/// </summary>
		int DropDownWidth(ComboBox comboBox)
		{
			int maxWidth = 0;
			foreach (var item in comboBox.Items)
			{
				int itemWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;
				if (itemWidth > maxWidth)
				{
					maxWidth = itemWidth;
				}
			}
			return maxWidth + 20;
		}

		/// <summary>
		/// Skipped while InUpdate is true, as it is during updatePanels. The change handler is
		/// reset only after every group is filled, including the default values that
		/// onToggleDefaultStageOptions may write.
		/// </summary>
		public override void InitFields()
		{
			base.InitFields();
			if (!InUpdate)
			{
				// Both step and slew must be near zero for the defaults flag to be forced on. The
				// flag is set before initStageOptions reads it, so the checkbox then comes up
				// checked.
				if (ExtensionMethods.IsZeroish(((SuperValue)ares.StageControl.Bucket[RheologyScalarIds.ControlGapStageSlew]).GetDouble()) && ExtensionMethods.IsZeroish(((SuperValue)ares.StageControl.Bucket[RheologyScalarIds.ControlGapStageStep]).GetDouble()))//If not set in StageC
				{
					((SuperValue)ares.StageControl.Bucket[TartScalarIds.GapUseDefaults]).SetValue(true);//Set up the default options
				}

				initGapStartOptions();
				initStageOptions();
				initCloseOptions();

				svh.ResetChangeHdlr();
			}
		}

		private void initGapStartOptions()
		{
			ShowWarningWhenTaringGapCheck.Checked = ((IInstrumentGap)ares).ShowWarningWhenTaringGap;

			svh.FillCombo(Link_AresGapHandling_L, TartScalarIds.AresGapHandling, gapSet, canCalibrate);
			svh.FillTextBox(Link_GapTolerance_E, RheologyScalarIds.GapTolerance, gapSet, canCalibrate);
			svh.SetUnits(Link_GapTolerance_U, RheologyScalarIds.GapTolerance);
		}

		/// <summary>
		/// Does nothing beyond the base save unless canCalibrate is true. Stage changes are saved
		/// after the closure options. The stage slew is then copied into ControlGapMaxRate, which
		/// replaces the value saveCloseOptions just saved from ControlGapMaxRate_E.
		/// </summary>
		public override void SaveDataChanges()
		{
			base.SaveDataChanges();
			if (canCalibrate)
			{
				saveGapStartOptions();
				saveCloseOptions();
				saveDataStageChanges();

				// Max Rate Stuff
				double maxRate = ((SuperValue)ares.StageControl.Bucket[RheologyScalarIds.ControlGapStageSlew]).GetDouble();
				((SuperValue)ares.StageControl.Bucket[TartScalarIds.ControlGapMaxRate]).SetNumericValue(maxRate);
			}
		}

		/// <summary>
		/// Gap handling and tolerance are saved only when the gapSet group changed. The
		/// taring-warning checkbox is written back on every call.
		/// </summary>
		public void saveGapStartOptions()
		{
			if (svh.IsChanged(gapSet))
			{
				svh.SaveCombo(Link_AresGapHandling_L, TartScalarIds.AresGapHandling);
				svh.SaveTextBox(Link_GapTolerance_E, RheologyScalarIds.GapTolerance);
			}

			((IInstrumentGap)ares).ShowWarningWhenTaringGap = ShowWarningWhenTaringGapCheck.Checked;
		}

		/// <summary>
		/// The mode combo is tagged closeSet, but all the closure text boxes are tagged stageSet. A
		/// change to any of them therefore counts as a stage change in saveDataStageChanges.
		/// </summary>
		private void initCloseOptions()
		{
			svh.FillCombo(ControlGapCloseMode_L, TartScalarIds.ControlGapCloseMode, closeSet, canCalibrate);
			svh.FillTextBox(ControlGapCloseDistance_E, TartScalarIds.ControlGapCloseDistance, stageSet, canCalibrate);
			svh.SetUnits(ControlGapCloseDistance_U, TartScalarIds.ControlGapCloseDistance);
			svh.FillTextBox(ControlGapMaxForce_E, TartScalarIds.ControlGapMaxForce, stageSet, canCalibrate);
			svh.SetUnits(ControlGapMaxForce_U, TartScalarIds.ControlGapMaxForce);
			svh.FillTextBox(ControlGapMaxRate_E, TartScalarIds.ControlGapMaxRate, stageSet, canCalibrate);
			svh.SetUnits(ControlGapMaxRate_U, TartScalarIds.ControlGapMaxRate);
			svh.FillTextBox(ControlGapMaxTime_E, TartScalarIds.ControlGapMaxTime, stageSet, canCalibrate);
			svh.SetUnits(ControlGapMaxTime_U, TartScalarIds.ControlGapMaxTime);
			svh.FillTextBox(ControlGapRate_E, TartScalarIds.ControlGapRate, stageSet, canCalibrate);
			svh.SetUnits(ControlGapRate_U, TartScalarIds.ControlGapRate);
			svh.FillTextBox(ControlGapForceCmd_E, TartScalarIds.ControlGapForceCmd, stageSet, canCalibrate);
			svh.SetUnits(ControlGapForceCmd_U, TartScalarIds.ControlGapForceCmd);
			svh.FillTextBox(ControlGapHenckyRate_E, TartScalarIds.ControlGapHenckyRate, stageSet, canCalibrate);
			svh.SetUnits(ControlGapHenckyRate_U, TartScalarIds.ControlGapHenckyRate);
		}

		/// <summary>
		/// Saves the combo and all seven text boxes on every call, with no group check.
		/// </summary>
		private void saveCloseOptions()
		{
			svh.SaveCombo(ControlGapCloseMode_L, TartScalarIds.ControlGapCloseMode);
			svh.SaveTextBox(ControlGapCloseDistance_E, TartScalarIds.ControlGapCloseDistance);
			svh.SaveTextBox(ControlGapMaxForce_E, TartScalarIds.ControlGapMaxForce);
			svh.SaveTextBox(ControlGapMaxRate_E, TartScalarIds.ControlGapMaxRate);
			svh.SaveTextBox(ControlGapMaxTime_E, TartScalarIds.ControlGapMaxTime);
			svh.SaveTextBox(ControlGapRate_E, TartScalarIds.ControlGapRate);
			svh.SaveTextBox(ControlGapForceCmd_E, TartScalarIds.ControlGapForceCmd);
			svh.SaveTextBox(ControlGapHenckyRate_E, TartScalarIds.ControlGapHenckyRate);
		}

		/// <summary>
		/// SetUnits runs before MakeToolTip, so the tooltips read the unit label text already set.
		/// The toggle handler is then called directly because CheckedChanged fires only when the
		/// value changes. Calling it applies the defaults and the enabled state on every load.
		/// </summary>
		private void initStageOptions()
		{
			svh.FillTextBox(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep, stageSet, canCalibrate);
			svh.SetUnits(Link_ControlGapStageStep_U, RheologyScalarIds.ControlGapStageStep);

			svh.FillTextBox(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew, stageSet, canCalibrate);
			svh.SetUnits(Link_ControlGapStageSlew_U, RheologyScalarIds.ControlGapStageSlew);

			svh.FillTextBox(backoffDistanceBox, TartScalarIds.GapZeroSetback, stageSet, canCalibrate);
			svh.SetUnits(backoffDistanceLbl, TartScalarIds.GapZeroSetback);

			svh.FillTextBox(stageForceBox, TartScalarIds.GapMaxForceGoToPos, stageSet, canCalibrate);
			svh.SetUnits(stageForceLbl, TartScalarIds.GapMaxForceGoToPos);

			MakeToolTip(Link_ControlGapStageStep_E, MINSTEP, MAXSTEP, Link_ControlGapStageStep_U.Text);
			MakeToolTip(Link_ControlGapStageSlew_E, MINSLEW, MAXSLEW, Link_ControlGapStageSlew_U.Text);

			defaultCheckBox.Checked = ((SuperValue)ares.StageControl.Bucket[TartScalarIds.GapUseDefaults]).GetBool();
			defaultCheckBox.Enabled = canCalibrate;
			onToggleDefaultStageOptions(null, null);
		}

		/// <summary>
		/// When the stageSet group changed, saves the defaults flag and the four stage values.
		/// Unless a test is running, it then sends MoveToSafePos and then GoToPosition, in that
		/// order.
		/// </summary>
		private void saveDataStageChanges()
		{
			if (svh.IsChanged(stageSet))
			{
				((SuperValue)ares.StageControl.Bucket[TartScalarIds.GapUseDefaults]).SetValue(defaultCheckBox.Checked);
				svh.SaveTextBox(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep);
				svh.SaveTextBox(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew);
				svh.SaveTextBox(backoffDistanceBox, TartScalarIds.GapZeroSetback);
				svh.SaveTextBox(stageForceBox, TartScalarIds.GapMaxForceGoToPos);
				if (ares.RunState != RunState.TestInProgress)
				{
					ares.StageControl.DoCmd(StageCommand.MoveToSafePos, true);
					ares.StageControl.DoCmd(StageCommand.GoToPosition, true);
				}
			}
		}

		public override string ComboListString { get { return Resources.GapPaneTitle; } }

		public override Panel OptionForm { get { return aresOptionsPanel1; } }

		public override string labelHeaderBase { get { return Resources.GapOptions; } }

		/// <summary>
		/// A null control is ignored. A single tooltip is reused for every control. Its text
		/// formats the min, the max and the units label into the MainOptionsToolTipString resource.
		/// </summary>
		void MakeToolTip(Control textbox, double minValue, double maxValue, string units)
		{
			if (textbox != null)
			{
				// One ToolTip is shared by all calls and is disposed with the components container.
				if (rangeToolTip == null)
				{
					if (components == null)
						components = new System.ComponentModel.Container();
					rangeToolTip = new ToolTip(components);
				}
				rangeToolTip.SetToolTip(textbox, string.Format(Resources.MainOptionsToolTipString, minValue, maxValue, units));
			}
		}

		/// <summary>
		/// When checked, writes the fixed defaults into the four stage boxes: step 0.00001, slew
		/// 0.01, setback 1e-3 and force 5. Unchecking leaves whatever values the boxes hold. The
		/// boxes are enabled only when defaults are off and no test is in progress.
		/// </summary>
		private void onToggleDefaultStageOptions(object sender, EventArgs e)
		{
			var isDefault = defaultCheckBox.Checked;
			if (isDefault)
			{
				svh.FillTextBox(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep, MINSTEP, 0);
				svh.FillTextBox(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew, MINSLEW, 0);
				svh.FillTextBox(backoffDistanceBox, TartScalarIds.GapZeroSetback, 1e-3, 0, true);
				svh.FillTextBox(stageForceBox, TartScalarIds.GapMaxForceGoToPos, 5d, 0, true);
			}

			var isDisabled = ares.RunState ==  RunState.TestInProgress;
			this.Link_ControlGapStageSlew_E.Enabled = !isDefault && !isDisabled;
			this.Link_ControlGapStageStep_E.Enabled = !isDefault && !isDisabled;
			this.stageForceBox.Enabled = !isDefault && !isDisabled;
			this.backoffDistanceBox.Enabled = !isDefault && !isDisabled;
		}

		/// <summary>
		/// Wired to the close-mode combo's SelectedIndexChanged in InitializeComponent.
		/// </summary>
		private void onGapCloseModeChng(object sender, EventArgs e)
		{
			updatePanels(ControlGapCloseMode_L.SelectedIndex);
		}

		/// <summary>
		/// The combo index is cast straight to GapCloseMode, so item order must match the enum.
		/// InUpdate is held true while the panels are switched. The distance row is hidden only for
		/// MaxDistance. The rate, force and Hencky rows each show for one mode, and the max panels
		/// stay hidden.
		/// </summary>
		private void updatePanels(int imode)
		{
			GapCloseMode mode = (GapCloseMode)imode;

			InUpdate = true;
			fpanelDist.Visible = (mode != GapCloseMode.MaxDistance);

			//-- Rate mode 
			fpanelRate.Visible = (mode == GapCloseMode.ApplyCnstRate);

			//-- Force Command panel
			fpanelForce.Visible = (mode == GapCloseMode.ApplyConstForce);

			//-- Hencky Close Rate
			fpanelHencky.Visible = (mode == GapCloseMode.ApplyConstHencky);

			// Max panels are no longer visible on the panel since they are now on replace and close panels.
			fpanelMaxVel.Visible = false;
			tpanelMaxSet.Visible = false;
	
			InUpdate = false;
		}

		private void aresOptionsPanel1_Paint(object sender, PaintEventArgs e)
		{

		}

		private void closurePanel_Paint(object sender, PaintEventArgs e)
		{

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposing components also disposes rangeToolTip, if one was created.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresGapOptions));
            this.aresOptionsPanel1 = new CalroVex.CommonComponents.TartUI.Options.AresOptionsPanel();
            this.testStartPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_AresGapHandling_L = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_GapTolerance_E = new System.Windows.Forms.TextBox();
            this.Link_GapTolerance_U = new System.Windows.Forms.Label();
            this.ShowWarningWhenTaringGapCheck = new System.Windows.Forms.CheckBox();
            this.closurePanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fpanelHencky = new System.Windows.Forms.FlowLayoutPanel();
            this.label11 = new System.Windows.Forms.Label();
            this.ControlGapHenckyRate_E = new System.Windows.Forms.TextBox();
            this.ControlGapHenckyRate_U = new System.Windows.Forms.Label();
            this.fpanelRate = new System.Windows.Forms.FlowLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.ControlGapRate_E = new System.Windows.Forms.TextBox();
            this.ControlGapRate_U = new System.Windows.Forms.Label();
            this.fpanelForce = new System.Windows.Forms.FlowLayoutPanel();
            this.label9 = new System.Windows.Forms.Label();
            this.ControlGapForceCmd_E = new System.Windows.Forms.TextBox();
            this.ControlGapForceCmd_U = new System.Windows.Forms.Label();
            this.tpanelMaxSet = new System.Windows.Forms.TableLayoutPanel();
            this.ControlGapMaxTime_U = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.ControlGapMaxTime_E = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ControlGapMaxForce_E = new System.Windows.Forms.TextBox();
            this.ControlGapMaxForce_U = new System.Windows.Forms.Label();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.ControlGapCloseMode_L = new System.Windows.Forms.ComboBox();
            this.fpanelMaxVel = new System.Windows.Forms.FlowLayoutPanel();
            this.label13 = new System.Windows.Forms.Label();
            this.ControlGapMaxRate_E = new System.Windows.Forms.TextBox();
            this.ControlGapMaxRate_U = new System.Windows.Forms.Label();
            this.fpanelDist = new System.Windows.Forms.FlowLayoutPanel();
            this.label12 = new System.Windows.Forms.Label();
            this.ControlGapCloseDistance_E = new System.Windows.Forms.TextBox();
            this.ControlGapCloseDistance_U = new System.Windows.Forms.Label();
            this.optionsBorderBox3 = new CalroVex.Utils.OptionsBorderBox();
            this.stagePanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.backoffDistanceBox = new System.Windows.Forms.TextBox();
            this.backoffDistanceLbl = new System.Windows.Forms.Label();
            this.defaultCheckBox = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.stageForceBox = new System.Windows.Forms.TextBox();
            this.stageForceLbl = new System.Windows.Forms.Label();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_ControlGapStageStep_E = new CalroVex.CommonComponents.InstrumentAresG2.ScalarLimitTextBox();
            this.Link_ControlGapStageStep_U = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label17 = new System.Windows.Forms.Label();
            this.Link_ControlGapStageSlew_E = new CalroVex.CommonComponents.InstrumentAresG2.ScalarLimitTextBox();
            this.Link_ControlGapStageSlew_U = new System.Windows.Forms.Label();
            this.aresOptionsPanel1.SuspendLayout();
            this.testStartPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.closurePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.fpanelHencky.SuspendLayout();
            this.fpanelRate.SuspendLayout();
            this.fpanelForce.SuspendLayout();
            this.tpanelMaxSet.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.fpanelMaxVel.SuspendLayout();
            this.fpanelDist.SuspendLayout();
            this.stagePanel.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // aresOptionsPanel1
            // 
            resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
            this.aresOptionsPanel1.Controls.Add(this.testStartPanel);
            this.aresOptionsPanel1.Controls.Add(this.closurePanel);
            this.aresOptionsPanel1.Controls.Add(this.stagePanel);
            this.aresOptionsPanel1.Name = "aresOptionsPanel1";
            this.aresOptionsPanel1.PanelName = null;
            this.aresOptionsPanel1.ParentPanel = null;
            this.aresOptionsPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.aresOptionsPanel1_Paint);
            // 
            // testStartPanel
            // 
            resources.ApplyResources(this.testStartPanel, "testStartPanel");
            this.testStartPanel.Controls.Add(this.optionsBorderBox1);
            this.testStartPanel.Controls.Add(this.flowLayoutPanel1);
            this.testStartPanel.Controls.Add(this.flowLayoutPanel2);
            this.testStartPanel.Controls.Add(this.ShowWarningWhenTaringGapCheck);
            this.testStartPanel.Name = "testStartPanel";
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this.Link_AresGapHandling_L);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_AresGapHandling_L
            // 
            resources.ApplyResources(this.Link_AresGapHandling_L, "Link_AresGapHandling_L");
            this.Link_AresGapHandling_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_AresGapHandling_L.FormattingEnabled = true;
            this.Link_AresGapHandling_L.Items.AddRange(new object[] {
            resources.GetString("Link_AresGapHandling_L.Items"),
            resources.GetString("Link_AresGapHandling_L.Items1"),
            resources.GetString("Link_AresGapHandling_L.Items2")});
            this.Link_AresGapHandling_L.Name = "Link_AresGapHandling_L";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label4);
            this.flowLayoutPanel2.Controls.Add(this.Link_GapTolerance_E);
            this.flowLayoutPanel2.Controls.Add(this.Link_GapTolerance_U);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_GapTolerance_E
            // 
            resources.ApplyResources(this.Link_GapTolerance_E, "Link_GapTolerance_E");
            this.Link_GapTolerance_E.Name = "Link_GapTolerance_E";
            // 
            // Link_GapTolerance_U
            // 
            resources.ApplyResources(this.Link_GapTolerance_U, "Link_GapTolerance_U");
            this.Link_GapTolerance_U.Name = "Link_GapTolerance_U";
            // 
            // ShowWarningWhenTaringGapCheck
            // 
            resources.ApplyResources(this.ShowWarningWhenTaringGapCheck, "ShowWarningWhenTaringGapCheck");
            this.ShowWarningWhenTaringGapCheck.Name = "ShowWarningWhenTaringGapCheck";
            this.ShowWarningWhenTaringGapCheck.UseVisualStyleBackColor = true;
            // 
            // closurePanel
            // 
            resources.ApplyResources(this.closurePanel, "closurePanel");
            this.closurePanel.Controls.Add(this.tableLayoutPanel1);
            this.closurePanel.Controls.Add(this.optionsBorderBox3);
            this.closurePanel.Name = "closurePanel";
            this.closurePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.closurePanel_Paint);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tpanelMaxSet, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel7, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.fpanelMaxVel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.fpanelDist, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.fpanelHencky);
            this.panel1.Controls.Add(this.fpanelRate);
            this.panel1.Controls.Add(this.fpanelForce);
            this.panel1.Name = "panel1";
            // 
            // fpanelHencky
            // 
            resources.ApplyResources(this.fpanelHencky, "fpanelHencky");
            this.fpanelHencky.Controls.Add(this.label11);
            this.fpanelHencky.Controls.Add(this.ControlGapHenckyRate_E);
            this.fpanelHencky.Controls.Add(this.ControlGapHenckyRate_U);
            this.fpanelHencky.Name = "fpanelHencky";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // ControlGapHenckyRate_E
            // 
            resources.ApplyResources(this.ControlGapHenckyRate_E, "ControlGapHenckyRate_E");
            this.ControlGapHenckyRate_E.Name = "ControlGapHenckyRate_E";
            // 
            // ControlGapHenckyRate_U
            // 
            resources.ApplyResources(this.ControlGapHenckyRate_U, "ControlGapHenckyRate_U");
            this.ControlGapHenckyRate_U.BackColor = System.Drawing.SystemColors.Window;
            this.ControlGapHenckyRate_U.Name = "ControlGapHenckyRate_U";
            // 
            // fpanelRate
            // 
            resources.ApplyResources(this.fpanelRate, "fpanelRate");
            this.fpanelRate.Controls.Add(this.label7);
            this.fpanelRate.Controls.Add(this.ControlGapRate_E);
            this.fpanelRate.Controls.Add(this.ControlGapRate_U);
            this.fpanelRate.Name = "fpanelRate";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // ControlGapRate_E
            // 
            resources.ApplyResources(this.ControlGapRate_E, "ControlGapRate_E");
            this.ControlGapRate_E.Name = "ControlGapRate_E";
            // 
            // ControlGapRate_U
            // 
            resources.ApplyResources(this.ControlGapRate_U, "ControlGapRate_U");
            this.ControlGapRate_U.BackColor = System.Drawing.SystemColors.Window;
            this.ControlGapRate_U.Name = "ControlGapRate_U";
            // 
            // fpanelForce
            // 
            resources.ApplyResources(this.fpanelForce, "fpanelForce");
            this.fpanelForce.Controls.Add(this.label9);
            this.fpanelForce.Controls.Add(this.ControlGapForceCmd_E);
            this.fpanelForce.Controls.Add(this.ControlGapForceCmd_U);
            this.fpanelForce.Name = "fpanelForce";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // ControlGapForceCmd_E
            // 
            resources.ApplyResources(this.ControlGapForceCmd_E, "ControlGapForceCmd_E");
            this.ControlGapForceCmd_E.Name = "ControlGapForceCmd_E";
            // 
            // ControlGapForceCmd_U
            // 
            resources.ApplyResources(this.ControlGapForceCmd_U, "ControlGapForceCmd_U");
            this.ControlGapForceCmd_U.BackColor = System.Drawing.SystemColors.Window;
            this.ControlGapForceCmd_U.Name = "ControlGapForceCmd_U";
            // 
            // tpanelMaxSet
            // 
            resources.ApplyResources(this.tpanelMaxSet, "tpanelMaxSet");
            this.tpanelMaxSet.Controls.Add(this.ControlGapMaxTime_U, 2, 1);
            this.tpanelMaxSet.Controls.Add(this.label14, 0, 0);
            this.tpanelMaxSet.Controls.Add(this.ControlGapMaxTime_E, 1, 1);
            this.tpanelMaxSet.Controls.Add(this.label5, 0, 1);
            this.tpanelMaxSet.Controls.Add(this.ControlGapMaxForce_E, 1, 0);
            this.tpanelMaxSet.Controls.Add(this.ControlGapMaxForce_U, 2, 0);
            this.tpanelMaxSet.Name = "tpanelMaxSet";
            this.tableLayoutPanel1.SetRowSpan(this.tpanelMaxSet, 2);
            // 
            // ControlGapMaxTime_U
            // 
            resources.ApplyResources(this.ControlGapMaxTime_U, "ControlGapMaxTime_U");
            this.ControlGapMaxTime_U.BackColor = System.Drawing.SystemColors.Window;
            this.ControlGapMaxTime_U.Name = "ControlGapMaxTime_U";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // ControlGapMaxTime_E
            // 
            resources.ApplyResources(this.ControlGapMaxTime_E, "ControlGapMaxTime_E");
            this.ControlGapMaxTime_E.Name = "ControlGapMaxTime_E";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // ControlGapMaxForce_E
            // 
            resources.ApplyResources(this.ControlGapMaxForce_E, "ControlGapMaxForce_E");
            this.ControlGapMaxForce_E.Name = "ControlGapMaxForce_E";
            // 
            // ControlGapMaxForce_U
            // 
            resources.ApplyResources(this.ControlGapMaxForce_U, "ControlGapMaxForce_U");
            this.ControlGapMaxForce_U.BackColor = System.Drawing.SystemColors.Window;
            this.ControlGapMaxForce_U.Name = "ControlGapMaxForce_U";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.label8);
            this.flowLayoutPanel7.Controls.Add(this.ControlGapCloseMode_L);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // ControlGapCloseMode_L
            // 
            this.ControlGapCloseMode_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ControlGapCloseMode_L.FormattingEnabled = true;
            resources.ApplyResources(this.ControlGapCloseMode_L, "ControlGapCloseMode_L");
            this.ControlGapCloseMode_L.Name = "ControlGapCloseMode_L";
            this.ControlGapCloseMode_L.SelectedIndexChanged += new System.EventHandler(this.onGapCloseModeChng);
            // 
            // fpanelMaxVel
            // 
            resources.ApplyResources(this.fpanelMaxVel, "fpanelMaxVel");
            this.fpanelMaxVel.Controls.Add(this.label13);
            this.fpanelMaxVel.Controls.Add(this.ControlGapMaxRate_E);
            this.fpanelMaxVel.Controls.Add(this.ControlGapMaxRate_U);
            this.fpanelMaxVel.Name = "fpanelMaxVel";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // ControlGapMaxRate_E
            // 
            resources.ApplyResources(this.ControlGapMaxRate_E, "ControlGapMaxRate_E");
            this.ControlGapMaxRate_E.Name = "ControlGapMaxRate_E";
            // 
            // ControlGapMaxRate_U
            // 
            resources.ApplyResources(this.ControlGapMaxRate_U, "ControlGapMaxRate_U");
            this.ControlGapMaxRate_U.BackColor = System.Drawing.SystemColors.Window;
            this.ControlGapMaxRate_U.Name = "ControlGapMaxRate_U";
            // 
            // fpanelDist
            // 
            resources.ApplyResources(this.fpanelDist, "fpanelDist");
            this.fpanelDist.Controls.Add(this.label12);
            this.fpanelDist.Controls.Add(this.ControlGapCloseDistance_E);
            this.fpanelDist.Controls.Add(this.ControlGapCloseDistance_U);
            this.fpanelDist.Name = "fpanelDist";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // ControlGapCloseDistance_E
            // 
            resources.ApplyResources(this.ControlGapCloseDistance_E, "ControlGapCloseDistance_E");
            this.ControlGapCloseDistance_E.Name = "ControlGapCloseDistance_E";
            // 
            // ControlGapCloseDistance_U
            // 
            resources.ApplyResources(this.ControlGapCloseDistance_U, "ControlGapCloseDistance_U");
            this.ControlGapCloseDistance_U.BackColor = System.Drawing.SystemColors.Window;
            this.ControlGapCloseDistance_U.Name = "ControlGapCloseDistance_U";
            // 
            // optionsBorderBox3
            // 
            resources.ApplyResources(this.optionsBorderBox3, "optionsBorderBox3");
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.TabStop = false;
            // 
            // stagePanel
            // 
            resources.ApplyResources(this.stagePanel, "stagePanel");
            this.stagePanel.Controls.Add(this.flowLayoutPanel6);
            this.stagePanel.Controls.Add(this.defaultCheckBox);
            this.stagePanel.Controls.Add(this.flowLayoutPanel5);
            this.stagePanel.Controls.Add(this.optionsBorderBox2);
            this.stagePanel.Controls.Add(this.flowLayoutPanel4);
            this.stagePanel.Controls.Add(this.flowLayoutPanel3);
            this.stagePanel.Name = "stagePanel";
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.label6);
            this.flowLayoutPanel6.Controls.Add(this.backoffDistanceBox);
            this.flowLayoutPanel6.Controls.Add(this.backoffDistanceLbl);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // backoffDistanceBox
            // 
            resources.ApplyResources(this.backoffDistanceBox, "backoffDistanceBox");
            this.backoffDistanceBox.Name = "backoffDistanceBox";
            // 
            // backoffDistanceLbl
            // 
            resources.ApplyResources(this.backoffDistanceLbl, "backoffDistanceLbl");
            this.backoffDistanceLbl.Name = "backoffDistanceLbl";
            // 
            // defaultCheckBox
            // 
            resources.ApplyResources(this.defaultCheckBox, "defaultCheckBox");
            this.defaultCheckBox.Name = "defaultCheckBox";
            this.defaultCheckBox.UseVisualStyleBackColor = true;
            this.defaultCheckBox.CheckedChanged += new System.EventHandler(this.onToggleDefaultStageOptions);
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.label1);
            this.flowLayoutPanel5.Controls.Add(this.stageForceBox);
            this.flowLayoutPanel5.Controls.Add(this.stageForceLbl);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // stageForceBox
            // 
            resources.ApplyResources(this.stageForceBox, "stageForceBox");
            this.stageForceBox.Name = "stageForceBox";
            // 
            // stageForceLbl
            // 
            resources.ApplyResources(this.stageForceLbl, "stageForceLbl");
            this.stageForceLbl.Name = "stageForceLbl";
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.label3);
            this.flowLayoutPanel4.Controls.Add(this.Link_ControlGapStageStep_E);
            this.flowLayoutPanel4.Controls.Add(this.Link_ControlGapStageStep_U);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_ControlGapStageStep_E
            // 
            resources.ApplyResources(this.Link_ControlGapStageStep_E, "Link_ControlGapStageStep_E");
            this.Link_ControlGapStageStep_E.Name = "Link_ControlGapStageStep_E";
            // 
            // Link_ControlGapStageStep_U
            // 
            resources.ApplyResources(this.Link_ControlGapStageStep_U, "Link_ControlGapStageStep_U");
            this.Link_ControlGapStageStep_U.Name = "Link_ControlGapStageStep_U";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.label17);
            this.flowLayoutPanel3.Controls.Add(this.Link_ControlGapStageSlew_E);
            this.flowLayoutPanel3.Controls.Add(this.Link_ControlGapStageSlew_U);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // Link_ControlGapStageSlew_E
            // 
            resources.ApplyResources(this.Link_ControlGapStageSlew_E, "Link_ControlGapStageSlew_E");
            this.Link_ControlGapStageSlew_E.Name = "Link_ControlGapStageSlew_E";
            // 
            // Link_ControlGapStageSlew_U
            // 
            resources.ApplyResources(this.Link_ControlGapStageSlew_U, "Link_ControlGapStageSlew_U");
            this.Link_ControlGapStageSlew_U.Name = "Link_ControlGapStageSlew_U";
            // 
            // AresGapOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aresOptionsPanel1);
            this.Name = "AresGapOptions";
            this.aresOptionsPanel1.ResumeLayout(false);
            this.aresOptionsPanel1.PerformLayout();
            this.testStartPanel.ResumeLayout(false);
            this.testStartPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.closurePanel.ResumeLayout(false);
            this.closurePanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.fpanelHencky.ResumeLayout(false);
            this.fpanelHencky.PerformLayout();
            this.fpanelRate.ResumeLayout(false);
            this.fpanelRate.PerformLayout();
            this.fpanelForce.ResumeLayout(false);
            this.fpanelForce.PerformLayout();
            this.tpanelMaxSet.ResumeLayout(false);
            this.tpanelMaxSet.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.fpanelMaxVel.ResumeLayout(false);
            this.fpanelMaxVel.PerformLayout();
            this.fpanelDist.ResumeLayout(false);
            this.fpanelDist.PerformLayout();
            this.stagePanel.ResumeLayout(false);
            this.stagePanel.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
