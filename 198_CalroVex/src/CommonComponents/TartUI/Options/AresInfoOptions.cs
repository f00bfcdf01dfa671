/*
 * Builds the instrument information options page: name, serial number and location boxes backed by
 * instrument scalars, a read-only connection point, a list of software version entries, and the
 * firmware synchronisation status with update and retry buttons. The instrument constructor keeps
 * the designer text of the status label as a format template, creates an InstrumentInfo for the
 * version list and the printout, and fills every field. Each read of OptionForm refreshes the
 * version list and sync status before handing out the panel. SaveDataChanges writes the three text
 * boxes back only when settings section 1 has changed and the user can calibrate. The print button
 * sends the InstrumentInfo text to a printer through an XPS writer.
 */
namespace CalroVex.CommonComponents.TartUI.Options
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Drawing.Printing;
  using System.Printing;
  using System.Windows.Xps;
  using System.Text;
  using System.Windows;
  using System.Windows.Documents;
  using System.Windows.Media;
  using System.Windows.Xps.Serialization;
  using System.Runtime.InteropServices;


  using System.Windows.Forms;
  
  using CalroVex.Common.FormHelper;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.InstrumentAresG2;
  using CalroVex.RheologyWpfControls;
  using CalroVex.CommonComponents.TartUI.Properties;


  using CalroVex.Utils;

