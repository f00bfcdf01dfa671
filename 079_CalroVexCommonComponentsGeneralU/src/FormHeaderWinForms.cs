/*
 * Builds a header strip for forms. A panel with a stretched background image holds a picture box
 * and a label, and callers set their image and text through the Image and Label properties. The
 * constructor must create the child controls first, because both properties read and write those
 * controls directly.
 */
using System.Windows.Forms;
using System.Drawing;


namespace CalroVex.CommonComponents.GeneralUI
{
	public class FormHeaderWinForms : UserControl
	{
        public FormHeaderWinForms()
        {
            InitializeComponent();
            // Keeps focus from landing on the header when the user tabs through the form.
            this.TabStop = false;

        }

        #region Public properties

        public string Label 
        { 
            get
            {
                // Reads straight from the label, so it returns the designer's placeholder text
                // until a value is set.
                return labelHeader.Text;
            }

            set
            {
                labelHeader.Text = value;
            }
        }

        public Image Image 
        { 
            get
            {
                return pictureHeader.Image;
            }

            set
            {
                pictureHeader.Image = value;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureHeader;
		private System.Windows.Forms.Label labelHeader;
        #endregion
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHeaderWinForms));
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureHeader = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();

			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.panel1.BackColor = SystemColors.Window;
			this.panel1.BackgroundImage = global::CalroVex.CommonComponents.GeneralUI.Properties.Resources.Header;
			this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
			this.panel1.Controls.Add(this.pictureHeader);
			this.panel1.Controls.Add(this.labelHeader);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(639, 44);
			this.panel1.TabIndex = 3;
			// 
			// pictureHeader
			// 
			this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
			this.pictureHeader.Image = ((System.Drawing.Image)(resources.GetObject("pictureHeader.Image")));
			this.pictureHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pictureHeader.Location = new System.Drawing.Point(16, 5);
			this.pictureHeader.Name = "pictureHeader";
			this.pictureHeader.Size = new System.Drawing.Size(34, 34);
			this.pictureHeader.TabIndex = 2;
			this.pictureHeader.TabStop = false;
			// 
			// labelHeader
			// 
			this.labelHeader.AutoSize = true;
			this.labelHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12);
			this.labelHeader.ForeColor = SystemColors.HotTrack;
			this.labelHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelHeader.Location = new System.Drawing.Point(75, 12);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(64, 20);
			this.labelHeader.TabIndex = 3;
			this.labelHeader.Text = "[[Label]]";
		
			// 
			// FormHeaderWinForms
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Name = "FormHeaderWinForms";
			this.Size = new System.Drawing.Size(639, 44);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
