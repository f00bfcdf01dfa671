using System.ComponentModel;
using CalroVex.InstrumentGeneralUI;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration
{
    /// <summary>
    /// Windows Forms tab hosting the WPF humidity verification view, with printing passed to its
    /// view model.
    /// </summary>
    public class HumidityCalTab : PrintableDocTabFromStringBase
    {
        private IContainer components;
        private CalroVex.InstrumentGeneralUI.TriosHeaderControl triosHeaderControl1;
        private CalroVex.Utils.LifetimeProvidingElementHost elementHost1;

        public HumidityCalTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            Title = Resources.CalibrationResultsTabName;
            InitializeComponent();
            var calCalView = new HumidityCalView(doc);
            // The header text is taken from the view model, which is built along with the view.
            triosHeaderControl1.HeaderText = calCalView.ViewModel.Title;
            elementHost1.Child = calCalView;
        }

        protected override string PrintString
        {
            get
            {
                var humCalView = elementHost1.Child as HumidityCalView;
                if (humCalView != null)
                {
                    return humCalView.ViewModel.PrintString;
                }
                // Once the host child is cleared by disposal, printing yields empty text.
                return "";
            }
        }

        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new HumidityCalSettings();
        }

        //Task 27044 - Supporting method to container dispose.
        public void SpecialDispose(bool disposing)
        {
            ((HumidityCalView)elementHost1.Child).Dispose();
            // The child is detached before the host is disposed; afterwards elementHost1 is null,
            // so Dispose calls this only while the host is still present.
            elementHost1.Child = null;
            elementHost1.Dispose();
            elementHost1.Parent = null;
            elementHost1 = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs only when disposing is true and the host is still present, so the finalizer
            // path never touches the managed hosted view and a second Dispose does nothing here.
            if (disposing && elementHost1 != null)
            {
                SpecialDispose(disposing);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HumidityCalTab));
            this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
            this.SuspendLayout();
            // 
            // triosHeaderControl1
            // 
            resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
            this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // HumidityCalTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this.triosHeaderControl1);
            this.Name = "HumidityCalTab";
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion
    }
}