#pragma warning disable
  /// <summary>
  /// Version Information
  /// </summary>
  public sealed class AresInfoOptions : AresOptionsBase
  {
    /// <summary>
    /// Name of Panel
    /// </summary>
    [Localizable(false)]
    public static string PanelName = "ARESInfoOptions";

    /// <summary>
    /// Info
    /// </summary>
    private readonly InstrumentInfo instrInfo;

    /// <summary>
    /// settings sections save needed
    /// </summary>
    private const int instrSet = 1;

    /// <summary>
    /// update string
    /// </summary>
    private readonly string updateStr;

    /// <summary>
    /// The aresOptionsPanel1
    /// </summary>
    private AresOptionsPanel aresOptionsPanel1;
    
    /// <summary>
    /// button1
    /// </summary>
    private Button button1;
    
    /// <summary>
    /// IpBox
    /// </summary>
    private TextBox IpBox;
    
    /// <summary>
    /// Link_InstrumentLocation_E
    /// </summary>
    private WinFileNameSafeTextBox Link_InstrumentLocation_E;
    
    /// <summary>
    /// Link_InstrumentName_E
    /// </summary>
    private WinFileNameSafeTextBox Link_InstrumentName_E;
    
    /// <summary>
    /// Link_InstrumentSerialNumber_E
    /// </summary>
    private TextBox Link_InstrumentSerialNumber_E;
    
    /// <summary>
    /// label4
    /// </summary>
    private Label label4;
    
    /// <summary>
    /// label3
    /// </summary>
    private Label label3;
    
    /// <summary>
    /// label2
    /// </summary>
    private Label label2;
    
    /// <summary>
    /// label1
    /// </summary>
    private Label label1;
    
    /// <summary>
    /// swList
    /// </summary>
    private ListView swList;
    
    /// <summary>
    /// columnHeader1
    /// </summary>
    private ColumnHeader columnHeader1;
    
    /// <summary>
    /// columnHeader2
    /// </summary>
    private ColumnHeader columnHeader2;
    
    /// <summary>
    /// optionsBorderBox1
    /// </summary>
    private OptionsBorderBox optionsBorderBox1;
    
    /// <summary>
    /// optionsBorderBox2
    /// </summary>
    private OptionsBorderBox optionsBorderBox2;
    
    /// <summary>
    /// updateButton
    /// </summary>
    private Button updateButton;
    
    /// <summary>
    /// panel1
    /// </summary>
    private Panel panel1;
    
    /// <summary>
    /// tableLayoutPanel1
    /// </summary>
    private TableLayoutPanel tableLayoutPanel1;
    
    /// <summary>
    /// retryBtn
    /// </summary>
    private Button retryBtn;
    
    /// <summary>
    /// updateLbl
    /// </summary>
    private Label updateLbl;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="AresInfoOptions"/> class.
    /// </summary>
    public AresInfoOptions()
    {
      // The parameterless form only builds the controls; with no instrument, no fields are filled,
      // and instrInfo and updateStr stay null.
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AresInfoOptions"/> class.
    /// </summary>
    /// <param name="ares">instrument</param>
    public AresInfoOptions(AresG2Instrument ares)
      : base(ares)
    {
      InitializeComponent();
      // Captures the designer text of updateLbl as a format template before InitFields runs,
      // because initVersionFields overwrites updateLbl.Text with the formatted message; reading it
      // any later would lose the template.
      this.updateStr = this.updateLbl.Text;
      // Must exist before InitFields, which fills the software list from its VersionIs ids.
      this.instrInfo = new InstrumentInfo(ares);
      InitFields();

      // Links the hosting panel back to this options object and tags it with the static panel
      // name.
      this.aresOptionsPanel1.ParentPanel = this;
      this.aresOptionsPanel1.PanelName = PanelName;
    }

    /// <summary>
    /// Fills in the fields on the Options panel from Scalar Data
    /// </summary>
    /// <remarks>fires when panel is selected</remarks>
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Int32@)", Justification = "if valid then no error handling")]
    public override void InitFields()
    {
      base.InitFields();

      // Get Instrument Info Info
      this.svh.FillTextBox(this.Link_InstrumentName_E, ScalarIds.InstrumentName, AresInfoOptions.instrSet, this.canCalibrate);
      // The serial number box is filled with the service calibration permission, while name and
      // location use canCalibrate; all three are registered under settings section instrSet (1),
      // which SaveDataChanges checks.
      this.svh.FillTextBox(this.Link_InstrumentSerialNumber_E, ScalarIds.InstrumentSerialNumber, AresInfoOptions.instrSet, this.canServiceCalibrate);
      this.svh.FillTextBox(this.Link_InstrumentLocation_E, ScalarIds.InstrumentLocation, AresInfoOptions.instrSet, this.canCalibrate);
      // The connection point is display only: IpBox is read-only and is not saved.
      this.IpBox.Text = ares.ConnectionPoint;
      initVersionFields();
    }
    /// <summary>
    /// init version fields
    /// </summary>
    private void initVersionFields()
    {
      // Rebuilds the version list, then asks the synchroniser to refresh before its status and
      // message are read, so the label and buttons reflect the current state.
      this.initSWList();
      (this.ares.TartUI as TartUIWrapper).Synch.RefreshStatus();
      SynchState state = (this.ares.TartUI as TartUIWrapper).Synch.SynchStatus;
      updateLbl.Text = string.Format(updateStr, (this.ares.TartUI as TartUIWrapper).Synch.SynStateMsg);
      // Update is offered only on the master instrument, only when synchronisation is neither
      // Disabled nor already Current, and only when the current user holds the firmware update
      // setting; a master in any other state still shows a disabled button if the user lacks that
      // setting.
      updateButton.Enabled = (ares.IsMaster &&
                              state != SynchState.Disabled &&
                              state != SynchState.Current &&
                              CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.UpdateFirmwareSetting));
      // Retry appears only when synchronisation is Disabled; onRetry reruns InitFields to query
      // the state again.
      retryBtn.Visible = state == SynchState.Disabled;
    }

    /// <summary>
    /// Sets Dirty bits
    /// </summary>
    public override void SaveDataChanges()
    {
      base.SaveDataChanges();
      // Nothing is written unless a section 1 box has changed and the user can calibrate;
      // otherwise the edits in these boxes are not stored.
      if (this.svh.IsChanged(AresInfoOptions.instrSet) && this.canCalibrate)
      {
        this.svh.SaveTextBoxString(this.Link_InstrumentName_E, ScalarIds.InstrumentName);
        this.svh.SaveTextBoxString(this.Link_InstrumentSerialNumber_E, ScalarIds.InstrumentSerialNumber);
        this.svh.SaveTextBoxString(this.Link_InstrumentLocation_E, ScalarIds.InstrumentLocation);

        // Since saved above, re-read it.
        (this.ares.GeneralScalars as AresTartScalars).UpdateInstrTextScalars();
      }
    }

    /// <summary>
    /// OptionsForm - accessor
    /// </summary>
    public override System.Windows.Forms.Panel OptionForm
    {
      get
      {
        // Each time the host asks for the panel, the version list and sync status are refreshed,
        // so reading this property has side effects and queries the synchroniser.
        initVersionFields();
        return this.aresOptionsPanel1;
      }
    }

    /// <summary>
    /// Gets ComboListString
    /// </summary>
    public override string ComboListString
    {
      get
      {
        return Resources.AresG2InfoOptions;
      }
    }
    
    /// <summary>
    /// Gets LabelHeaderBase
    /// </summary>
    public override string labelHeaderBase
    {
      get
      {
        return Resources.AresG2InfoOptionsTitle;
      }
    }

    /// <summary>
    /// iniit the software list
    /// </summary>
    private void initSWList()
    {
      swList.Items.Clear();
      // Builds one row per version id: the variable's current display name and the instrument's
      // control scalar value as text, with the id kept in Tag.
      foreach (Guid id in this.instrInfo.VersionIs)
      {
        ListViewItem item = new ListViewItem(new string[]{this.svh.VariablesHandler.GetVariable(id).GetCurrentName(this.svh.VariablesHandler.VariablePreferences, null,null),(this.ares.ControlScalars[id]).GetString()});
        item.Tag = id;
        // Rows whose value equals the unknown marker, compared after lowercasing, are built but
        // not added, so versions the instrument does not report stay hidden.
        if (!(this.ares.ControlScalars[id]).GetString().ToLower().Equals(Resources.UnknownAsLowerCaseString))
          swList.Items.Add(item);

      }
      // A width of -1 sizes the name column to its longest item; -2 sizes the value column to its
      // header and, because it is the last column, fills the remaining width.
      swList.Columns[0].Width = -1;
      swList.Columns[1].Width = -2;
    }

    /// <summary>
    /// what to do when update button pressed
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event</param>
    private void onUpdateInstrSW(object sender, System.EventArgs e)
    {
      (this.ares.TartUI as TartUIWrapper).Synch.DoKernelUpdate();
      // The status is read back right after the update call; here the button stays enabled unless
      // the state is Current, without the master and permission checks that initVersionFields
      // applies.
      SynchState state = (this.ares.TartUI as TartUIWrapper).Synch.SynchStatus;
      updateLbl.Text = string.Format(updateStr, (this.ares.TartUI as TartUIWrapper).Synch.SynStateMsg);
      updateButton.Enabled = !(state == SynchState.Current);
    }

    /// <summary>
    /// do Print when printButton pressed
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">event</param>
    private void onPrintInfo(object sender, System.EventArgs e)
    {
      this.doPrint();
    }


    /// <summary>
    /// do Printing
    /// </summary>
    private void doPrint()
    {
      // The whole report is printed as one paragraph of plain text.
      string str = instrInfo.BuildString();

      FlowDocument fd = new FlowDocument();
      fd.Blocks.Add(new Paragraph(new Run(str)));
      PrintDocumentImageableArea ia = null;
      // Shows the print dialog; ia receives the chosen printer's imageable area, and the writer is
      // null when the user cancels, so nothing is printed.
      XpsDocumentWriter docWriter = PrintQueue.CreateXpsDocumentWriter(ref ia);

      if (docWriter != null && ia != null)
      {
        DocumentPaginator paginator = ((IDocumentPaginatorSource)fd).DocumentPaginator;

        // Pages take the full media size, and the padding below keeps the text inside the
        // printable region.
        paginator.PageSize = new System.Windows.Size(ia.MediaSizeWidth, ia.MediaSizeHeight);
        Thickness t = fd.PagePadding;
        // Each margin is the larger of the existing padding and the unprintable border; for
        // example, with media width 816, origin 48 and extent 720, the right margin is 816 - (48 +
        // 720) = 48, unless the default padding is larger.
        fd.PagePadding = new Thickness(
         Math.Max(ia.OriginWidth, t.Left),
         Math.Max(ia.OriginHeight, t.Top),
         Math.Max(ia.MediaSizeWidth -
                  (ia.OriginWidth + ia.ExtentWidth), t.Right),
         Math.Max(ia.MediaSizeHeight -
                  (ia.OriginHeight + ia.ExtentHeight), t.Bottom));

        // An infinite column width makes the FlowDocument lay out one column across the page
        // instead of several narrow ones.
        fd.ColumnWidth = double.PositiveInfinity;

        //Send DocumentPaginator to the printer
        docWriter.Write(paginator);
      }
    }


    /// <summary>
    /// handles the retry
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">eargs</param>
    private void onRetry(object sender, EventArgs e)
    {
      // Shows the wait cursor while InitFields queries the synchroniser again and refills the
      // fields.
      this.UseWaitCursor = true;
      InitFields();
      this.UseWaitCursor = false;
    }
    /// <summary>
    /// Clean up any Dispose used resources.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "Called internally only, no access to user input.")]
    protected override void Dispose(bool disposing)
    {
      // Designer components are disposed only on an explicit Dispose, not on the finaliser path.
      if ((disposing) && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The InitializeComponent and related methods...
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AresInfoOptions));
      this.aresOptionsPanel1 = new AresOptionsPanel();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.button1 = new Button();
      this.IpBox = new TextBox();
      this.Link_InstrumentLocation_E = new WinFileNameSafeTextBox();
      this.label1 = new Label();
      this.Link_InstrumentName_E = new WinFileNameSafeTextBox();
      this.label3 = new Label();
      this.Link_InstrumentSerialNumber_E = new TextBox();
      this.label2 = new Label();
      this.label4 = new Label();
      this.panel1 = new Panel();
      this.retryBtn = new Button();
      this.swList = new ListView();
      this.columnHeader1 = new ColumnHeader();
      this.columnHeader2 = new ColumnHeader();
      this.updateButton = new Button();
      this.optionsBorderBox2 = new OptionsBorderBox();
      this.optionsBorderBox1 = new OptionsBorderBox();
      this.updateLbl = new Label();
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
      this.button1.Click += new EventHandler(this.onPrintInfo);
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
      this.Link_InstrumentLocation_E.Name = "Link_InstrumentLocation_E";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // Link_InstrumentName_E
      // 
      resources.ApplyResources(this.Link_InstrumentName_E, "Link_InstrumentName_E");
      this.Link_InstrumentName_E.Name = "Link_InstrumentName_E";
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
      this.retryBtn.Click += new EventHandler(this.onRetry);
      // 
      // swList
      // 
      this.swList.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
      resources.ApplyResources(this.swList, "swList");
      this.swList.Name = "swList";
      this.swList.UseCompatibleStateImageBehavior = false;
      this.swList.View = View.Details;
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
      this.updateButton.Click += new EventHandler(this.onUpdateInstrSW);
      // 
      // optionsBorderBox2
      // 
      resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
      this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
      this.optionsBorderBox2.Name = "optionsBorderBox2";
      this.optionsBorderBox2.TabStop = false;
      // 
      // optionsBorderBox1
      // 
      resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
      this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
      this.optionsBorderBox1.Name = "optionsBorderBox1";
      this.optionsBorderBox1.TabStop = false;
      // 
      // updateLbl
      // 
      resources.ApplyResources(this.updateLbl, "updateLbl");
      this.updateLbl.Name = "updateLbl";
      // 
      // AresInfoOptions
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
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
  }
#pragma warning restore
}
