using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Misc.CustomControls;

namespace CalroVex.Misc.CustomControls
{
    partial class AsphaltLabView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public AsphaltLabView()
        {
            FrequencyOfBackgroundUpdate = TimeSpan.FromSeconds(5.0);
            InitializeComponent();
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AsphaltLabView));
            labViewControl1 = new LabViewControl();
            SuspendLayout();
            // 
            // labViewControl1
            // 
            labViewControl1.BackColor = Color.Transparent;
            labViewControl1.BackgroundImage = (Image)resources.GetObject("labViewControl1.BackgroundImage");
            labViewControl1.BackgroundImageLayout = ImageLayout.Center;
            labViewControl1.DoFlash = false;
            labViewControl1.InitialTime = 60U;
            labViewControl1.Location = new Point(0, 0);
            labViewControl1.Minimized = false;
            labViewControl1.Name = "labViewControl1";
            labViewControl1.PromptUser = false;
            labViewControl1.RemainingTime = 45U;
            labViewControl1.Size = new Size(554, 554);
            labViewControl1.TabIndex = 0;
            // 
            // AsphaltLabView
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.Transparent;
            Controls.Add(labViewControl1);
            Name = "AsphaltLabView";
            Size = new Size(557, 557);
            Paint += OnPaint;
            ResumeLayout(false);
        }

        #endregion

        private LabViewControl labViewControl1;
    }
}
