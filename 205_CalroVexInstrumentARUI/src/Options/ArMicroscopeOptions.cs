using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentARUI.Options
{
  /// <summary>
  /// Handles the microscope options for the instrument AR.
  /// </summary>
  internal class ArMicroscopeOptions : ArOptionsBase
  {
    /// <summary>
    /// The name of this panel
    /// </summary>
    public const string PanelName = "ArMicroscopeOptions";

    /// <summary>
    /// The ScalarArray ids we are handling
    /// </summary>
    private static readonly Guid[] ScalarIds = new Guid[]
    {
      ARScalarIds.ArMicroscopeStepPiezoDelay,
      ARScalarIds.ArMicroscopeInitialPiezoDelay,
      ARScalarIds.ArMicroscopeMaxFrames,
      ARScalarIds.ArMicroscopeStoreVideoWithResults,
      ARScalarIds.ArMicroscopeLightingDelay
    };

    /// <summary>
    /// The microscope being edited
    /// </summary>
    private IMicroscopeAccessory _microscope;

    /// <summary>
    /// Set to true if any changes have been made
    /// </summary>
    private bool _anyChanges;

    /// <summary>
    /// The list of objectives being edited
    /// </summary>
    private MicroscopeObjectives _objectives;

    /// <summary>
    /// The <see cref="Panel"/> used to house the Controls
    /// </summary>
    private ArOptionsPanel optionsPanel;
    /// <summary>
    /// The list of objectives
    /// </summary>
    private ListView objectiveList;
    /// <summary>
    /// The name column heading
    /// </summary>
    private ColumnHeader columnHeader1;
    /// <summary>
    /// The calibration value heading
    /// </summary>
    private ColumnHeader columnHeader2;
    /// <summary>
    /// Box behind the ScalarArray controls
    /// </summary>
    private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
    /// <summary>
    /// Click to add a new Microscope objective
    /// </summary>
    private Button addButton;
    /// <summary>
    /// This <see cref="ErrorProvider"/> is used to report invalid values entered in the option controls
    /// </summary>
    private ErrorProvider errorProvider;
    /// <summary>
    /// Delete the currently selected Microscope objective
    /// </summary>
    private Button deleteButton;
    /// <summary>
    /// Edit the currently selected microscope objective
    /// </summary>
    private Button editButton;
    /// <summary>
    /// This <see cref="TableLayoutPanel"/> houses the contents of this form
    /// </summary>
    private TableLayoutPanel tableLayoutPanel1;
    /// <summary>
    /// This <see cref="Label"/> contains the title related to <see cref="Link_ArMicroscopeStepPiezoDelay_E"/>
    /// </summary>
    private Label label1;
    /// <summary>
    /// The step piezo delay
    /// </summary>
    private TextBox Link_ArMicroscopeStepPiezoDelay_E;
    /// <summary>
    /// The step piezo delay units
    /// </summary>
    private Label Link_ArMicroscopeStepPiezoDelay_U;
    /// <summary>
    /// This <see cref="Label"/> contains the title related to <see cref="Link_ArMicroscopeInitialPiezoDelay_E"/>
    /// </summary>
    private Label label3;
    /// <summary>
    /// The initial piezo delay
    /// </summary>
    private TextBox Link_ArMicroscopeInitialPiezoDelay_E;
    /// <summary>
    /// The initial piezo delay units
    /// </summary>
    private Label Link_ArMicroscopeInitialPiezoDelay_U;
    /// <summary>
    /// This <see cref="Label"/> contains the title related to <see cref="Link_ArMicroscopeMaxFrames_E"/>
    /// </summary>
    private Label label5;
    /// <summary>
    /// The maximum number of frames
    /// </summary>
    private TextBox Link_ArMicroscopeMaxFrames_E;
    /// <summary>
    /// The maximum number of frames units
    /// </summary>
    private Label Link_ArMicroscopeMaxFrames_U;
    /// <summary>
    /// This <see cref="CheckBox"/> sets ArMicroscopeStoreVideoWithResults enable
    /// </summary>
    private CheckBox Link_ArMicroscopeStoreVideoWithResults_E;
    /// <summary>
    /// Box behind the objectives
    /// </summary>
    private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
    /// <summary>
    /// This <see cref="Label"/> contains the title related to <see cref="Link_ArMicroscopeLightingDelay_E"/>
    /// </summary>
    private Label Link_ArMicroscopeLightingDelay_D;
    /// <summary>
    /// The lighting delay
    /// </summary>
    private TextBox Link_ArMicroscopeLightingDelay_E;
    /// <summary>
    /// The lighting delay units
    /// </summary>
    private Label Link_ArMicroscopeLightingDelay_U;
    /// <summary>
    /// Designer stuff
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Needed for the bootstrapper to construct the MasterForm
    /// </summary>
    public ArMicroscopeOptions()
    {
      // This constructor has no instrument, so the microscope lookup finds nothing unless the base
      // supplies one, and the panel helper, list and run-state handler are never set up.
      InitializeComponent();
      InitializeMicroscopeCamera();
    }

    /// <summary>
    /// Builds the microscope option controls
    /// </summary>
    /// <param name="instrument"> The instrument object.</param>
    public ArMicroscopeOptions(IInstrumentAr instrument) : base(instrument)
    {
      InitializeComponent();
      InitializeMicroscopeCamera();

      // This subscription is removed in DisposeMain; the two must stay paired or the instrument
      // keeps this panel alive.
      Instrument.RunStateChanged += InstrumentOnRunStateChanged;

      // The panel helper edits a clone of the accessory's scalar pool, so typed values reach the
      // microscope only when SaveDataChanges copies them back. This line assumes a microscope was
      // found, since _microscope is dereferenced without a null check.
      InitializePanelHelper(Instrument,(ScalarPool)_microscope.ScalarPool.Clone(), errorProvider);
      optionsPanel.ParentPanel = this;
      optionsPanel.PanelName = PanelName;

      InitializeObjectivesList();

      // Runs after the list is filled so the edit and delete buttons start disabled until a row is
      // selected.
      EnableControls();
    }

    /// <summary>
    /// Gets the <see cref="Panel"/> containing everything in this class.
    /// </summary>
    public override Panel MasterForm
    {
      [DebuggerStepThrough]
      get { return optionsPanel; }
    }

    #region Base Class Overrides

    /// <summary>
    /// Saves the data entered in the controls.
    /// </summary>
    public override void SaveDataChanges()
    {
      if (_microscope != null)
      {
        // The objective list is written back and saved only when add, edit or delete marked a
        // change, which avoids rewriting an unchanged list.
        if (_anyChanges)
        {
          // The edited clone replaces the accessory's objectives before they are persisted.
          _microscope.Objectives.Set(_objectives);
          _microscope.SaveMicroscopeObjectives();          
        }

        // Only the ids in ScalarIds are copied back to the microscope bucket.
        foreach (Guid id in ScalarIds)
        {
          // Every value is written as a double, including the store-video flag.
          _microscope.Bucket[id].SetValue(PanelHelper.Scalars[id].GetDouble());
        }
      }
      
      base.SaveDataChanges();
    }

    /// <summary>
    /// Overridden to dispose of this classes resources.
    /// </summary>
    /// <param name="disposing">
    /// <b>True</b> to dispose of managed, <b>false</b> to only dispose of unmanaged.
    /// </param>
    protected override void DisposeMain(bool disposing)
    {
      if (disposing)
      {
        // unsub from run state change
        if (Instrument != null)
        {
          Instrument.RunStateChanged -= InstrumentOnRunStateChanged;
        }
      }
      base.DisposeMain(disposing);
    }

    #endregion

    /// <summary>
    /// Inits the objectives list
    /// </summary>
    void InitializeObjectivesList()
    {
      // Layout is suspended around both the fill and the column resize so the list redraws once.
      objectiveList.SuspendLayout();

      FillObjectivesList();
      FixCalibrationValueColumn();

      objectiveList.ResumeLayout();
    }

    /// <summary>
    /// Fills the objectives list from the microscope
    /// </summary>
    void FillObjectivesList()
    {
      // Rebuilt from scratch each time, so item indices always match positions in _objectives,
      // which DeleteButtonClick relies on.
      objectiveList.SuspendLayout();

      objectiveList.Items.Clear();

      // microscope can be NULL but in theory it will never get here if its null cause no objectives
      var scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(ARScalarIds.ArMicroscopeObjectiveCalibration);
      IVariableDisplay variableDisplay = ApplicationHelper.VariablesHandler.GetVariable(scalarDefinition.VariableId);
      IVariablePreferences variablePreferences = ApplicationHelper.VariablePreferences;

      if (_microscope != null)
      {
        // Each item's Tag holds the objective itself, so an edit changes the entry in _objectives
        // directly.
        foreach (MicroscopeObjective objective in _objectives)
        {
          string calVal = variableDisplay.Format(
            objective.CalibrationValue,
            variablePreferences,
            null,
            false,
            0,
            false);

          var item = new ListViewItem(new string[] { objective.Name, calVal}) { Tag = objective };
          objectiveList.Items.Add(item);
        }
      }

      objectiveList.ResumeLayout();
    }

    /// <summary>
    /// Fixes the column so it is wide enough to hold the text and doesnt flick
    /// </summary>
    private void FixCalibrationValueColumn()
    {
      // The heading carries the current display units of the calibration scalar, and the column is
      // sized to that heading.
      var scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(ARScalarIds.ArMicroscopeObjectiveCalibration);
      IVariableDisplay variableDisplay = ApplicationHelper.VariablesHandler.GetVariable(scalarDefinition.VariableId);
      IVariablePreferences variablePreferences = ApplicationHelper.VariablePreferences;

      if (variablePreferences != null && variableDisplay != null)
      {
        string units = variableDisplay.GetCurrentUnits(
          variablePreferences,
          null);

        string colName = string.Format("Calibration value ({0})", units);

        using (Graphics g = CreateGraphics())
        {
          // This isnt perfect but gives the column enough size to hold the heading
          SizeF sz = g.MeasureString(colName, objectiveList.Font);
          // For example, a heading measuring 120.3 pixels gives a width of 121; rounding up keeps
          // the text from being clipped.
          objectiveList.Columns[1].Width =
            (int)Math.Ceiling(sz.Width);
        }

        objectiveList.Columns[1].Text = colName;
      }
    }


    /// <summary>
    /// Inits the objectives etc
    /// </summary>
    private void InitializeMicroscopeCamera()
    {
     
      // Leaves _microscope and _objectives null when the instrument has no accessories or no
      // microscope is selected.
      IArInstrumentAccessories accessibleInstrument = Instrument as IArInstrumentAccessories;
      if (accessibleInstrument != null)
      {
        IArAccessories accessories = accessibleInstrument.Accessories;
        if (accessories != null)
        {
          IMicroscopeAccessory microscopeAccessory =
            accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as IMicroscopeAccessory;

          if (microscopeAccessory != null)
          {
            _microscope = microscopeAccessory;

            // Work on a clone so that cancelling the options dialog leaves the accessory's
            // objectives unchanged.
            _objectives = _microscope.Objectives.Clone();            
          }
        }
      }
    }

    /// <summary>
    /// Add a new objective
    /// </summary>
    /// <param name="sender">The <see cref="object"/> raising this event</param>
    /// <param name="e">The <see cref="EventArgs"/> for this event</param>
    private void AddButtonClick(object sender, EventArgs e)
    {
      if (_microscope != null)
      {
        var newObjective = new MicroscopeObjective();
        // The form is given the edited clone, so objectives added or changed earlier in this
        // session are among them.
        var form = new MicroscopeObjectiveForm(newObjective, true, _objectives, Instrument);
        if (form.ShowDialog(this) == DialogResult.OK)
        {
          // The objective is added only when the dialog returns OK; a cancelled dialog leaves the
          // list unchanged.
          _objectives.Add(newObjective);
          FillObjectivesList();
          _anyChanges = true;
        }
      }
    }

    /// <summary>
    /// Delete a objective
    /// </summary>
    /// <param name="sender">The <see cref="object"/> raising this event</param>
    /// <param name="e">The <see cref="EventArgs"/> for this event</param>
    private void DeleteButtonClick(object sender, EventArgs e)
    {
      if (_microscope != null && objectiveList.SelectedIndices.Count > 0)
      {
        int index = objectiveList.SelectedIndices[0];
        // Relies on list order matching _objectives, which FillObjectivesList guarantees; only the
        // first selected row is removed.
        _objectives.RemoveAt(index);
        FillObjectivesList();

        _anyChanges = true;
      }
    }

    /// <summary>
    /// Edit the current objective
    /// </summary>
    /// <param name="sender">The <see cref="object"/> raising this event</param>
    /// <param name="e">The <see cref="EventArgs"/> for this event</param>
    private void EditButtonClick(object sender, EventArgs e)
    {
      if (_microscope != null && objectiveList.SelectedIndices.Count > 0)
      {
        int index = objectiveList.SelectedIndices[0];
        MicroscopeObjective originalObjective = objectiveList.Items[index].Tag as MicroscopeObjective;
        if (originalObjective != null)
        {
          // The form edits the tagged objective in place, so the clone holds the result even
          // before the list is refilled.
          var form = new MicroscopeObjectiveForm(originalObjective, 
                      false, _objectives, Instrument);

          if (form.ShowDialog(this) == DialogResult.OK)
          {
            objectiveList.Invalidate();

            _anyChanges = true;

            FillObjectivesList();
          }
        }
      }
    }

    /// <summary>
    /// Called when the selection of items in this list changes.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void ObjectiveListSelectedIndexChanged(object sender, EventArgs e)
    {
      EnableControls();
    }

    private void InstrumentOnRunStateChanged(object sender, RunStateEventArgs e)
    {
      // Run-state events may arrive off the UI thread, and control state must be changed on the UI
      // thread.
      if (App.InvokeRequiredForUI)
      {
        App.BeginInvokeForUI(new EnableControlsXThread(EnableControls), new object[0]);
      }
      else
      {
        EnableControls();
      }
    }

    /// <summary>
    /// Enables the controls based on instrument state
    /// </summary>
    private void EnableControls()
    {
      // true if this view can be edited
      var instrumentReady = !Instrument.IsRunning && !Instrument.IsBusy;

      addButton.Enabled = instrumentReady;    
      // Edit and delete also need a selected row because both act on the first selected index.
      deleteButton.Enabled = instrumentReady && objectiveList.SelectedIndices.Count > 0;
      editButton.Enabled = instrumentReady && objectiveList.SelectedIndices.Count > 0;
      objectiveList.Enabled = instrumentReady;
    }

    /// <summary>
    /// This ensures the name column fills the list.
    /// </summary>
    /// <param name="sender">The <see cref="Object"/> raising this event</param>
    /// <param name="e">The <see cref="EventArgs" /> for this event</param>
    private void objectiveList_SizeChanged(object sender, EventArgs e)
    {
      // The name column takes the remaining width after the calibration column, the vertical
      // scroll bar and 4 pixels of margin. For example, a 400-pixel list with a 121-pixel column
      // and a 17-pixel scroll bar gives 258.
      objectiveList.Columns[0].Width =
        (objectiveList.Width - objectiveList.Columns[1].Width) -
        SystemInformation.VerticalScrollBarWidth - 4;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// true if managed resources should be disposed; otherwise, false.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Thread invokation helper delegates

    /// <summary>
    /// Called for thread invokation for list initialization
    /// </summary>
    protected delegate void InitializeListXThread();

    /// <summary>
    /// Called for thread invokation for control enabling
    /// </summary>
    protected delegate void EnableControlsXThread();
    #endregion
    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(ArMicroscopeOptions));
      this.optionsPanel = new CalroVex.InstrumentARUI.Options.ArOptionsPanel();
      this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
      this.Link_ArMicroscopeStoreVideoWithResults_E = new System.Windows.Forms.CheckBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.Link_ArMicroscopeStepPiezoDelay_E = new System.Windows.Forms.TextBox();
      this.Link_ArMicroscopeStepPiezoDelay_U = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.Link_ArMicroscopeInitialPiezoDelay_E = new System.Windows.Forms.TextBox();
      this.Link_ArMicroscopeInitialPiezoDelay_U = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.Link_ArMicroscopeMaxFrames_E = new System.Windows.Forms.TextBox();
      this.Link_ArMicroscopeMaxFrames_U = new System.Windows.Forms.Label();
      this.Link_ArMicroscopeLightingDelay_D = new System.Windows.Forms.Label();
      this.Link_ArMicroscopeLightingDelay_E = new System.Windows.Forms.TextBox();
      this.Link_ArMicroscopeLightingDelay_U = new System.Windows.Forms.Label();
      this.editButton = new System.Windows.Forms.Button();
      this.deleteButton = new System.Windows.Forms.Button();
      this.addButton = new System.Windows.Forms.Button();
      this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
      this.objectiveList = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.optionsPanel.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // optionsPanel
      // 
      resources.ApplyResources(this.optionsPanel, "optionsPanel");
      this.optionsPanel.Controls.Add(this.optionsBorderBox2);
      this.optionsPanel.Controls.Add(this.Link_ArMicroscopeStoreVideoWithResults_E);
      this.optionsPanel.Controls.Add(this.tableLayoutPanel1);
      this.optionsPanel.Controls.Add(this.editButton);
      this.optionsPanel.Controls.Add(this.deleteButton);
      this.optionsPanel.Controls.Add(this.addButton);
      this.optionsPanel.Controls.Add(this.optionsBorderBox1);
      this.optionsPanel.Controls.Add(this.objectiveList);
      this.optionsPanel.Name = "optionsPanel";
      this.optionsPanel.PanelName = null;
      this.optionsPanel.ParentPanel = null;
      // 
      // optionsBorderBox2
      // 
      resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
      this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.MenuBar;
      this.optionsBorderBox2.Name = "optionsBorderBox2";
      this.optionsBorderBox2.TabStop = false;
      // 
      // Link_ArMicroscopeStoreVideoWithResults_E
      // 
      resources.ApplyResources(this.Link_ArMicroscopeStoreVideoWithResults_E, "Link_ArMicroscopeStoreVideoWithResults_E");
      this.Link_ArMicroscopeStoreVideoWithResults_E.Name = "Link_ArMicroscopeStoreVideoWithResults_E";
      this.Link_ArMicroscopeStoreVideoWithResults_E.UseVisualStyleBackColor = true;
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeStepPiezoDelay_E, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeStepPiezoDelay_U, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeInitialPiezoDelay_E, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeInitialPiezoDelay_U, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.label5, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeMaxFrames_E, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeMaxFrames_U, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeLightingDelay_D, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeLightingDelay_E, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.Link_ArMicroscopeLightingDelay_U, 2, 2);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // Link_ArMicroscopeStepPiezoDelay_E
      // 
      resources.ApplyResources(this.Link_ArMicroscopeStepPiezoDelay_E, "Link_ArMicroscopeStepPiezoDelay_E");
      this.Link_ArMicroscopeStepPiezoDelay_E.Name = "Link_ArMicroscopeStepPiezoDelay_E";
      // 
      // Link_ArMicroscopeStepPiezoDelay_U
      // 
      resources.ApplyResources(this.Link_ArMicroscopeStepPiezoDelay_U, "Link_ArMicroscopeStepPiezoDelay_U");
      this.Link_ArMicroscopeStepPiezoDelay_U.Name = "Link_ArMicroscopeStepPiezoDelay_U";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // Link_ArMicroscopeInitialPiezoDelay_E
      // 
      resources.ApplyResources(this.Link_ArMicroscopeInitialPiezoDelay_E, "Link_ArMicroscopeInitialPiezoDelay_E");
      this.Link_ArMicroscopeInitialPiezoDelay_E.Name = "Link_ArMicroscopeInitialPiezoDelay_E";
      // 
      // Link_ArMicroscopeInitialPiezoDelay_U
      // 
      resources.ApplyResources(this.Link_ArMicroscopeInitialPiezoDelay_U, "Link_ArMicroscopeInitialPiezoDelay_U");
      this.Link_ArMicroscopeInitialPiezoDelay_U.Name = "Link_ArMicroscopeInitialPiezoDelay_U";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // Link_ArMicroscopeMaxFrames_E
      // 
      resources.ApplyResources(this.Link_ArMicroscopeMaxFrames_E, "Link_ArMicroscopeMaxFrames_E");
      this.Link_ArMicroscopeMaxFrames_E.Name = "Link_ArMicroscopeMaxFrames_E";
      // 
      // Link_ArMicroscopeMaxFrames_U
      // 
      resources.ApplyResources(this.Link_ArMicroscopeMaxFrames_U, "Link_ArMicroscopeMaxFrames_U");
      this.Link_ArMicroscopeMaxFrames_U.Name = "Link_ArMicroscopeMaxFrames_U";
      // 
      // Link_ArMicroscopeLightingDelay_D
      // 
      resources.ApplyResources(this.Link_ArMicroscopeLightingDelay_D, "Link_ArMicroscopeLightingDelay_D");
      this.Link_ArMicroscopeLightingDelay_D.Name = "Link_ArMicroscopeLightingDelay_D";
      // 
      // Link_ArMicroscopeLightingDelay_E
      // 
      resources.ApplyResources(this.Link_ArMicroscopeLightingDelay_E, "Link_ArMicroscopeLightingDelay_E");
      this.Link_ArMicroscopeLightingDelay_E.Name = "Link_ArMicroscopeLightingDelay_E";
      // 
      // Link_ArMicroscopeLightingDelay_U
      // 
      resources.ApplyResources(this.Link_ArMicroscopeLightingDelay_U, "Link_ArMicroscopeLightingDelay_U");
      this.Link_ArMicroscopeLightingDelay_U.Name = "Link_ArMicroscopeLightingDelay_U";
      // 
      // editButton
      // 
      resources.ApplyResources(this.editButton, "editButton");
      this.editButton.Name = "editButton";
      this.editButton.Tag = "EditObjective";
      this.editButton.UseVisualStyleBackColor = true;
      this.editButton.Click += new System.EventHandler(this.EditButtonClick);
      // 
      // deleteButton
      // 
      resources.ApplyResources(this.deleteButton, "deleteButton");
      this.deleteButton.Name = "deleteButton";
      this.deleteButton.Tag = "DeleteObjective";
      this.deleteButton.UseVisualStyleBackColor = true;
      this.deleteButton.Click += new System.EventHandler(this.DeleteButtonClick);
      // 
      // addButton
      // 
      resources.ApplyResources(this.addButton, "addButton");
      this.addButton.Name = "addButton";
      this.addButton.Tag = "AddObjective";
      this.addButton.UseVisualStyleBackColor = true;
      this.addButton.Click += new System.EventHandler(this.AddButtonClick);
      // 
      // optionsBorderBox1
      // 
      resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
      this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.MenuBar;
      this.optionsBorderBox1.Name = "optionsBorderBox1";
      this.optionsBorderBox1.TabStop = false;
      // 
      // objectiveList
      // 
      resources.ApplyResources(this.objectiveList, "objectiveList");
      this.objectiveList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
      this.objectiveList.Name = "objectiveList";
      this.objectiveList.UseCompatibleStateImageBehavior = false;
      this.objectiveList.View = System.Windows.Forms.View.Details;
      this.objectiveList.SelectedIndexChanged += new System.EventHandler(this.ObjectiveListSelectedIndexChanged);
      this.objectiveList.SizeChanged += new System.EventHandler(this.objectiveList_SizeChanged);
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // columnHeader2
      // 
      resources.ApplyResources(this.columnHeader2, "columnHeader2");
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.optionsPanel);
      this.Name = PanelName;
      this.optionsPanel.ResumeLayout(false);
      this.optionsPanel.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
