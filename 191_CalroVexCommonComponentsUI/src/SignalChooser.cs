/*
 * Modal dialog that lets the user pick a signal and returns its short name. The instrument combo
 * is filled from two index-aligned name lists, and its selection is set from the running app's
 * instrument. Choosing an instrument fills the data-set combo with procedure types, and choosing a
 * data set asks the data helper for signal ids, which are listed as "Name [Short]". Each step sets
 * the next combo's index, and that change raises the next SelectedIndexChanged handler, so the
 * constructor's one assignment fills all three controls. On closing, the short name is cut out of
 * the selected line into SelectedSignal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using static CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton;

namespace CalroVex.CommonComponents.UI {
    public class SignalChooser : Form {
        /// <summary>
        /// Combo item that shows DisplayText, which the combo gets through ToString, while carrying
        /// the internal name that the change handlers read back.
        /// </summary>
        class ItemWithDisplayText {
            public string DisplayText { get; set; }
            public string InternalType { get; set; }
            public override string ToString() {
                return DisplayText;
            }
        }

        /// <summary>
        /// Shows the chooser owned by the main form and returns the selected short name, or an
        /// empty string for any result other than OK, Cancel included.
        /// </summary>
        public static string ChooseSignalName() {
            using( var wrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm( new SignalChooser() ) ) {
                var (res, value) = wrapper.ShowDialog(
                    CalroVex.Utils.MainApp.App.MainForm as Form,
                    ( dlgResult, dlg ) => dlg.SelectedSignal,
                    () => Instance.Get().Get<Common.VisualMethodBuilder.ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider>().CommonComponents_UI_SignalChooser_PromptChooseSignalName()
                );
                if( res == DialogResult.OK )
                    return value;
                return string.Empty;
            }
        }

        /// <summary>
        /// Internal names, index-aligned with _instrumentTypeDisplayNames because the constructor
        /// reads both lists at the same index, so add or remove entries in pairs; for example,
        /// index 2 shows "DSC X3 / 2500 / 250 / 25" but stores "MercuryDSC".
        /// </summary>
        List<String> instrumentTypeNames = new List<String> {
            "AresG2", "RSAG2", "MercuryDSC", "MercuryTGA", "DHR", "DMA850", "HPTGA", "MercuryDSCMultiSample"};
        List<String> _instrumentTypeDisplayNames = new List<String> {
            "AresG2", "RSAG2", "DSC X3 / 2500 / 250 / 25", "TGA 5500 / 550 / 55", "HR / DHR / AR", "DMA850", "HPTGA", "DSC X3"};
        /// <summary>
        /// Shared by initInstrument and fromString, so these list entries map to and from
        /// InstrumentType.DMA and InstrumentType.DHR.
        /// </summary>
        const string dmaName = "DMA850";
        const string dhrName = "DHR";

        //---------------------------------------------------------------------
        public SignalChooser() {
            InitializeComponent();
            // The user cannot change the instrument; only initInstrument decides it.
            instrumentCombo.Enabled = false;
            for( int i = 0; i < instrumentTypeNames.Count; ++i ) {
                ItemWithDisplayText item = new ItemWithDisplayText() {
                    DisplayText = _instrumentTypeDisplayNames[i],
                    InternalType = instrumentTypeNames[i]
                };
                instrumentCombo.Items.Add( item );
            }
            // Must come after the items are added, because this change raises onInstrumentChanged,
            // which fills the data-set combo and, through it, the signal list; an index of -1
            // leaves nothing selected and both stay empty.
            instrumentCombo.SelectedIndex = initInstrument();
        }

        //---------------------------------------------------------------------
        private int initInstrument() {
            // Without an instrument-aware app, the first entry, AresG2, is used.
            if( MainApp.App is IHasInstrument ) {
                var t = (MainApp.App as IHasInstrument).Instrument.InstrumentType;
                if( t == InstrumentType.DMA ) return instrumentTypeNames.IndexOf( dmaName );
                // All six of these types share the DHR entry at index 4.
                if( t == InstrumentType.DHR || t == InstrumentType.HR || t == InstrumentType.ARG2 ||
                    t == InstrumentType.DHR_TOBA || t == InstrumentType.AR || t == InstrumentType.DHR_Sync )
                    return instrumentTypeNames.IndexOf( dhrName );
                // Other types are looked up by enum name, and a name missing from
                // instrumentTypeNames gives -1.
                string s = (MainApp.App as IHasInstrument).Instrument.InstrumentType.ToString();
                if( System.Enum.IsDefined( typeof( InstrumentType ), s ) ) {
                    return instrumentTypeNames.IndexOf( s );
                }
            }
            return 0;
        }

        //---------------------------------------------------------------------
        public string SelectedSignal {
            set;
            get;
        }

        //---------------------------------------------------------------------
        public string InstrTypeStr {
            set;
            get;
        }

        //---------------------------------------------------------------------
        public string ProcTypeStr {
            set;
            get;
        }


        //---------------------------------------------------------------------
        private void onInstrumentChanged( object sender, EventArgs e ) {
            if( instrumentCombo.SelectedItem is ItemWithDisplayText item ) {
                InstrTypeStr = item.InternalType;
                setProcType();
            }
        }


        //---------------------------------------------------------------------
        private void setProcType() {
            // Set only by the first case group, and it alone decides whether the geometry warning
            // is shown.
            bool added_standard_and_modulated = false;
            List<ProcedureType> procTypeList = new List<ProcedureType>();
            // A type that matches no case leaves the list empty.
            switch( fromString( InstrTypeStr ) ) {
                case InstrumentType.TGA:
                case InstrumentType.DSC:
                case InstrumentType.DMA:
                case InstrumentType.DHR:
                case InstrumentType.RSA_Gemini:
                    procTypeList.Add( ProcedureType.DSCStandard );
                    procTypeList.Add( ProcedureType.TGAStandard );
                    procTypeList.Add( ProcedureType.DHRStandard );
                    added_standard_and_modulated = true;
                    break;
                case InstrumentType.AresG2:
                    procTypeList.Add( ProcedureType.ConstantRateModulated );
                    procTypeList.Add( ProcedureType.ConstantTemperatureModulated );
                    break;
                case InstrumentType.RSAG2:
                    procTypeList.Add( ProcedureType.ConstantRateG2R );
                    procTypeList.Add( ProcedureType.ConstantTemperatureG2R );
                    break;
                case InstrumentType.HighPerfTGA:
                    procTypeList.Add( ProcedureType.HPTGAStandard );
                    break;
                case InstrumentType.DSCMultiSample:
                    procTypeList.Add( ProcedureType.ConstantRateModulated );
                    procTypeList.Add( ProcedureType.ConstantTemperatureModulated );
                    break;
            }

            procTypeCombo.Items.Clear();
            foreach( ProcedureType p in procTypeList ) {
                string s = p.ToString();
                // The display collapses to the family word while InternalType keeps the full name:
                // DSCStandard shows "Standard" but passes "DSCStandard" to the signal lookup, so
                // the first group shows three "Standard" entries; ConstantRateG2R, which contains
                // neither word, shows unchanged.
                if( s.Contains( "Standard" ) ) {
                    s = "Standard";
                } else if( s.Contains( "Modulated" ) ) {
                    s = "Modulated";
                }
                procTypeCombo.Items.Add(
                    new ItemWithDisplayText() {
                        DisplayText = s,
                        InternalType = p.ToString()
                    }
                );
            }
            // Clear reset the index to -1, so this assignment always raises onProcTypeChange and
            // reloads the signals.
            procTypeCombo.SelectedIndex = 0;
            labelGeometryWarning.Visible = added_standard_and_modulated;
        }

        //---------------------------------------------------------------------
        IDataHelper dataHelper => ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.DataHelper;

        /// <summary>
        /// Reverses the list names: the two constant names map directly, and the others parse as
        /// enum names; an unknown or null name is caught and gives the enum's zero value.
        /// </summary>
        private InstrumentType fromString( string instrTypeStr ) {
            InstrumentType instrType = (InstrumentType)0;
            if( instrTypeStr == dmaName ) return InstrumentType.DMA;
            if( instrTypeStr == dhrName ) return InstrumentType.DHR;
            try {
                instrType = (InstrumentType)System.Enum.Parse( typeof( InstrumentType ), instrTypeStr );
            } catch( Exception ) { }

            return instrType;
        }
        private ProcedureType fromProcTypeString( string procTypeStr ) {
            ProcedureType procType = (ProcedureType)0;
            return procType;
        }


        //---------------------------------------------------------------------
        private void onProcTypeChange( object sender, EventArgs e ) {
            if( procTypeCombo.SelectedItem is ItemWithDisplayText item ) {
                ProcTypeStr = item.InternalType;
                // Fetches signal Guids for the current instrument and the full internal procedure
                // name.
                var signals = dataHelper.BuildAbstractSignalList( InstrTypeStr, ProcTypeStr, true );
                List<String> displayNames = new List<String>();
                foreach( Guid g in signals ) {
                    // onFormClosing relies on this "Name [ShortName]" shape to get the short name
                    // back.
                    String displayText = dataHelper.VariableIdToName( g ) + " [" + dataHelper.VariableIdToShortName( g ) + "]";
                    displayNames.Add( displayText );
                }
                // The long name comes first, so sorting orders the list by it.
                displayNames.Sort();
                signalListBox.Items.Clear();
                signalListBox.Items.AddRange( displayNames.ToArray() );
            }
        }

        //---------------------------------------------------------------------
        private void OnSignalListDoubleClk( object sender, MouseEventArgs e ) {
            // A double-click acts as OK; closing then runs onFormClosing, which reads the item the
            // click selected.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        //---------------------------------------------------------------------
        private void onFormClosing( object sender, FormClosingEventArgs e ) {
            // Runs on every close, Cancel included; with nothing selected, SelectedSignal stays as
            // it was, null for a new dialog.
            int index = signalListBox.SelectedIndex;
            if( index == -1 ) {
                return;
            }

            string fullStr = signalListBox.SelectedItem.ToString();
            // Takes the text after the first '[' and trims any trailing ']', so "Heat Flow [HF]"
            // gives "HF".
            int start = fullStr.IndexOf( '[' ) + 1;
            SelectedSignal = fullStr.Substring( start ).TrimEnd( new char[] { ']' } );
        }

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent() {
            signalListBox = new System.Windows.Forms.ListBox();
            instrumentCombo = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            procTypeCombo = new System.Windows.Forms.ComboBox();
            cancelBtn = new System.Windows.Forms.Button();
            okBtn = new System.Windows.Forms.Button();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            labelGeometryWarning = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            titleHeader = new System.Windows.Forms.Label();
            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // signalListBox
            // 
            signalListBox.FormattingEnabled = true;
            signalListBox.Location = new System.Drawing.Point(3, 63);
            signalListBox.Name = "signalListBox";
            signalListBox.Size = new System.Drawing.Size(351, 173);
            signalListBox.TabIndex = 2;
            signalListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnSignalListDoubleClk);
            // 
            // instrumentCombo
            // 
            instrumentCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            instrumentCombo.FormattingEnabled = true;
            instrumentCombo.Location = new System.Drawing.Point(116, 3);
            instrumentCombo.Name = "instrumentCombo";
            instrumentCombo.Size = new System.Drawing.Size(162, 21);
            instrumentCombo.TabIndex = 1;
            instrumentCombo.SelectedIndexChanged += new System.EventHandler(this.onInstrumentChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = System.Drawing.SystemColors.ControlText;
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            label1.Size = new System.Drawing.Size(107, 24);
            label1.TabIndex = 6;
            label1.Text = "Instrument Type:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.ForeColor = System.Drawing.SystemColors.ControlText;
            label2.Location = new System.Drawing.Point(3, 27);
            label2.Name = "label2";
            label2.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            label2.Size = new System.Drawing.Size(57, 24);
            label2.TabIndex = 7;
            label2.Text = "Data Set";
            // 
            // procTypeCombo
            // 
            procTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            procTypeCombo.FormattingEnabled = true;
            procTypeCombo.Location = new System.Drawing.Point(116, 30);
            procTypeCombo.Name = "procTypeCombo";
            procTypeCombo.Size = new System.Drawing.Size(162, 21);
            procTypeCombo.TabIndex = 2;
            procTypeCombo.SelectedIndexChanged += new System.EventHandler(this.onProcTypeChange);
            // 
            // cancelBtn
            // 
            cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelBtn.Location = new System.Drawing.Point(291, 8);
            cancelBtn.Margin = new System.Windows.Forms.Padding(3, 8, 10, 8);
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new System.Drawing.Size(75, 23);
            cancelBtn.TabIndex = 2;
            cancelBtn.Text = "&Cancel";
            cancelBtn.UseVisualStyleBackColor = true;
            // 
            // okBtn
            // 
            okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            okBtn.Location = new System.Drawing.Point(210, 8);
            okBtn.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            okBtn.Name = "okBtn";
            okBtn.Size = new System.Drawing.Size(75, 23);
            okBtn.TabIndex = 1;
            okBtn.Text = "&OK";
            okBtn.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(cancelBtn);
            flowLayoutPanel1.Controls.Add(okBtn);
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 319);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(376, 39);
            flowLayoutPanel1.TabIndex = 22;
            flowLayoutPanel1.WrapContents = false;
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.AutoSize = true;
            flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            flowLayoutPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            flowLayoutPanel2.Controls.Add(tableLayoutPanel1);
            flowLayoutPanel2.Controls.Add(signalListBox);
            flowLayoutPanel2.Controls.Add(labelGeometryWarning);
            flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel2.Location = new System.Drawing.Point(11, 56);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size(359, 260);
            flowLayoutPanel2.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(instrumentCombo, 1, 0);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(procTypeCombo, 1, 1);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(281, 54);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // labelGeometryWarning
            // 
            labelGeometryWarning.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelGeometryWarning.AutoSize = true;
            labelGeometryWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelGeometryWarning.Location = new System.Drawing.Point(3, 242);
            labelGeometryWarning.Margin = new System.Windows.Forms.Padding(3);
            labelGeometryWarning.Name = "labelGeometryWarning";
            labelGeometryWarning.Size = new System.Drawing.Size(309, 13);
            labelGeometryWarning.TabIndex = 3;
            labelGeometryWarning.Text = "Signals displayed are relevant to the currently-selected geometry";
            // 
            // panel1
            // 
            panel1.AutoSize = true;
            panel1.BackgroundImage = global::CalroVex.Common.VisualMethodBuilder.Properties.Resources.Header;
            panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(titleHeader);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(376, 50);
            panel1.TabIndex = 20;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            pictureBox1.BackColor = System.Drawing.Color.Transparent;
            pictureBox1.ErrorImage = global::CalroVex.Common.VisualMethodBuilder.Properties.Resources.autopilot_32x32;
            pictureBox1.Image = global::CalroVex.Common.VisualMethodBuilder.Properties.Resources.autopilot_32x32;
            pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            pictureBox1.Location = new System.Drawing.Point(11, 10);
            pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(34, 34);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            // 
            // titleHeader
            // 
            titleHeader.AutoSize = true;
            titleHeader.BackColor = System.Drawing.Color.Transparent;
            titleHeader.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold);
            titleHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            titleHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            titleHeader.Location = new System.Drawing.Point(70, 17);
            titleHeader.Name = "titleHeader";
            titleHeader.Size = new System.Drawing.Size(106, 18);
            titleHeader.TabIndex = 0;
            titleHeader.Text = "Select Signal";
            // 
            // SignalChooser
            // 
            this.AcceptButton = okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = cancelBtn;
            this.ClientSize = new System.Drawing.Size(376, 358);
            this.ControlBox = false;
            this.Controls.Add(panel1);
            this.Controls.Add(flowLayoutPanel2);
            this.Controls.Add(flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignalChooser";
            this.Text = "CalroVex TRIOS";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onFormClosing);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components = null;

        private ListBox signalListBox;
        private ComboBox instrumentCombo;
        private Label label1;
        private Label label2;
        private ComboBox procTypeCombo;
        private Button cancelBtn;
        private Button okBtn;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Label titleHeader;
        private PictureBox pictureBox1;
        private Label labelGeometryWarning;
    }
}
