/*
 * A printable tab whose scrollable area is sized through ContentSize, which sets AutoScrollMinSize
 * so that scroll bars appear when the visible area is smaller. It turns off page setup and passes
 * an empty string to the base text printing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CalroVex.Utils
{
    /// <summary>
    /// User control class providing a scrollable client rectangle with data context-bound header properties. 
    /// </summary>
    public class ScrollPrintDocTab : PrintableDocTabFromStringBase
    {
        private IContainer components = null;

        public ScrollPrintDocTab(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
            InitializeComponent();
        }

        public Size ContentSize { get { return this.AutoScrollMinSize; } set { this.AutoScrollMinSize = value; } }

        public override bool CanPageSetup { get { return false; } }

        protected override string PrintString { get { return string.Empty; } }

        /// <summary>
        /// Disposes the designer components before the base releases the print font.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScrollPrintDocTab));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ScrollPrintDocTab";
            this.ResumeLayout(false);
        }
    }
}
