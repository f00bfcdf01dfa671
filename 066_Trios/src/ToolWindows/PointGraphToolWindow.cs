/*
 * Hosts a dockable window that plots point data (a ResultsMatrix plus a type Guid) in one of two
 * modes: live, from the instrument's latest waveform, or stored, from the point selected in the
 * current view. Instrument waveform events only record the newest matrix and id in fields, and an
 * idle callback later moves them into the panel through SetLiveData. SetLiveData caches the live
 * pair even while stored mode is shown, so switching to live can redraw it at once. Radio buttons,
 * menu commands and document, view or selection changes all route through SetToLiveData,
 * SetToStoredData and ConnectStoredPointData. DisconnectEvents undoes the event subscription and
 * idle registration made at construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Trios.DocumentManagers;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace Trios.ToolWindows
{
    public class PointGraphToolWindow : PointDataToolWindowBase
    {
        /// <summary>
        /// Passed to the base constructor as this window's key.
        /// </summary>
        public const string KeyStr = "PointGraph";

        /// <summary>
        /// Parameterless constructor used only by the Windows Forms designer; it builds the
        /// controls but wires no application services.
        /// </summary>
        protected PointGraphToolWindow ()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }

        public PointGraphToolWindow(IMainApp app)
            : base(app,KeyStr)
        {
			// Controls must exist before the panel's variables handler is assigned below.
			InitializeComponent();
			DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.FloatDockablePane;
			this.ImageName = "manualOscillation";
			this.Title = Properties.Resources.PointGraphTitle;
            this.pointGraphPanel.VariablesHandler = EuphylliaAppWrap.Instance.VariablesHandler;
            this.pointGraphPanel.VariablesPreferences = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences;
            // Stored mode is the starting mode; checking the button raises
            // storedRadioButton_CheckedChanged, which loads stored data for the current view.
            this.storedRadioButton.Checked = true;
            this.Initialize();
            // If the application's instrument does not implement IInstrumentPointData, _instrument
            // stays null and no waveform events are received.
            if (EuphylliaAppWrap.Instance.Instrument is IInstrumentPointData)
            {
                this.Instrument = EuphylliaAppWrap.Instance.Instrument as IInstrumentPointData;
            }
            // OnIdleTick is registered with a two-second TimeSpan; DisconnectEvents must remove it
            // again.
            EuphylliaAppWrap.Instance.IdleScheduler.AddClientForIdleProcessing(10, new TimeSpan(0, 0, 2), OnIdleTick);
        }

        private IInstrumentPointData _instrument;
        /// <summary>
        /// Write-only; the old instrument's handler is detached first so reassigning never leaves a
        /// stale or duplicate subscription.
        /// </summary>
        public IInstrumentPointData Instrument
        {
            set
            {
                if (_instrument != null)
                {
                    _instrument.OnWaveformChange -= instrument_OnWaveformChange;
                }

                _instrument = value;
                if (value != null)
                {
                    IInstrument inst = _instrument as IInstrument;
                    if (inst != null)
                    {
                        if (inst.IsRunning)
                        {
                            // For an instrument that is already running, its last waveform is
                            // queued so the next idle tick shows it without waiting for a new
                            // event.
                            _newWaveformMatrix = _instrument.LastWaveformMatrix;
                            _newWaveformId = _instrument.LastPointGraphType;
                        }
                    }
                    _instrument.OnWaveformChange += instrument_OnWaveformChange;
                }
            }
        }

        /// <summary>
        /// Pending hand-off from the waveform event to the idle tick; a non-empty id with a
        /// non-null matrix marks a waveform waiting to be shown.
        /// </summary>
        private ResultsMatrix _newWaveformMatrix;
        private Guid _newWaveformId;
        private bool _doClearLiveData;

        /// <summary>
        /// Only stores values. A null matrix with a non-empty id sets the clear flag, for example
        /// (null, g) gives true, while (m, g) or (null, Guid.Empty) give false.
        /// </summary>
        void instrument_OnWaveformChange(ResultsMatrix rm, Guid id)
        {
            _newWaveformMatrix = rm;
            _newWaveformId = id;
            _doClearLiveData = (_newWaveformMatrix == null && _newWaveformId != Guid.Empty);
        }

        /// <summary>
        /// A pending pair is applied once and then reset to null and Guid.Empty. A pair with a
        /// matrix but an empty id matches neither branch and is not shown.
        /// </summary>
        void OnIdleTick(object sender, EventArgs e)
        {
            if (_newWaveformId != Guid.Empty && _newWaveformMatrix != null)
            {
                SetLiveData(_newWaveformMatrix, _newWaveformId);
                _newWaveformMatrix = null;
                _newWaveformId = Guid.Empty;
            }
            else if (_doClearLiveData)
            {
                SetLiveData(null, Guid.Empty);
            }
        }

        /// <summary>
        /// The live radio button is the only record of the current mode.
        /// </summary>
        bool IsLiveData => liveRadioButton.Checked;

        /// <summary>
        /// The colour and thickness properties keep no state of their own; they read and write the
        /// panel directly.
        /// </summary>
        public Color Y1Color
        {
            get
            {
                return pointGraphPanel.Y1Color;
            }
            set
            {
                pointGraphPanel.Y1Color = value;
            }
        }

        public Color Y2Color
        {
            get
            {
                return pointGraphPanel.Y2Color;
            }
            set
            {
                pointGraphPanel.Y2Color = value;
            }
        }

        public int Y1LineThickness
        {
            get
            {
                return pointGraphPanel.Y1LineThickness;
            }
            set
            {
                pointGraphPanel.Y1LineThickness = value;
            }
        }

        public int Y2LineThickness
        {
            get
            {
                return pointGraphPanel.Y2LineThickness;
            }
            set
            {
                pointGraphPanel.Y2LineThickness = value;
            }
        }

        public PointGraphPanel GraphPanel => pointGraphPanel;

        /// <summary>
        /// Does nothing if already live. Checking liveRadioButton also raises its CheckedChanged
        /// handler, which calls SetLiveData with the same cached values.
        /// </summary>
        public void SetToLiveData()
        {
            if (!IsLiveData)
            {
                liveRadioButton.Checked = true;
                storedRadioButton.Checked = false;
                SetLiveData(this._liveResultsMatrix, this._livePointDataType);
            }
        }

        private void SetStateToLive()
        {
            liveRadioButton.Checked = true;
            storedRadioButton.Checked = false;
        }

        /// <summary>
        /// Does nothing if already in stored mode; otherwise reloads the stored data for the
        /// current selection.
        /// </summary>
        public void SetToStoredData()
        {
            if (IsLiveData)
            {
                liveRadioButton.Checked = false;
                storedRadioButton.Checked = true;
                ConnectStoredPointData();
            }
        }

        /// <summary>
        /// Last live data received, kept while stored mode is shown so a later switch to live can
        /// redraw it.
        /// </summary>
        private ResultsMatrix _liveResultsMatrix;
        private Guid _livePointDataType;
        private string _liveWaveFormText;

        /// <summary>
        /// Ignored after disposal. The pair is always cached, but the panel changes only in live
        /// mode: a null matrix clears it, and a non-null one is drawn only when the application's
        /// instrument implements IInstrumentPointData. The time-stamp caption is loaded from
        /// resources once and reused.
        /// </summary>
        public void SetLiveData(ResultsMatrix resultsMatrix, Guid pointDataType)
        {
            if (!AlreadyDisposed)
            {
                _liveResultsMatrix = resultsMatrix;
                _livePointDataType = pointDataType;
                if (IsLiveData)
                {
                    if (resultsMatrix != null)
                    {
                        if (EuphylliaAppWrap.Instance.Instrument is IInstrumentPointData)
                        {
                            IInstrumentPointData inst = EuphylliaAppWrap.Instance.Instrument as IInstrumentPointData;
                            pointGraphPanel.SetData(resultsMatrix, _livePointDataType, inst, true);
                            if (string.IsNullOrEmpty(_liveWaveFormText))
                            {
                                _liveWaveFormText = Properties.Resources.LiveWaveForm_TimeStamp;
                            }
                            pointGraphPanel.ShowTimeStamp(_liveWaveFormText);
                        }
                    }
                    else
                    {
                        pointGraphPanel.ClearData();
                    }
                }
            }
        }

        /// <summary>
        /// Both waveform entries are enabled only for an active ResultsDoc that is not running, and
        /// the checked entry mirrors IsLiveData; any other command is left to the panel. The menu
        /// item is checked for null first.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, DocumentManagerResources.GraphTab_TweakMenuItem_The_menuItem_cannot_be_null_);
            switch (mi.MenuCmd)
            {
                case "PointDataLiveWaveform":
                    if (ActiveDocument is ResultsDoc idoc)
                    {
                        mi.Enabled = (idoc.RunningState != RunningState.Running);
                        mi.Checked = IsLiveData;
                    }
                    else
                    {
                        mi.Enabled = false;
                    }
                    return true;
                case "PointDataStoredWaveform":
                    if (ActiveDocument is ResultsDoc doc)
                    {
                        mi.Enabled = (doc.RunningState != RunningState.Running);
                        mi.Checked = (IsLiveData == false);
                    }
                    else
                    {
                        mi.Enabled = false;
                    }
                    return true;
                default:
                    return pointGraphPanel.TweakMenuItem(mi);
            }
        }

        /// <summary>
        /// Returns true for the two waveform commands and otherwise the panel's result.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            bool rVal = true;
            switch (mi.MenuCmd)
            {
                case "PointDataLiveWaveform":
                    this.SetToLiveData();
                    break;
                case "PointDataStoredWaveform":
                    this.SetToStoredData();
                    break;
                default:
                    rVal = pointGraphPanel.HandleCmd(mi);
                    break;
            }
            return rVal;
        }

        /// <summary>
        /// Order matters: the live cache is refreshed first, stored data is reloaded (a no-op in
        /// live mode), and the radio buttons are enabled. Then live mode is left when the active
        /// document does not qualify, or entered when it does and the instrument defaults to live
        /// display.
        /// </summary>
        protected override void OnActiveDocumentChanged()
        {
            if (_instrument?.DefaultToLiveDisplay == true)
            {
                RefreshLiveData();
            }
            ConnectStoredPointData();

            bool activeDocIsLiveDoc = SetRadioButtons();

            if (!activeDocIsLiveDoc && liveRadioButton.Checked)
            {
                SetToStoredData();
            }
            else if (activeDocIsLiveDoc && !liveRadioButton.Checked && _instrument?.DefaultToLiveDisplay == true)
            {
                SetToLiveData();
            }
        }

        /// <summary>
        /// Reloads the cache from the instrument's last waveform and clears the panel without
        /// drawing; a later SetToLiveData or SetLiveData call draws from this cache.
        /// </summary>
        private void RefreshLiveData()
        {
            if (_instrument is IInstrumentPointData inst)
            {
                _liveResultsMatrix = inst.LastWaveformMatrix;
                _livePointDataType = inst.LastPointGraphType;
                pointGraphPanel.ClearData();
            }
        }

        /// <summary>
        /// A new view may have a different selected point, so stored data is reloaded.
        /// </summary>
        protected override void OnActiveViewChanged()
        {
            ConnectStoredPointData();
        }

        /// <summary>
        /// Stored mode follows the selected point, so each selection change reloads it.
        /// </summary>
        protected override void OnSelectedPointChanged()
        {
            ConnectStoredPointData();
        }

        /// <summary>
        /// Both buttons are enabled or disabled together, depending on ActiveDocumentIsLive.
        /// </summary>
        private bool SetRadioButtons()
        {
            bool activeDocIsLiveDoc = ActiveDocumentIsLive();
            liveRadioButton.Enabled = activeDocIsLiveDoc;
            storedRadioButton.Enabled = activeDocIsLiveDoc;
            return activeDocIsLiveDoc;
        }

        /// <summary>
        /// True only when the active document is a ResultsDoc whose RunningState is not Running;
        /// any other document, or none, gives false.
        /// </summary>
        private bool ActiveDocumentIsLive()
        {
            ResultsDoc resultsDoc = ActiveDocument as ResultsDoc;
            return resultsDoc != null && resultsDoc.RunningState != RunningState.Running;
        }

        /// <summary>
        /// Has effect only in stored mode. FindPointData returns the data for the current view
        /// together with its type and instrument. Annotations are removed before the new matrix is
        /// drawn, and the selected point number is shown. A null result or one that is not a
        /// ResultsMatrix clears the panel.
        /// </summary>
        protected void ConnectStoredPointData()
        {
            if (!IsLiveData)
            {
                bool pointDataSet = false;
                Guid pointDataType; // actually outgoing
                IInstrumentPointData inst; // actually outgoing
                object pointData = PointDataToolWindowBase.FindPointData(AttachmentType.Button, out pointDataType, CurrentView, out inst);
                if (pointData != null)
                {
                    ResultsMatrix resultsMatrix = pointData as ResultsMatrix;
                    if (resultsMatrix != null)
                    {
                        pointGraphPanel.RemoveAllAnnotations();
                        pointGraphPanel.SetData(resultsMatrix, pointDataType, inst, false);
                        pointGraphPanel.ShowPointNumber(CurrentView.GetSelectedPointNumber());
                        pointDataSet = true;
                    }
                }
                if (!pointDataSet)
                {
                    pointGraphPanel.ClearData();
                }
            }
        }

        /// <summary>
        /// CheckedChanged also fires when a button is unchecked, so each handler acts only when its
        /// own button becomes checked.
        /// </summary>
        private void liveRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (liveRadioButton.Checked)
            {
                SetLiveData(this._liveResultsMatrix, this._livePointDataType);
            }
        }

        private void storedRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (storedRadioButton.Checked)
            {
                ConnectStoredPointData();
            }
        }

        /// <summary>
        /// Detaches everything the constructor and the Instrument setter attached before the base
        /// class disconnects its own events.
        /// </summary>
        protected override void DisconnectEvents()
        {
            if (_instrument != null)
            {
                _instrument.OnWaveformChange -= instrument_OnWaveformChange;
            }
            EuphylliaAppWrap.Instance.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
            base.DisconnectEvents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, then lets the base class dispose the
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows.Forms Class Composition Designer generated code

        /// <summary>
        /// Required method for Designer support -- do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointGraphToolWindow));
            this.pointGraphPanel = new PointGraphPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.liveRadioButton = new System.Windows.Forms.RadioButton();
            this.storedRadioButton = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pointGraphPanel
            // 
            resources.ApplyResources(this.pointGraphPanel, "pointGraphPanel");
            this.pointGraphPanel.BackColor = System.Drawing.SystemColors.Window;
            this.pointGraphPanel.Name = "pointGraphPanel";
            this.pointGraphPanel.TitleType = CalroVex.InstrumentGeneralUI.PointGraphTitleType.None;
            this.pointGraphPanel.UpdateView = false;
            this.pointGraphPanel.Y1Color = System.Drawing.Color.Blue;
            this.pointGraphPanel.Y1LineThickness = 1;
            this.pointGraphPanel.Y2Color = System.Drawing.Color.Green;
            this.pointGraphPanel.Y2LineThickness = 1;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.liveRadioButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.storedRadioButton, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // liveRadioButton
            // 
            resources.ApplyResources(this.liveRadioButton, "liveRadioButton");
            this.liveRadioButton.Name = "liveRadioButton";
            this.liveRadioButton.TabStop = true;
            this.liveRadioButton.UseVisualStyleBackColor = true;
            this.liveRadioButton.CheckedChanged += new System.EventHandler(this.liveRadioButton_CheckedChanged);
            // 
            // storedRadioButton
            // 
            resources.ApplyResources(this.storedRadioButton, "storedRadioButton");
            this.storedRadioButton.Name = "storedRadioButton";
            this.storedRadioButton.TabStop = true;
            this.storedRadioButton.UseVisualStyleBackColor = true;
            this.storedRadioButton.CheckedChanged += new System.EventHandler(this.storedRadioButton_CheckedChanged);
            // 
            // PointGraphToolWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pointGraphPanel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PointGraphToolWindow";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        /// <summary>
        /// Does the actual drawing; this window only decides which data it receives.
        /// </summary>
        private PointGraphPanel pointGraphPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton liveRadioButton;
        private System.Windows.Forms.RadioButton storedRadioButton;
        private System.ComponentModel.IContainer components = null;
    }
}
