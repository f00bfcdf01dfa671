/*
 * A WinForms document tab titled Run that hosts the WPF experiment view inside an element host.
 * Its print, preview and page-setup commands all go to a print helper built from the same
 * document.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.InstrumentTriosTma;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.ResultsFile.QSeries
{
    public class UAMercuryExperimentTab : DocTabBase
    {
        private readonly QTmaPrintHelper _printHelper;
        private IContainer components;
        private LifetimeProvidingElementHost elementHost1;
        public UAMercuryExperimentTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Resources.Run;

            Image = Resources.RunView16;

            // InitializeComponent must run first because it creates elementHost1. It also leaves
            // the host's Child null until the view is assigned on the next lines.
            InitializeComponent();
            QTmaResultsExperimentView control = new QTmaResultsExperimentView(doc);
            elementHost1.Child = control;

            // The print helper receives the same document as the hosted view, so both work on the
            // same results.
            _printHelper = new QTmaPrintHelper(doc);
        }

        public override void Print(bool showPrintDialog)
        {
            _printHelper.PrintTest(showPrintDialog);
        }

        public override void PrintPreview()
        {
            _printHelper.PreviewTest();
        }


        /// <summary>
        /// Printing is always offered for this tab.
        /// </summary>
        public override bool CanPrint
        {
            get { return true; }
        }

        public override void PageSetup()
        {
            _printHelper.TestPageSetup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //http://msdn.microsoft.com/en-us/library/system.windows.forms.elementhost.child(v=vs.110).aspx
        private void InitializeComponent()
        {
            this.elementHost1 = new LifetimeProvidingElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // UAMercuryExperimentTab
            // 
            this.AutoSize = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.elementHost1);
            this.Name = "UAMercuryExperimentTab";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
