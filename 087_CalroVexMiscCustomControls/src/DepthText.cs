/*
 * Wraps a single UltraLabel whose text is exposed as TitleText. The label's Paint handler, wired
 * in InitializeComponent, draws the text again, centered and offset 2 px right and down in
 * WindowText color, over the label's own rendering.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using CalroVex.Misc.CustomControls.Properties;
using Infragistics.Win;

namespace CalroVex.Misc.CustomControls
{
    public partial class DepthText : UserControl
    {
        #region Public Methods

        public DepthText()
        {
            this.InitializeComponent();
        }

        [Localizable(true)]
        public String TitleText
        {
            get { return this.ultraLabel.Text; }
            set { this.ultraLabel.Text = value; }
        }

        /// <summary>
        /// Exposes the inner label itself so callers can change its appearance directly.
        /// </summary>
        public UltraLabel UltraLabel
        {
            get { return this.ultraLabel; }
        }

        private void OnPaintBar(Object sender, PaintEventArgs e)
        {
            // Ignores senders that are not UltraLabel.
            if (sender is UltraLabel)
            {
                UltraLabel ultraLabel = (UltraLabel)sender;
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    // The rectangle keeps the client size but shifts 2 px, so the drawn copy can
                    // clip by 2 px at the right and bottom.
                    e.Graphics.DrawString(ultraLabel.Text, ultraLabel.Font, SystemBrushes.WindowText,
                                          new RectangleF(ultraLabel.ClientRectangle.X+2, ultraLabel.ClientRectangle.Y+2, ultraLabel.ClientRectangle.Width, ultraLabel.ClientRectangle.Height), sf);
                }
            }
        }
        #endregion
    }
}
