using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.Bqr.IntegrationTests
{
    public class BqrTriosOrTouchscreenModeUserControl : UserControl
    {
        private Button btnTriosMode;
        private Button btnTouchscreenMode;
        private Label label1;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public BqrTriosOrTouchscreenModeUserControl()
        {
            InitializeComponent();
            if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
            {
                btnTouchscreenMode.Visible = true;
                btnTriosMode.Visible = false;
            }
            else
            {
                btnTouchscreenMode.Visible = false;
                btnTriosMode.Visible = true;
            }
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnTriosMode = new Button();
            btnTouchscreenMode = new Button();
            label1 = new Label();
            SuspendLayout();
            //
            // btnTriosMode
            //
            btnTriosMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnTriosMode.Location = new System.Drawing.Point(78, 206);
            btnTriosMode.Name = "btnTriosMode";
            btnTriosMode.Size = new System.Drawing.Size(243, 178);
            btnTriosMode.TabIndex = 0;
            btnTriosMode.Text = "TRIOS";
            btnTriosMode.UseVisualStyleBackColor = true;
            btnTriosMode.Click += new System.EventHandler(btnTriosMode_Click);
            //
            // btnTouchscreenMode
            //
            btnTouchscreenMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnTouchscreenMode.Location = new System.Drawing.Point(384, 206);
            btnTouchscreenMode.Name = "btnTouchscreenMode";
            btnTouchscreenMode.Size = new System.Drawing.Size(243, 178);
            btnTouchscreenMode.TabIndex = 1;
            btnTouchscreenMode.Text = "Touchscreen";
            btnTouchscreenMode.UseVisualStyleBackColor = true;
            btnTouchscreenMode.Click += new System.EventHandler(btnTouchscreenMode_Click);
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(83, 155);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(184, 26);
            label1.TabIndex = 2;
            label1.Text = "Change Mode To:";
            //
            // BqrTriosOrTouchscreenModeUserControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label1);
            Controls.Add(btnTouchscreenMode);
            Controls.Add(btnTriosMode);
            Name = "BqrTriosOrTouchscreenModeUserControl";
            Size = new System.Drawing.Size(842, 664);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private void btnTriosMode_Click(object sender, System.EventArgs e)
        {
            ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
            btnTouchscreenMode.Visible = true;
            btnTriosMode.Visible = false;
        }

        private void btnTouchscreenMode_Click(object sender, System.EventArgs e)
        {
            ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
            btnTouchscreenMode.Visible = false;
            btnTriosMode.Visible = true;
        }
    }
}
