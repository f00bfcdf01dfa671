/*
 * Arranges child controls in centered rows whenever the panel is resized. All children are sized
 * from the first one, and tab order follows their order in Controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    public class ButtonGridPanel : Panel
    {
        #region Public Methods

        public ButtonGridPanel()
        {
            // Defaults are three per row and 5 px padding.
            NumberOfElementPerLine = 3;
            ElementPadding = 5;
        }
        
        [Category("Appearance")]
		[Description("The number of Buttons per row for centering.")]
        public Int32 NumberOfElementPerLine { get; set; }

        [Category("Appearance")]
		[Description("Padding for the buttons.")]
        public Int32 ElementPadding { get; set; }


        /// <summary>
        /// Worked example with 100 px buttons, 3 per row and padding 5: xWidth = 300 + (15 - 1) =
        /// 314. In a 400 px panel, startX = 43, so buttons go at 43, 148 and 253, and the row wraps
        /// once X reaches 358.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (this.Controls.Count > 0)
            {
                //the width and height should be same cross all buttons
                Size buttonSize = this.Controls[0].Size;

                //calculate x
                Int32 xWidth = (buttonSize.Width*NumberOfElementPerLine)+(ElementPadding*NumberOfElementPerLine-1);
                // Clamped at 0 so a narrow panel starts at the left edge instead of a negative X.
                Int32 startX = Math.Max((this.Size.Width - xWidth)/2, 0);

                //starting point
                Point currentLocation = new Point(startX, ElementPadding);
                for (Int32 i=0; i < this.Controls.Count; i++)
                {
                    Control button = this.Controls[i];
                    button.Location = currentLocation;
                    // Tab order is reassigned to match the Controls order on every resize.
                    button.TabIndex = i;

                    currentLocation.X += buttonSize.Width+ElementPadding;
                    //need to move y position to next line
                    if (currentLocation.X > (startX + xWidth))
                        currentLocation = new Point(startX, currentLocation.Y + buttonSize.Height + ElementPadding);
                }
            }
        }

        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ButtonGridPanel
            // 
            this.ResumeLayout(false);

        }
    }
}
