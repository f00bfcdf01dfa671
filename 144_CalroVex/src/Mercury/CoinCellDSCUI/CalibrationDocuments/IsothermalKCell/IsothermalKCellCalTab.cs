namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    using System;
    using System.Windows.Forms;
    using Utils;
    using General;
    using ThermalResources.Properties;
    using CalroVex.InstrumentGeneralUI;

    /// <summary>
    /// Calibration editing tab for isothermal K Cell
    /// </summary>
    public class IsothermalKCellCalTab : Utils.PrintableDocTabFromStringBase
    {
        // ReSharper disable once InconsistentNaming
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Default ctor
        /// </summary>
        public IsothermalKCellCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            this.Title = Resources.IsothermalCellConstant;

            // The header control and host exist only after InitializeComponent, so they are set up
            // after it.
            InitializeComponent();
            this.triosHeaderControl1.HeaderText = Resources.IsothermalCellConstant;
            this.VisibleChanged += this.OnVisibleChanged;
            // create the WPF control to host
            var view = new IsothermalKCellCalView(doc);  // host control is responsible for his view
            // The tab owns the view; SpecialDispose disposes it and clears the host.
            this.elementHost1.Child = view;
        }
        protected override string PrintString
        {
            get
            {
                var view = this.elementHost1.Child as IsothermalKCellCalView;
                // An empty string is printed when the host holds no view, such as after
                // SpecialDispose.
                return view != null ? view.ViewModel.PrintString : "";
            }
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Helper to create default settings for this view
        /// </summary>
        /// <returns></returns>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new IsothermalKCellCalSettings();
        }

        /// <summary>
        /// Let client manually dispose
        /// </summary>
        public void SpecialDispose(bool disposing)
        {
            // The cast yields null once Child is cleared, so a second call does not dispose the
            // view again.
            var view = this.elementHost1?.Child as IsothermalKCellCalView;
            view?.Dispose();
            this.elementHost1.Child = null;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // Runs only when disposing is true, so the hosted view is released before the base
            // dispose and never touched on the finalizer path.
            if (disposing)
            {
                SpecialDispose(disposing);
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
            this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.elementHost1 = new LifetimeProvidingElementHost();
            this.SuspendLayout();
            // 
            // triosHeaderControl1
            // 
            this.triosHeaderControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.triosHeaderControl1.Location = new System.Drawing.Point(0, 0);
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            this.triosHeaderControl1.Size = new System.Drawing.Size(741, 58);
            this.triosHeaderControl1.TabIndex = 0;
            // 
            // elementHost1
            // 
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 58);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(741, 400);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Child = null;
            // 
            // IsothermalKCellCalTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this.triosHeaderControl1);
            this.Name = "IsothermalKCellCalTab";
            this.Size = new System.Drawing.Size(741, 458);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CalroVex.InstrumentGeneralUI.TriosHeaderControl triosHeaderControl1;
        private LifetimeProvidingElementHost elementHost1;
 

        #endregion
    }
}
