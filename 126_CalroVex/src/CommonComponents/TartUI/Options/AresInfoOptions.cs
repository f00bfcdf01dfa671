/*
 * An options page for one G3 instrument that shows and edits its name, serial number and location,
 * shows its connection point, lists version scalars, starts a firmware update through the TartUI
 * wrapper's synchroniser and prints an information summary. The instrument constructor builds the
 * controls, keeps the status label's text as a format string, then InitFields fills the text boxes
 * through svh under scalar set instrSet and refreshes the version area. Each read of OptionForm
 * refreshes the version list and update state again. SaveDataChanges writes the three text boxes
 * back only when that scalar set has changed and the user CanCalibrate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Xps;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.FirmwareUpdate;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Rheology.ARES.TartUI.FirmwareUpdate;
using CalroVex.Utils;
using Control = System.Windows.Forms.Control;

namespace CalroVex.CommonComponents.TartUI.G3.Options
{
  // The firmware update synchroniser's state, not the G2 SynchState of the enclosing TartUI namespace.
  using SynchState = CalroVex.CommonComponents.TartUI.FirmwareUpdate.SynchState;

  public sealed class AresInfoOptions : AresOptionsBase
  {
    readonly InstrumentInfo _instrInfo;
		/// <summary>
		/// Scalar set id under which the three instrument text boxes are filled; SaveDataChanges
		/// asks svh whether this same set changed.
		/// </summary>
		const int instrSet = 1;
    /// <summary>
    /// updateLbl's designer text, used as a format string with the synchroniser's message as
    /// argument {0}.
    /// </summary>
    private readonly string updateStr;
    #region Controls

    private AresOptionsPanel aresOptionsPanel1;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.TextBox IpBox;
    private WinFileNameSafeTextBox Link_InstrumentLocation_E;
    private WinFileNameSafeTextBox Link_InstrumentName_E;
    private TextBox Link_InstrumentSerialNumber_E;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ListView swList;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private OptionsBorderBox optionsBorderBox1;
    private OptionsBorderBox optionsBorderBox2;
    private System.Windows.Forms.Button updateButton;
    private Panel panel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private Button retryBtn;
    private Label updateLbl;
    private System.ComponentModel.IContainer components = null;

    #endregion

    /// <summary>
    /// Builds the controls only: no instrument is attached, so _instrInfo and updateStr stay null
    /// and no fields are filled.
    /// </summary>
    public AresInfoOptions()
    {
      InitializeComponent();
    }

    [Localizable(false)] public static string PanelName = "ARESInfoOptions";

    public AresInfoOptions(IAresG3Instrument aresG3) : base(aresG3)
    {
      InitializeComponent();
      // Must run before InitFields, because InitVersionFields overwrites updateLbl.Text and the
      // format placeholder would be lost.
      updateStr = updateLbl.Text;
      _instrInfo = new InstrumentInfo(aresG3);
      InitFields();
      aresOptionsPanel1.ParentPanel = this;
      aresOptionsPanel1.PanelName = PanelName;
    }

    public override void InitFields()
    {
      base.InitFields();
      svh.FillTextBox(Link_InstrumentName_E, ScalarIds.InstrumentName, instrSet, CanCalibrate);
      // The serial number box is gated by CanServiceCalibrate, while name and location use
      // CanCalibrate.
      svh.FillTextBox(Link_InstrumentSerialNumber_E, ScalarIds.InstrumentSerialNumber, instrSet, CanServiceCalibrate);
      svh.FillTextBox(Link_InstrumentLocation_E, ScalarIds.InstrumentLocation, instrSet, CanCalibrate);
      IpBox.Text = aresG3.ConnectionPoint;
      InitVersionFields();
    }

    private void InitVersionFields()
    {
      InitSWList();

      // A firmware update is offered only while the instrument is idle with no activity running.
      bool aresOrSphereCondN = ((aresG3.RunState == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RunState.Idle) && ( aresG3.Activity == RheologyGeneral.RheologyInstrumentActivity.None ));
      TartUIWrapper tw = aresG3.TartUI as TartUIWrapper;
      // Pull synch status
      tw.Synch.RefreshStatus();
      SynchState synchStatus = tw.Synch.SynchStatus;
      updateLbl.Text = string.Format(updateStr, tw.Synch.SynStateMsg);

      // Enabled only on the master connection, when the synchroniser is neither Disabled nor
      // already Current, the instrument is idle, and the current user holds the firmware-update
      // setting.
      updateButton.Enabled = aresG3.IsMaster && (synchStatus != SynchState.Disabled) && (synchStatus != SynchState.Current) && aresOrSphereCondN && MainApp.App.Guardian.CurrentUser.IsEnabled( CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.UpdateFirmwareSetting);
      // Retry is shown only in the Disabled state; OnRetry reruns InitFields, which refreshes the
      // synch status.
      retryBtn.Visible = synchStatus == SynchState.Disabled;
    }

    public override void SaveDataChanges()
    {
      base.SaveDataChanges();
      // Nothing is written unless svh reports a change in instrSet; after saving, the tart
      // scalars' text values are updated from the stored strings.
      if (svh.IsChanged(instrSet))
      {
        if (CanCalibrate)
        {
          svh.SaveTextBoxString(Link_InstrumentName_E, ScalarIds.InstrumentName);
          svh.SaveTextBoxString(Link_InstrumentSerialNumber_E, ScalarIds.InstrumentSerialNumber);
          svh.SaveTextBoxString(Link_InstrumentLocation_E, ScalarIds.InstrumentLocation);
          var tartScalars = aresG3.GeneralScalars as AresTartScalars;
          tartScalars.UpdateInstrTextScalars();
        }
      }
    }

    public override System.Windows.Forms.Panel OptionForm
    {
      get
      {
        // Rebuilt on each request so versions and synch status reflect the instrument when the
        // page is shown.
        InitVersionFields();
        return aresOptionsPanel1;
      }
    }

    public override string ComboListString//comboItem text
    {
      get
      {
        return Resources.AresG2InfoOptions;
      }
    }

    public override string LabelHeaderBase//title string for display of the form
    {
      get
      {
        return Resources.AresG2InfoOptionsTitle;
      }
    }

    /// <summary>
    /// Rebuilds swList as name/value rows tagged with the scalar id, skipping any whose value reads
    /// as the localized "unknown" text, case-insensitively; extra version ids are added only at
    /// Advanced user level or lower.
    /// </summary>
    private void InitSWList()
    {
      swList.Items.Clear();
      foreach (Guid id in Constants.VersionScalarIds)
      {
        Variables.IVariableDisplay v = svh.VariablesHandler.GetVariable(id);
        ListViewItem i
          = new ListViewItem(new string[]
                               {
                                 v.GetCurrentName(
                                   svh.VariablesHandler.VariablePreferences, null, null),
                                 aresG3.ControlScalars[id].GetString()
                               })
              {Tag = id};
        if (!aresG3.ControlScalars[id].GetString().ToLower().Equals(Resources.UnknownAsLowerCaseString))
          swList.Items.Add(i);
      }

      if (MainApp.App.UserLevel <= UserLevels.Advanced)
      {
        foreach (Guid id in Constants.ExVersionScalarIds)
        {

          Variables.IVariableDisplay v = svh.VariablesHandler.GetVariable(id);
          ListViewItem i
            = new ListViewItem(new string[]
                                 {
                                   v.GetCurrentName(
                                     svh.VariablesHandler.VariablePreferences, null, null),
                                   aresG3.ControlScalars[id].GetString()
                                 })
                {Tag = id};
          if (!aresG3.ControlScalars[id].GetString().ToLower().Equals(Resources.UnknownAsLowerCaseString))
            swList.Items.Add(i);
        }
        
      }
      // Width -1 sizes the name column to its longest item; -2 sizes the value column to its
      // header and lets the last column fill the remaining width.
      swList.Columns[0].Width = -1;
      swList.Columns[1].Width = -2;
    }

    /// <summary>
    /// Does nothing when a reboot is pending. After DoKernelUpdate the status is read without a
    /// refresh, and the button stays enabled unless the state became Current.
    /// </summary>
    private void OnUpdateInstrSW(object sender, EventArgs e)
    {
      // Check for a pending reboot
      if (CheckPendingReboot.IsPendingReboot())
      {
        return;
      }

      TartUIWrapper tw = aresG3.TartUI as TartUIWrapper;

      // Perform update
      tw.Synch.DoKernelUpdate();

      // Pull synch status
      SynchState synchStatus = tw.Synch.SynchStatus;
      updateLbl.Text = string.Format(updateStr, tw.Synch.SynStateMsg);
      updateButton.Enabled = !(synchStatus == SynchState.Current);

    }

    private void OnPrintInfo(object sender, EventArgs e)
    {
      DoPrint();
    }

    /// <summary>
    /// Prints _instrInfo's text as a single paragraph; if the print dialog yields no writer or no
    /// imageable area, nothing is printed.
    /// </summary>
    private void DoPrint()
    {
      string infoString = _instrInfo.BuildString();
                          
      // Create a FlowDocument and a paragraph, then add a run of text to the paragraph.
      FlowDocument doc = new FlowDocument();
      doc.Blocks.Add(new Paragraph(new Run(infoString)));

      // Create a XpsDocumentWriter object, implicitly opening a print dialog
      // that lets the user select a print queue.
      System.Printing.PrintDocumentImageableArea pia = null;
      XpsDocumentWriter xdw = System.Printing.PrintQueue.CreateXpsDocumentWriter(ref pia);

      // Write the flow document to the XpsDocumentWriter
      if (xdw != null && pia != null)
      {
        // Calculate maximum meaningful page margins.
        DocumentPaginator paginator = ((IDocumentPaginatorSource)doc).DocumentPaginator;
        paginator.PageSize = new Size(pia.MediaSizeWidth, pia.MediaSizeHeight);
        Thickness m = doc.PagePadding;
        // Each margin becomes the larger of the current padding and the printer's non-printable
        // strip, e.g. media width 816, origin 48, extent 720 gives a right strip of 816 - (48 +
        // 720) = 48, replacing a padding of 10.
        doc.PagePadding = new Thickness(
          Math.Max(pia.OriginWidth, m.Left),
          Math.Max(pia.OriginHeight, m.Top),
          Math.Max(pia.MediaSizeWidth - (pia.OriginWidth + pia.ExtentWidth), m.Right),
          Math.Max(pia.MediaSizeHeight - (pia.OriginHeight + pia.ExtentHeight), m.Bottom));

        // Let the text use the full page width.
        doc.ColumnWidth = double.PositiveInfinity;
        xdw.Write(paginator);
      }
    }


    private void OnRetry(object sender, EventArgs e)
    {
      // InitFields refreshes the synch status from the instrument, so the wait cursor covers that
      // call.
      UseWaitCursor = true;
      InitFields();
      UseWaitCursor = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Lays out the info table and version panel from resources; the IP and serial number boxes are
    /// read-only here, and button1 prints, updateButton updates and retryBtn retries.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresInfoOptions));
      this.aresOptionsPanel1 = new AresOptionsPanel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.button1 = new System.Windows.Forms.Button();
      this.IpBox = new System.Windows.Forms.TextBox();
      this.Link_InstrumentLocation_E = new WinFileNameSafeTextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.Link_InstrumentName_E = new WinFileNameSafeTextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.Link_InstrumentSerialNumber_E = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.retryBtn = new System.Windows.Forms.Button();
      this.swList = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.updateButton = new System.Windows.Forms.Button();
      this.optionsBorderBox2 = new OptionsBorderBox();
      this.optionsBorderBox1 = new OptionsBorderBox();
      this.updateLbl = new System.Windows.Forms.Label();
      this.aresOptionsPanel1.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // aresOptionsPanel1
      // 
      resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
      this.aresOptionsPanel1.Controls.Add(this.tableLayoutPanel1);
      this.aresOptionsPanel1.Controls.Add(this.panel1);
      this.aresOptionsPanel1.Controls.Add(this.optionsBorderBox2);
      this.aresOptionsPanel1.Controls.Add(this.optionsBorderBox1);
      this.aresOptionsPanel1.Name = "aresOptionsPanel1";
      this.aresOptionsPanel1.PanelName = null;
      this.aresOptionsPanel1.ParentPanel = null;
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.button1, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.IpBox, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.Link_InstrumentLocation_E, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.Link_InstrumentName_E, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.Link_InstrumentSerialNumber_E, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.label4, 0, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // button1
      // 
      resources.ApplyResources(this.button1, "button1");
      this.button1.Name = "button1";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new System.EventHandler(this.OnPrintInfo);
      // 
      // IpBox
      // 
      resources.ApplyResources(this.IpBox, "IpBox");
      this.IpBox.Name = "IpBox";
      this.IpBox.ReadOnly = true;
      // 
      // Link_InstrumentLocation_E
      // 
      resources.ApplyResources(this.Link_InstrumentLocation_E, "Link_InstrumentLocation_E");
      ((Control)this.Link_InstrumentLocation_E).Name = "Link_InstrumentLocation_E";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // Link_InstrumentName_E
      // 
      resources.ApplyResources(this.Link_InstrumentName_E, "Link_InstrumentName_E");
      ((Control)this.Link_InstrumentName_E).Name = "Link_InstrumentName_E";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // Link_InstrumentSerialNumber_E
      // 
      resources.ApplyResources(this.Link_InstrumentSerialNumber_E, "Link_InstrumentSerialNumber_E");
      this.Link_InstrumentSerialNumber_E.Name = "Link_InstrumentSerialNumber_E";
      this.Link_InstrumentSerialNumber_E.ReadOnly = true;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.updateLbl);
      this.panel1.Controls.Add(this.retryBtn);
      this.panel1.Controls.Add(this.swList);
      this.panel1.Controls.Add(this.updateButton);
      this.panel1.Name = "panel1";
      // 
      // retryBtn
      // 
      resources.ApplyResources(this.retryBtn, "retryBtn");
      this.retryBtn.Name = "retryBtn";
      this.retryBtn.UseVisualStyleBackColor = true;
      this.retryBtn.Click += new System.EventHandler(this.OnRetry);
      // 
      // swList
      // 
      this.swList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
      resources.ApplyResources(this.swList, "swList");
      this.swList.Name = "swList";
      this.swList.UseCompatibleStateImageBehavior = false;
      this.swList.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // columnHeader2
      // 
      resources.ApplyResources(this.columnHeader2, "columnHeader2");
      // 
      // updateButton
      // 
      resources.ApplyResources(this.updateButton, "updateButton");
      this.updateButton.Name = "updateButton";
      this.updateButton.UseVisualStyleBackColor = true;
      this.updateButton.Click += new System.EventHandler(this.OnUpdateInstrSW);
      // 
      // optionsBorderBox2
      // 
      resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
      ((Control)this.optionsBorderBox2).BackColor = System.Drawing.SystemColors.Window;
      ((Control)this.optionsBorderBox2).Name = "optionsBorderBox2";
      ((Control)this.optionsBorderBox2).TabStop = false;
      // 
      // optionsBorderBox1
      // 
      resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
      ((Control)this.optionsBorderBox1).BackColor = System.Drawing.SystemColors.Window;
      ((Control)this.optionsBorderBox1).Name = "optionsBorderBox1";
      ((Control)this.optionsBorderBox1).TabStop = false;
      // 
      // updateLbl
      // 
      resources.ApplyResources(this.updateLbl, "updateLbl");
      this.updateLbl.Name = "updateLbl";
      // 
      // AresInfoOptions
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.aresOptionsPanel1);
      this.Name = "AresInfoOptions";
      this.aresOptionsPanel1.ResumeLayout(false);
      this.aresOptionsPanel1.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
