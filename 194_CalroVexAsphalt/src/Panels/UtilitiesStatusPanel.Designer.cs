using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Asphalt.Properties;

namespace CalroVex.Asphalt.Panels
{
    partial class UtilitiesStatusPanel
    {
        private IContainer components = null;

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UtilitiesStatusPanel));
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.noButton = new AsphaltAdd.CustomButton();
            this.continueButton = new AsphaltAdd.CustomButton();
            this.cancelButton = new AsphaltAdd.CustomButton();
            this.yesButton = new AsphaltAdd.CustomButton();
            this.imagePanel = new System.Windows.Forms.Panel();
            this.animatedPNGBox = new CalroVex.Utils.AnimatedPNGBox();
            this.promptPanel = new System.Windows.Forms.Panel();
            this.promptLabel = new System.Windows.Forms.Label();
            this.labViewControl1 = new CalroVex.Misc.CustomControls.LabViewControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.imagePanel.SuspendLayout();
            this.promptPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.imagePanel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.promptPanel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.noButton);
            this.buttonsPanel.Controls.Add(this.continueButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.yesButton);
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // noButton
            // 
            resources.ApplyResources(this.noButton, "noButton");
            this.noButton.BackColor = System.Drawing.Color.Transparent;
            this.noButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.noButton.FlatAppearance.BorderSize = 0;
            this.noButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.noButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.noButton.ForeColor = System.Drawing.Color.White;
            this.noButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.noButton.Name = "noButton";
            this.noButton.UseVisualStyleBackColor = false;
            // 
            // continueButton
            // 
            resources.ApplyResources(this.continueButton, "continueButton");
            this.continueButton.BackColor = System.Drawing.Color.Transparent;
            this.continueButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.continueButton.FlatAppearance.BorderSize = 0;
            this.continueButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.continueButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.continueButton.ForeColor = System.Drawing.Color.White;
            this.continueButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.continueButton.Name = "continueButton";
            this.continueButton.UseVisualStyleBackColor = false;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.cancelButton.FlatAppearance.BorderSize = 0;
            this.cancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.cancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.cancelButton.ForeColor = System.Drawing.Color.White;
            this.cancelButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = false;
            // 
            // yesButton
            // 
            resources.ApplyResources(this.yesButton, "yesButton");
            this.yesButton.BackColor = System.Drawing.Color.Transparent;
            this.yesButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.yesButton.FlatAppearance.BorderSize = 0;
            this.yesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.yesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.yesButton.ForeColor = System.Drawing.Color.White;
            this.yesButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.yesButton.Name = "yesButton";
            this.yesButton.UseVisualStyleBackColor = false;
            // 
            // imagePanel
            // 
            resources.ApplyResources(this.imagePanel, "imagePanel");
            this.imagePanel.Controls.Add(this.animatedPNGBox);
            this.imagePanel.Name = "imagePanel";
            // 
            // animatedPNGBox
            // 
            resources.ApplyResources(this.animatedPNGBox, "animatedPNGBox");
            this.animatedPNGBox.Name = "animatedPNGBox";
            // 
            // promptPanel
            // 
            resources.ApplyResources(this.promptPanel, "promptPanel");
            this.promptPanel.Controls.Add(this.promptLabel);
            this.promptPanel.Name = "promptPanel";
            // 
            // promptLabel
            // 
            resources.ApplyResources(this.promptLabel, "promptLabel");
            this.promptLabel.Name = "promptLabel";
            // 
            // labViewControl1
            // 
            resources.ApplyResources(this.labViewControl1, "labViewControl1");
            this.labViewControl1.DoFlash = false;
            this.labViewControl1.InitialTime = ((uint)(60u));
            this.labViewControl1.Minimized = false;
            this.labViewControl1.Name = "labViewControl1";
            this.labViewControl1.PromptUser = false;
            this.labViewControl1.RemainingTime = ((uint)(45u));
            // 
            // UtilitiesStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "UtilitiesStatusPanel";
            this.Load += new System.EventHandler(this.UtilitiesStatusPanelLoad);
            this.SizeChanged += new System.EventHandler(this.PanelSizeChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.imagePanel.ResumeLayout(false);
            this.promptPanel.ResumeLayout(false);
            this.promptPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private CalroVex.Utils.AnimatedPNGBox animatedPNGBox;
        private Panel buttonsPanel;
        private Panel imagePanel;
        private Panel promptPanel;
        private AsphaltAdd.CustomButton yesButton;
        private AsphaltAdd.CustomButton noButton;
        private AsphaltAdd.CustomButton continueButton;
        private AsphaltAdd.CustomButton cancelButton;
        private Label promptLabel;
        private CalroVex.Misc.CustomControls.LabViewControl labViewControl1;
    }
}
