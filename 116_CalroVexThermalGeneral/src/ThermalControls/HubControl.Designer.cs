namespace CalroVex.ThermalGeneral.ThermalControls
{
    partial class HubControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button onButtonAll;
        private System.Windows.Forms.Button offButtonAll;
        private System.Windows.Forms.Button onButton24V;
        private System.Windows.Forms.Button offButton24V;
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HubControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.onButtonAll = new System.Windows.Forms.Button();
            this.offButtonAll = new System.Windows.Forms.Button();
            this.onButton24V = new System.Windows.Forms.Button();
            this.offButton24V = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // onButtonAll
            // 
            resources.ApplyResources(this.onButtonAll, "onButtonAll");
            this.onButtonAll.Name = "onButtonAll";
            this.onButtonAll.UseVisualStyleBackColor = true;
            this.onButtonAll.Click += new System.EventHandler(this.OnButtonOnOffClick);
            // 
            // offButtonAll
            // 
            resources.ApplyResources(this.offButtonAll, "offButtonAll");
            this.offButtonAll.Name = "offButtonAll";
            this.offButtonAll.UseVisualStyleBackColor = true;
            this.offButtonAll.Click += new System.EventHandler(this.OnButtonOnOffClick);
            // 
            // onButton24V
            // 
            resources.ApplyResources(this.onButton24V, "onButton24V");
            this.onButton24V.Name = "onButton24V";
            this.onButton24V.UseVisualStyleBackColor = true;
            this.onButton24V.Click += new System.EventHandler(this.OnButtonOnOffClick);
            // 
            // offButton24V
            // 
            resources.ApplyResources(this.offButton24V, "offButton24V");
            this.offButton24V.Name = "offButton24V";
            this.offButton24V.UseVisualStyleBackColor = true;
            this.offButton24V.Click += new System.EventHandler(this.OnButtonOnOffClick);
            // 
            // HubControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.offButton24V);
            this.Controls.Add(this.onButton24V);
            this.Controls.Add(this.offButtonAll);
            this.Controls.Add(this.onButtonAll);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "HubControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
