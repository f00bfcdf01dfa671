/*
 * WinForms document tab that shows Curie calibration results by hosting a WPF CurieCalView inside
 * an element host, under a header control. The constructor builds the controls first. It then
 * creates the view from the document and copies its view model's title into the header. Printing
 * reads its text from that same hosted view model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal
{
    public class CurieCalTab : PrintableDocTabFromStringBase
    {
        private IContainer components;
        private TriosHeaderControl triosHeaderControl1;
        private LifetimeProvidingElementHost elementHost1;

        public CurieCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Resources.CalibrationResultsTabName;
            // Must run before the next lines, because it creates the header and host controls that
            // they assign to.
            InitializeComponent();
            VisibleChanged += onVisibleChng;
            CurieCalView curieCalView = new CurieCalView(doc);
            this.triosHeaderControl1.HeaderText = curieCalView.ViewModel.Title;
            this.elementHost1.Child = curieCalView;
        }

        /// <summary>
        /// Falls back to an empty string when the host does not hold a CurieCalView.
        /// </summary>
        protected override string PrintString =>
            !(this.elementHost1.Child is CurieCalView child)
                ? ""
                : child.ViewModel.PrintString;

        private void onVisibleChng(object sender, EventArgs e)
        {
        }

        public static IAppViewSettings CreateDefaultViewSettings() => new TgaCurieCalSettings();

        public void SpecialDispose(bool disposing)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            SpecialDispose(disposing);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resourceManager =
                new ComponentResourceManager(typeof(CurieCalTab));
            this.triosHeaderControl1 = new TriosHeaderControl();
            this.elementHost1 = new LifetimeProvidingElementHost();
            SuspendLayout();
            resourceManager.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
            this.triosHeaderControl1.HeaderImage = (Image) resourceManager.GetObject("triosHeaderControl1.HeaderImage");
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            resourceManager.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.BackColor = SystemColors.Window;
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            resourceManager.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            Controls.Add((Control) this.elementHost1);
            Controls.Add((Control) this.triosHeaderControl1);
            Name = nameof(CurieCalTab);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
