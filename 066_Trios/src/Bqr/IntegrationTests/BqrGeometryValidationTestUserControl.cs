/*
 * Bench-test panel with a fixed message label and one large button. The button's click handler
 * re-raises the click as SelectDifferentMethod, so the host learns of the choice without touching
 * the button. InitializeComponent creates both controls, styles them, wires the click and adds
 * them between SuspendLayout and ResumeLayout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Trios.Bqr.IntegrationTests
{
    /// <summary>
    /// Bench-test panel shown when the selected method's geometry is not the one installed: it
    /// asks for the method's geometry to be installed, or for a different method.
    /// </summary>
    public class BqrGeometryValidationTestUserControl : UserControl
    {
        #region Event(s)

        /// <summary>
        /// Raised with this control as sender and empty arguments; with no subscriber the click
        /// does nothing.
        /// </summary>
        public event EventHandler SelectDifferentMethod;

        #endregion


        #region Field(s)

        private Label lblGeometry;
        private Button btnSelectDifferentMethod;

        #endregion


        #region Ctor(s)

        public BqrGeometryValidationTestUserControl()
        {
            InitializeComponent();
        }

        #endregion


        #region Private Method(s)

        private void btnMethodList_Click(object sender, EventArgs e)
        {
            // Lets the host panel switch to another method.
            this.SelectDifferentMethod?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.lblGeometry = new System.Windows.Forms.Label();
            this.btnSelectDifferentMethod = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblGeometry
            // 
            this.lblGeometry.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGeometry.Location = new System.Drawing.Point(45, 140);
            this.lblGeometry.Name = "lblGeometry";
            this.lblGeometry.Size = new System.Drawing.Size(552, 60);
            this.lblGeometry.TabIndex = 1;
            this.lblGeometry.Text = "The installed geometry does not match the method. Install the method's geometry.";
            // 
            // btnSelectDifferentMethod
            // 
            this.btnSelectDifferentMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectDifferentMethod.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnSelectDifferentMethod.Location = new System.Drawing.Point(45, 21);
            this.btnSelectDifferentMethod.Name = "btnSelectDifferentMethod";
            this.btnSelectDifferentMethod.Size = new System.Drawing.Size(552, 102);
            this.btnSelectDifferentMethod.TabIndex = 0;
            this.btnSelectDifferentMethod.Text = "Select Different Method";
            this.btnSelectDifferentMethod.UseVisualStyleBackColor = true;
            this.btnSelectDifferentMethod.Click += new System.EventHandler(this.btnMethodList_Click);
            // 
            // BqrGeometryValidationTestUserControl
            // 
            this.Controls.Add(this.lblGeometry);
            this.Controls.Add(this.btnSelectDifferentMethod);
            this.Name = "BqrGeometryValidationTestUserControl";
            this.Size = new System.Drawing.Size(650, 400);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
