/*
 * Builds the temperature options page for the instrument. It shows the user temperature limit, the
 * two LN2 temperatures and the TempEqWindow value as scalar-backed text boxes with unit labels,
 * plus an outer loop source drop-down. The instrument constructor fills the fields, wires up the
 * panel, and sizes the drop-down to its widest entry. InitFields loads the values into settings
 * section tempOptSet (3) and resets the change handler. SaveDataChanges does nothing without
 * canCalibrate; otherwise it writes the drop-down choice straight to the temperature control when
 * it differs, and saves the four boxes together only if section 3 reports a change.
 */
namespace CalroVex.CommonComponents.TartUI.Options
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Forms;
  
  using CalroVex.Common.FormHelper;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.InstrumentAres;
  using CalroVex.CommonComponents.InstrumentAresG2;
  using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;


  using CalroVex.CommonComponents.RheologyGeneral;
  using CalroVex.RheologyWpfControls;
  using CalroVex.CommonComponents.TartUI.Properties;
  using CalroVex.Utils;

#pragma warning disable
  /// <summary>
  /// AresMainOptions
  /// </summary>
  public sealed class AresMainOptions : AresOptionsBase
  {
    /// <summary>
    /// Gets or sets PanelName
    /// </summary>
    [Localizable(false)]
    public static string PanelName = "ARESMainOptions";

    /// <summary>
    /// TempOptions
    /// </summary>
#pragma warning disable 219
    private const int tempOptSet = 3;

    /// <summary>
    /// toh
    /// </summary>
    private TempOffsetHelper toh;

    /// <summary>
    /// aresOptionsPanel1
    /// </summary>
    private AresOptionsPanel aresOptionsPanel1;
    
    /// <summary>
    /// optionsBorderBox1
    /// </summary>
    private OptionsBorderBox optionsBorderBox1;
    
    /// <summary>
    /// tempEqLbl
    /// </summary>
    private Label tempEqLbl;
    
    /// <summary>
    /// tempEqBox
    /// </summary>
    private TextBox tempEqBox;
    
    /// <summary>
    /// label12
    /// </summary>
    private Label label12;
    
    /// <summary>
    /// Link_ControlUserTempLimit_U
    /// </summary>
    private Label Link_ControlUserTempLimit_U;
    
    /// <summary>
    /// outerLoopSrcCombo
    /// </summary>
    private ComboBox outerLoopSrcCombo;
    
    /// <summary>
    /// label7
    /// </summary>
    private Label label7;
    
    /// <summary>
    /// Link_ControlUserTempLimit_E
    /// </summary>
    private TextBox Link_ControlUserTempLimit_E;
    
    /// <summary>
    /// label5
    /// </summary>
    private Label label5;
    
    /// <summary>
    /// Link_TempControlLN2DnTemp_E
    /// </summary>
    private TextBox Link_TempControlLN2DnTemp_E;
    
    /// <summary>
    /// Link_TempControlLN2UpTemp_E
    /// </summary>
    private TextBox Link_TempControlLN2UpTemp_E;
    
    /// <summary>
    /// label2
    /// </summary>
    private Label label2;
    
    /// <summary>
    /// label1
    /// </summary>
    private Label label1;
    
    /// <summary>
    /// Link_TempControlLN2UpTemp_U
    /// </summary>
    private Label Link_TempControlLN2UpTemp_U;
    
    /// <summary>
    /// Link_TempControlLN2DnTemp_U
    /// </summary>
    private Label Link_TempControlLN2DnTemp_U;
    
    /// <summary>
    /// panel2
    /// </summary>
    private Panel panel2;
    
    /// <summary>
    /// tableLayoutPanel1
    /// </summary>
    private TableLayoutPanel tableLayoutPanel1;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="AresMainOptions"/> class.
    /// </summary>
    public AresMainOptions() :
      base()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AresMainOptions"/> class.
    /// </summary>
    /// <param name="ares">instrument</param>
    public AresMainOptions(AresG2Instrument ares)
      : base(ares)
    {
      // The helper is created from the instrument before the designer controls are built.
      toh = new TempOffsetHelper(ares);
      InitializeComponent();
      // InitFields needs both the controls from InitializeComponent and the instrument from the
      // base constructor, so it runs after both.
      InitFields();

      this.aresOptionsPanel1.ParentPanel = this;
      this.aresOptionsPanel1.PanelName = PanelName;
      // Routes the panel's layout events to the base class handler AresOptionsBase_Layout.
      this.aresOptionsPanel1.Layout += new LayoutEventHandler(this.AresOptionsBase_Layout);
      // Widens the drop-down after its items exist so that the longest item fits.
      this.outerLoopSrcCombo.Width = DropDownWidth(outerLoopSrcCombo);
    }

    /// <summary>
    /// dropdown with
    /// </summary>
    /// <param name="comboBox">combo Box</param>
    /// <returns>width</returns>
    private int DropDownWidth(ComboBox comboBox)
    {
      // Measures each item's text in the combo's own font and keeps the widest. Items measuring 95
      // and 140 pixels give 140 + 20 = 160; an empty combo gives 20.
      int maxWidth = 0;
      foreach (object item in comboBox.Items)
      {
        int newWidth = (TextRenderer.MeasureText(item.ToString(), comboBox.Font)).Width;
        if (newWidth > maxWidth)
        {
          maxWidth = newWidth;
        }
      }

      return maxWidth + 20; // 20 is plenty so user can see selections.
    }

    /// <summary>
    /// InitFields 
    /// </summary>
    /// <remarks>fires when panel is selected</remarks>
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Int32@)", Justification = "if valid then no error handling")]
    public override void InitFields()
    {
      base.InitFields();
      this.initTempOptions();
      // Runs after initTempOptions, so the handler is reset with the freshly loaded values already
      // in the boxes.
      this.svh.ResetChangeHdlr();
    }

    /// <summary>
    /// init the temp options
    /// </summary>
    private void initTempOptions()
    {
      // Each value is paired with its unit label, and all four boxes join section tempOptSet,
      // editable according to canCalibrate.
      svh.FillTextBox(Link_ControlUserTempLimit_E, RheologyScalarIds.ControlUserTempLimit, AresMainOptions.tempOptSet, canCalibrate);
      svh.SetUnits(Link_ControlUserTempLimit_U, RheologyScalarIds.ControlUserTempLimit);
      svh.FillTextBox(this.Link_TempControlLN2UpTemp_E, TartScalarIds.TempControlLN2UpTemp, AresMainOptions.tempOptSet, canCalibrate);
      svh.SetUnits(this.Link_TempControlLN2UpTemp_U, TartScalarIds.TempControlLN2UpTemp);
      svh.FillTextBox(this.Link_TempControlLN2DnTemp_E, TartScalarIds.TempControlLN2DnTemp, AresMainOptions.tempOptSet, canCalibrate);
      svh.SetUnits(this.Link_TempControlLN2DnTemp_U, TartScalarIds.TempControlLN2DnTemp);
      svh.FillTextBox(this.tempEqBox, TartScalarIds.TempEqWindow, AresMainOptions.tempOptSet, canCalibrate);
      svh.SetUnits(this.tempEqLbl, TartScalarIds.TempEqWindow);
      // The drop-down index is the numeric value of the OuterLoopCntrl enum, so the six designer
      // items must stay in enum order; index 2 selects the member whose value is 2.
      this.outerLoopSrcCombo.SelectedIndex = (int)(ares.TempControl as AresG2TemperatureControl).OuterLoopCntrl;
      

      // Without calibration rights the choice is shown but locked, matching the text box
      // permission.
      outerLoopSrcCombo.Enabled = canCalibrate;
    }

    /// <summary>
    /// Sets Dirty bits
    /// </summary>
    public override void SaveDataChanges()
    {
      base.SaveDataChanges();
      this.saveDataTempChanges();
    }

    /// <summary>
    /// Sets the dirty bit
    /// </summary>
    private void saveDataTempChanges()
    {
      // Nothing on this page is saved for users without calibration rights.
      if (this.canCalibrate)
      {
        var newVal = this.outerLoopSrcCombo.SelectedIndex;
        // The drop-down is saved outside the section check and is assigned only when the index
        // differs; selecting index 3 while the control already reports 3 writes nothing.
        bool outChanged = !(newVal == (int)(ares.TempControl as AresG2TemperatureControl).OuterLoopCntrl);
        if ( outChanged) (ares.TempControl as AresG2TemperatureControl).OuterLoopCntrl = (TempOuterLoopCntrl) newVal;

        // The four text boxes are saved together whenever any box in section 3 has changed.
        if (this.svh.IsChanged(AresMainOptions.tempOptSet))
        {
          svh.SaveTextBox(this.Link_ControlUserTempLimit_E, RheologyScalarIds.ControlUserTempLimit);
          svh.SaveTextBox(this.Link_TempControlLN2DnTemp_E, TartScalarIds.TempControlLN2DnTemp);
          svh.SaveTextBox(this.Link_TempControlLN2UpTemp_E, TartScalarIds.TempControlLN2UpTemp);
          svh.SaveTextBox(this.tempEqBox, TartScalarIds.TempEqWindow);
        }
      }
    }

    /// <summary>
    /// OptionsForm - accessor
    /// </summary>
    public override System.Windows.Forms.Panel OptionForm
    {
      // Unlike the info page, returning the panel does not refresh its fields; InitFields does
      // that.
      get { return this.aresOptionsPanel1; }
    }
    /// <summary>
    /// Gets ComboListString
    /// </summary>
    public override string ComboListString
    {
      get
      {
        return Resources.ARESG2MainOptions;
      }
    }


    /// <summary>
    /// Gets LabelHeaderBase
    /// </summary>
    public override string labelHeaderBase
    {
      get
      {
        return Resources.ARESG2MainOptionsTitle;
      }
    }

    /// <summary>
    /// Clean up any Dispose used resources.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "Called internally only, no access to user input.")]
    protected override void Dispose(bool disposing)
    {
      // Designer components are disposed only on an explicit Dispose, not on the finaliser path.
      if ((disposing) && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// InitializeComponent
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresMainOptions));
      this.aresOptionsPanel1 = new CalroVex.CommonComponents.TartUI.Options.AresOptionsPanel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.outerLoopSrcCombo = new System.Windows.Forms.ComboBox();
      this.tempEqLbl = new System.Windows.Forms.Label();
      this.Link_TempControlLN2DnTemp_U = new System.Windows.Forms.Label();
      this.Link_ControlUserTempLimit_U = new System.Windows.Forms.Label();
      this.Link_TempControlLN2UpTemp_U = new System.Windows.Forms.Label();
      this.Link_ControlUserTempLimit_E = new System.Windows.Forms.TextBox();
      this.tempEqBox = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.Link_TempControlLN2DnTemp_E = new System.Windows.Forms.TextBox();
      this.Link_TempControlLN2UpTemp_E = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
      this.aresOptionsPanel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // aresOptionsPanel1
      // 
      resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
      this.aresOptionsPanel1.Controls.Add(this.panel2);
      this.aresOptionsPanel1.Name = "aresOptionsPanel1";
      this.aresOptionsPanel1.PanelName = null;
      this.aresOptionsPanel1.ParentPanel = null;
      // 
      // panel2
      // 
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Controls.Add(this.tableLayoutPanel1);
      this.panel2.Controls.Add(this.optionsBorderBox1);
      this.panel2.Name = "panel2";
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.outerLoopSrcCombo, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.tempEqLbl, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2DnTemp_U, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.Link_ControlUserTempLimit_U, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2UpTemp_U, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.Link_ControlUserTempLimit_E, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.tempEqBox, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.label12, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2DnTemp_E, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2UpTemp_E, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.label2, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.label7, 0, 4);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // outerLoopSrcCombo
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.outerLoopSrcCombo, 2);
      this.outerLoopSrcCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.outerLoopSrcCombo.FormattingEnabled = true;
      resources.ApplyResources(this.outerLoopSrcCombo, "outerLoopSrcCombo");
      this.outerLoopSrcCombo.Items.AddRange(new object[] {
            resources.GetString("outerLoopSrcCombo.Items"),
            resources.GetString("outerLoopSrcCombo.Items1"),
            resources.GetString("outerLoopSrcCombo.Items2"),
            resources.GetString("outerLoopSrcCombo.Items3"),
            resources.GetString("outerLoopSrcCombo.Items4"),
            resources.GetString("outerLoopSrcCombo.Items5")});
      this.outerLoopSrcCombo.Name = "outerLoopSrcCombo";
      // 
      // tempEqLbl
      // 
      resources.ApplyResources(this.tempEqLbl, "tempEqLbl");
      this.tempEqLbl.Name = "tempEqLbl";
      // 
      // Link_TempControlLN2DnTemp_U
      // 
      resources.ApplyResources(this.Link_TempControlLN2DnTemp_U, "Link_TempControlLN2DnTemp_U");
      this.Link_TempControlLN2DnTemp_U.Name = "Link_TempControlLN2DnTemp_U";
      // 
      // Link_ControlUserTempLimit_U
      // 
      resources.ApplyResources(this.Link_ControlUserTempLimit_U, "Link_ControlUserTempLimit_U");
      this.Link_ControlUserTempLimit_U.Name = "Link_ControlUserTempLimit_U";
      // 
      // Link_TempControlLN2UpTemp_U
      // 
      resources.ApplyResources(this.Link_TempControlLN2UpTemp_U, "Link_TempControlLN2UpTemp_U");
      this.Link_TempControlLN2UpTemp_U.Name = "Link_TempControlLN2UpTemp_U";
      // 
      // Link_ControlUserTempLimit_E
      // 
      resources.ApplyResources(this.Link_ControlUserTempLimit_E, "Link_ControlUserTempLimit_E");
      this.Link_ControlUserTempLimit_E.Name = "Link_ControlUserTempLimit_E";
      // 
      // tempEqBox
      // 
      resources.ApplyResources(this.tempEqBox, "tempEqBox");
      this.tempEqBox.Name = "tempEqBox";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label12
      // 
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // Link_TempControlLN2DnTemp_E
      // 
      resources.ApplyResources(this.Link_TempControlLN2DnTemp_E, "Link_TempControlLN2DnTemp_E");
      this.Link_TempControlLN2DnTemp_E.Name = "Link_TempControlLN2DnTemp_E";
      // 
      // Link_TempControlLN2UpTemp_E
      // 
      resources.ApplyResources(this.Link_TempControlLN2UpTemp_E, "Link_TempControlLN2UpTemp_E");
      this.Link_TempControlLN2UpTemp_E.Name = "Link_TempControlLN2UpTemp_E";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // optionsBorderBox1
      // 
      resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
      this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
      this.optionsBorderBox1.Name = "optionsBorderBox1";
      this.optionsBorderBox1.TabStop = false;
      // 
      // AresMainOptions
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.aresOptionsPanel1);
      this.Name = "AresMainOptions";
      this.aresOptionsPanel1.ResumeLayout(false);
      this.aresOptionsPanel1.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
#pragma warning restore
    #endregion
  }
}
#pragma warning restore
