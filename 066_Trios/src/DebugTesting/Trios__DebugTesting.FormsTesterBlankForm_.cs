using System.Windows.Forms;

namespace Trios.DebugTesting
{
    /// <summary>
    /// Form with no controls of its own that sizes itself to its content.
    /// </summary>
    public class FormsTesterBlankForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormsTesterBlankForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Child components are released only on an explicit Dispose, not from finalization.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs in both cases so the form's own resources are always released.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormsTesterBlankForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "FormsTesterBlankForm";
            this.Text = "FormsTesterBlankForm";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
