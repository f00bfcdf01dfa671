namespace CalroVex.AppCommonContainerUI
{
    public class AppNavigationHistoryView : System.Windows.Forms.Form
    {
        private CalroVex.Utils.AppDocBase _document;
        System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private CalroVex.Utils.LifetimeProvidingElementHost elementHost1;
        private CalroVex.Utils.LifetimeProvidingElementHost elementHost2;
        private System.Windows.Forms.ToolStrip toolStrip1;

        private CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument;
        
        /// <summary>
        /// Gets and sets the instrument object.
        /// </summary>
        public CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument Instrument
        {
            get { return instrument; }
            set { instrument = value; }
        }

        /// <summary>
        /// Form constructor
        /// </summary>
        /// <param name="child">The WPF Element.</param>
        /// <param name="toolStripChild">The WPF ToolStrip Element.</param>
        public AppNavigationHistoryView(System.Windows.UIElement child, System.Windows.UIElement toolStripChild)
        {
            InitializeComponent();

            this.SetTopLevel(false);  // Need to call this to avoid a run-time exception.

            this.elementHost1.Child = child;
            this.elementHost2.Child = toolStripChild;
        }

        /// <summary>
        /// The Toolstrip
        /// </summary>
        public object ToolStrip
        {
            get { return toolStrip1; }
        }

        /// <summary>
        /// The Panel
        /// </summary>
        public System.Windows.Forms.Panel Panel
        {
            get { return panel1; }
        }
        

        /// <summary>
        /// The Form's OnLoad handler callback.
        /// </summary>
        public void OnFormLoad(object sender, System.EventArgs e)
        {
            if (_document == null)
            {
                _document = new CalroVex.AppCommonContainer.AppHistoryDoc(Instrument);
                _document.FileName = "MercuryHistory";
                _document.DisplayName = CalroVex.ThermalResources.Properties.Resources.HistoryTitleUnformatted;

            }

            if (_document != null)
                (CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp).ActiveDoc = _document;
        }

        /// <summary>
        /// UI's Dispose method.
        /// </summary>
        /// <param name="disposing">Indicates if the resources should be deleted.</param>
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
            elementHost2 = new CalroVex.Utils.LifetimeProvidingElementHost();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.elementHost1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(284, 408);
            this.panel1.TabIndex = 2;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(284, 408);
            this.elementHost1.TabIndex = 3;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // elementHost2
            // 
            elementHost2.Location = new System.Drawing.Point(0, -3);
            elementHost2.Name = "elementHost2";
            elementHost2.Size = new System.Drawing.Size(284, 33);
            elementHost2.TabIndex = 3;
            elementHost2.Text = "elementHost2";
            elementHost2.Child = null;
            //
            // toolStrip1
            //
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(284, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // AppNavigationHistoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(284, 408);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(elementHost2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MercuryNavigationHistoryView";
            this.Text = "MercuryNavigationHistoryView";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
