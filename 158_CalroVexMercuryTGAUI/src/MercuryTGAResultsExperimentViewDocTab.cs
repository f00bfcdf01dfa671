using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.Mercury.General;
using CalroVex.Mercury.TGAUI.ResultsFile;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI
{
    /// <summary>
    /// Creates an experiment tab for the Mercury Tga, hosting the WPF experiment view.
    /// </summary>
    public class MercuryTGAResultsExperimentViewDocTab : DocTabBase
    {
        #region Fields

        /// <summary>
        /// Declared as the base type but always built as a MercuryTgaPrintHelper, the same helper
        /// the view model supplies for sample text.
        /// </summary>
        private readonly MercuryPrintHelper _printHelper;
        private System.ComponentModel.IContainer components;
        private CalroVex.Utils.LifetimeProvidingElementHost elementHost1;

        #endregion

        #region Ctor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="settings"></param>
        public MercuryTGAResultsExperimentViewDocTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            // Title and image of the run page tab.
            Title = Resources.Run;
            // Must run before elementHost1 is used; InitializeComponent creates it with no child.
            Image = Resources.RunView16;
   
            // This is necessary since this control has two parts, a Windows Forms
            // control and one or more WPF controls hosted in the windows forms control.
            InitializeComponent();

            // The WPF view builds its own view model from the same doc.
            MercuryTGAResultsExperimentView r = new MercuryTGAResultsExperimentView(doc);

            // The Windows Forms host owns the WPF view from here on.
            elementHost1.Child = r;

            _printHelper = new MercuryTgaPrintHelper(doc);
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public override void Print(bool showPrintDialog)
        {
            _printHelper.PrintTest(showPrintDialog);
        }

        /// <inheritdoc />
        public override void PrintPreview()
        {
            _printHelper.PreviewTest();
        }

        /// <inheritdoc />
        public override bool CanPrint => _printHelper.GetCurrentTest();

        /// <inheritdoc />
        public override void PageSetup()
        {
            _printHelper.TestPageSetup();
        }

        #endregion

        #region Component Designer code

        /// <summary>
        /// components is never created in InitializeComponent here, so only the base dispose does
        /// work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.TabIndex = 2;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // MercuryDSCResultsExperimentViewDocTab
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
            this.Name = "MercuryDSCResultsExperimentViewDocTab";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
