/*
 * Shows a non-modal dialog while the DMA instrument's encoder calibration runs, and closes it by
 * itself when the encoder state reaches zero. ShowDmaReboot creates the form and shows it over the
 * main window. Load subscribes to the instrument's encoder calibration state value, and FormClosed
 * removes that subscription, so the handler is live only while the form is open. The close button
 * closes the form by hand.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Utils = CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    public class DMAEncoderCheckForm : Form  
    {
        private AresG2Instrument dma;
        private Object lockObj = new object();
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label summaryLbl;
        private System.Windows.Forms.Button closeBtn;

     
        public static bool ShowDmaReboot(IInstrument instr)
        {
            try
            {
                // Static function to be used instead of calling this form directly.
                AresG2Instrument dma = instr as AresG2Instrument;
                DMAEncoderCheckForm tc= new DMAEncoderCheckForm(dma);
                // Show returns at once, so this method does not wait for the encoder to finish.
                tc.Show(Utils.MainApp.App.MainForm);
            }
            catch (TartDBExeception tde)
            {
                // Only TartDBExeception is caught here; its database result code and message are
                // combined and reported at error level, while other exceptions pass to the caller.
                string sMsg = "ShowDmaReboot" + tde.DBResult.ToString() + " msg: "+ tde.Message;
                Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)29998, sMsg, tde, false);
            }
            
            // Returns true whenever no other exception escapes, including after a caught database
            // error.
            return true;
        }

        public DMAEncoderCheckForm()
        {
            InitializeComponent();
        }

        public DMAEncoderCheckForm(AresG2Instrument dma)
        {
            this.dma = dma;
            InitializeComponent();
        }


        private void onFormLoad(object sender, EventArgs e)
        {
            dma.SuperTart.TartDic[TocDef.eTLI_ENCODER_CALIBRATION_STATE].OnValueChanged += new TartValue.ValueChanged(onEncoderCalStateChng);
        }

        private void onFormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing a newly built delegate works because delegates with the same target and
            // method compare equal.
            dma.SuperTart.TartDic[TocDef.eTLI_ENCODER_CALIBRATION_STATE].OnValueChanged -= new TartValue.ValueChanged(onEncoderCalStateChng);
        }

        private delegate void onCloseDelegate();

        /// <summary>
        /// Look at the eTLI_ENCODER_CALIBRATION_STATE state when its value changes and close the form if the 
        /// reboot is done.
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        private void onEncoderCalStateChng(ITartWrap tw, TocDef tdChng)
        {
           // Reads the value again from the dictionary through GetTV rather than relying on the
           // change arguments.
           int encoderState = ((SuperValue)dma.SuperTart.TartDic.GetTV(TocDef.eTLI_ENCODER_CALIBRATION_STATE)).GetInt();
            // Any other state leaves the form open until the next change or a click on the close
            // button.
            if (encoderState == 0) // Encoder is ready
            {
                // Close is posted through BeginInvokeForUI so that it runs on the UI thread
                // whatever thread raised the change; closing then raises FormClosed, which
                // unsubscribes this handler.
                Utils.MainApp.App.BeginInvokeForUI(new onCloseDelegate(Close));
            }
        
        }

        /// <summary>
        /// Close the form when the close button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onCloseMe(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMAEncoderCheckForm));
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.closeBtn = new System.Windows.Forms.Button();
            this.summaryLbl = new System.Windows.Forms.Label();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.summaryLbl);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // closeBtn
            // 
            resources.ApplyResources(this.closeBtn, "closeBtn");
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new System.EventHandler(this.onCloseMe);
            // 
            // summaryLbl
            // 
            resources.ApplyResources(this.summaryLbl, "summaryLbl");
            this.summaryLbl.Name = "summaryLbl";
            // 
            // DMAEncoderCheckForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DMAEncoderCheckForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.onFormClosed);
            this.Load += new System.EventHandler(this.onFormLoad);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
