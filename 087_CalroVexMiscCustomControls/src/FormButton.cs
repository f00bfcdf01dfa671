using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Reflection;
using CalroVex.Common.RenmeDor;

namespace CalroVex.Misc.CustomControls
{
	[Description("Form Button Control")]
	[Designer("System.Windows.Forms.Design.ButtonDesigner, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class FormButton : System.Windows.Forms.Button 
	{
		public ToolTip BarToolTip = null;
		public FormButton()
		{
			// A tooltip to be showed at the handling request
            BarToolTip = new ToolTip();
		}

		/// <summary>
		/// Release images
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The end-cap bitmaps are created by LoadImages and owned by this control.
			if(imgLeft != null)
				imgLeft.Dispose();
			if(imgLeftUp != null)
				imgLeftUp.Dispose();
			if(imgLeftDown != null)
				imgLeftDown.Dispose();
			if(imgFill != null)
				imgFill.Dispose();
			if(imgRight != null)
				imgRight.Dispose();
			if(disposing)
			{
				if(BarToolTip != null)
					BarToolTip.Dispose();
				if(grayBrush != null)
					grayBrush.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Change cursor when over the button
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs mevent)
		{
			base.OnMouseMove (mevent);
            int buttonOver = IsOverButton();
			this.Cursor = buttonOver > -1 ? Cursors.Hand : Cursors.Arrow;
			
			// Acts only when the hovered slot changes, so FormButtonTip fires once on entering an
			// icon rather than on every move. Leaving the row, or hovering a disabled icon, clears
			// the tooltip text.
			if(lastButtonOver != buttonOver)
			{
				lastButtonOver = buttonOver;
				if (buttonOver != -1 && FormButtonTip != null)
				{
					// Fire event for tooltip
					FormButtonTip(this, new FormButtonClickArgs(buttonOver));
				}
				else
					BarToolTip.SetToolTip(this, "");
			}
		}
		
		/// <summary>
		/// Returns the index of button over in the range 0...NUMBER_OF_ACTION_BUTTONS-1, or -1
		/// </summary>
		private int IsOverButton()
		{
            int buttonOver = -1;
			// Hit-test for the icon row. Each slot is buttonSize + 4 * borderThick wide (24 px
			// with the defaults), and the row ends buttonRightMargin before the right edge. For
			// example, with Width 200 and 3 icons the row starts at 200 - 20 - 72 + 2 = 110, so X
			// = 140 gives (140 - 110) / 24 = slot 1. Slots are counted from the left, so slot n is
			// image n of ActionButtons.
			if(ActionButtons != null && ActionButtons.Images.Count > 0 && this.PointToClient(MousePosition).X >= this.Width - buttonRightMargin - ActionButtons.Images.Count * (buttonSize + 4 * borderThick) + borderThick
				&& this.PointToClient(MousePosition).X < this.Width - buttonRightMargin)
				buttonOver = (this.PointToClient(MousePosition).X - (this.Width - buttonRightMargin - ActionButtons.Images.Count * (buttonSize + 4 * borderThick) + borderThick)) / (buttonSize + 4 * borderThick);
		
			// A disabled slot reports -1, so it gets no hand cursor and no tooltip event.
			if(ActionButtonDisabled.Contains(buttonOver))
				buttonOver = -1;

			return buttonOver;
		}


		#region Public Properties

		private Color hue = Color.Empty;
		/// <summary>
		/// Hue Color of the button image
		/// </summary>
		[Description("Hue Color of the button.")]
		[Category("Appearance")]
		[DefaultValue(null)]
		public Color Hue
		{
			get { return hue; }
			set 
			{ 
				hue = value; 
				LoadImages();
				this.Invalidate();
				this.Update();
			}
		}

		protected bool sizeToLabel = true;
		/// <summary>
		/// Determines whether the button should automatically
		/// size to the label
		/// </summary>
		[Description("Determines whether the button should automatically size to fit the label")]
		[Category("Layout")]
		[DefaultValue(true)]
		public bool SizeToLabel
		{
			get { return sizeToLabel; }
			set 
			{ 
				sizeToLabel = value; 
				// Runs the text-changed path so that switching this on resizes the button at once.
				OnTextChanged(EventArgs.Empty);
			}
		}
		protected bool showExpander = true;
		/// <summary>
		/// Show the expander
		/// </summary>
		[Description("Show the expander button")]
		[Category("Layout")]
		[DefaultValue(true)]
		public bool ShowExpander
		{
			get { return showExpander; }
			set 
			{ 
				showExpander = value; 
				this.Invalidate();
				this.Update();
			}
		}

		protected bool isExpanded = true;
		/// <summary>
		/// The expanded state of the expander
		/// </summary>
		[Description("The expander is expanded state")]
		[Category("Layout")]
		[DefaultValue(true)]
		public bool IsExpanded
		{
			get { return isExpanded; }
			set 
			{ 
				isExpanded = value; 
				this.Invalidate();
				this.Update();
			}
		}

		private ImageList actionButtons;
		/// <summary>
		/// Determines the buttons that appear on the right
		/// side of the bar
		/// </summary>
		[Description("The buttons that appear on the right side of the bar.")]
		[Category("Layout")]
		[DefaultValue(true)]
		public ImageList ActionButtons
		{
			get
			{
				return actionButtons;
			}
			set
			{
				actionButtons = value;
				this.Invalidate();
				this.Update();
			}
		}

        private List<int> ActionButtonDisabled = new List<int>();

		private int buttonSize = 16;
		private int buttonTopMargin = 5;
		private int buttonRightMargin = 20;
		private int borderThick = 2;

		private int lastButtonOver = -1;
        
        private Brush grayBrush = null;

		// Matrix to be used with color matrix filter
		private ColorMatrix matrixGrayScale = new ColorMatrix ( 
			new float[][]{
							 new float[]{0.299f,0.299f,0.299f,0,0}, 
							 new float[]{0.587f,0.587f,0.587f,0,0}, 
							 new float[]{0.114f,0.114f,0.114f,0,0}, 
							 new float[]{0,0,0,1,0}, 
							 new float[]{0,0,0,0,0} 
						 } 
			);
		#endregion

		#region Shared Properties
		protected static int ButtonDefaultWidth = 80;
		protected static int ButtonHeight = 38;
		protected static int ButtonShadowOffset = 12;
		protected static int PulseInterval = 70;
		protected static float PulseGammaMax = 1.8f;
		protected static float PulseGammaMin = .7f;
		protected static float PulseGammaShift = .2f;
		protected static float PulseGammaReductionThreshold = .2f;
		protected static float PulseGammaShiftReduction = .5f;
		#endregion
		
		#region Control methods
		
		public int ActionButtonPressed
		{
			set;
			get;
		}

		/// <summary>
		/// Get the control's default size
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(ButtonDefaultWidth, ButtonHeight);
			}
		}

		/// <summary>
		/// Regular width property
		/// </summary>
		[Description("See also: SizeToLabel")]
		[Category("Layout")]
		[Browsable(true)]
		public new int Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// Form buttons have a fixed height
		/// </summary>
		[Description("Form buttons have a fixed height")]
		[Category("Layout")]
		[Browsable(true)]
		[ReadOnly(true)]
		public new int Height
		{
			// There is no setter, so the property grid shows the height as read-only.
			get
			{
				return base.Height;
			}
		}

		/// <summary>
		/// Initialize images
		/// </summary>
		protected override void OnCreateControl()
		{
			LoadImages();
		}
		#endregion

		#region Events
		public event FormClickHandler FormButtonClick	= null;
		public event FormClickHandler FormButtonTip		= null;
		public delegate void FormClickHandler(object sender, FormButtonClickArgs e);

		/// <summary>
		/// Raise any necessary events when this control 
		/// receives the OnClick event
		/// </summary>
		/// <param name="e">
		/// Event args
		/// </param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			ActionButtonPressed = -1;
			// Uses the same slot arithmetic as IsOverButton. A click on any icon slot, even a
			// disabled one, never toggles IsExpanded. Only clicks outside the icon row toggle it.
			if(ActionButtons != null && ActionButtons.Images.Count > 0 && this.PointToClient(MousePosition).X >= this.Width - buttonRightMargin - ActionButtons.Images.Count * (buttonSize + 4 * borderThick) + borderThick
				&& this.PointToClient(MousePosition).X < this.Width - buttonRightMargin)
				ActionButtonPressed = (this.PointToClient(MousePosition).X - (this.Width - buttonRightMargin - ActionButtons.Images.Count * (buttonSize + 4 * borderThick) + borderThick)) / (buttonSize + 4 * borderThick);
			else
				IsExpanded = !IsExpanded;

			// A click outside the icons raises FormButtonClick with -1 unless -1 is in the
			// disabled list. A click on a disabled icon raises nothing.
			if(FormButtonClick != null && !ActionButtonDisabled.Contains(ActionButtonPressed))
				FormButtonClick(this, new FormButtonClickArgs(ActionButtonPressed));
		}

		/// <summary>
		/// Size to the label width
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if(sizeToLabel)
			{
				LoadImages();
				using (Graphics g = CreateGraphics())
				{
					SizeF stringSize = g.MeasureString(Text, Font);
					// Needs imgLeft and imgRight to be loaded already. The width is the two end
					// caps plus the measured text width.
					Width = imgLeft.Width + (int)stringSize.Width + imgRight.Width;
				}
			}		
			this.Invalidate();
			this.Update();       
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Paint the control
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Clears to the window colour before Draw so no earlier frame shows through.
			g.Clear(SystemColors.Window);
			Draw(g);
		}

		#endregion

		#region Public Methods
		public void DisableActionButtons(int buttonToDisable, bool readOnly)
		{
			// The list never holds duplicates, so the single Remove below is enough to re-enable
			// an icon. Indices are ImageList indices.
			if(readOnly) // make sure we don't add it to the list more than once.
			{
				if(!ActionButtonDisabled.Contains(buttonToDisable))
					ActionButtonDisabled.Add(buttonToDisable);

			}
			else
			{
				if(ActionButtonDisabled.Contains(buttonToDisable))
					ActionButtonDisabled.Remove(buttonToDisable);
			}
			// Force a repaint
			Refresh();
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Load the button images
		/// </summary>
		[Localizable(false)]
		protected virtual void LoadImages()
		{
			// Images load only while imgLeft is null. Later calls, such as those from the Hue
			// setter, keep the same bitmaps, and the hue reaches the drawing only through the
			// background fill.
			if(imgLeft == null)
			{
				Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
				imgLeft			= new Bitmap(thisAssembly.GetManifestResourceStream("CalroVex.Common.ControlViewButton.left.png"));
                imgLeftUp = new Bitmap(thisAssembly.GetManifestResourceStream("CalroVex.Common.ControlViewButton.leftup.png"));
                imgLeftDown		= new Bitmap(thisAssembly.GetManifestResourceStream("CalroVex.Common.ControlViewButton.leftdown.png"));
                imgRight = new Bitmap(thisAssembly.GetManifestResourceStream("CalroVex.Common.ControlViewButton.right.png"));
                imgFill = new Bitmap(thisAssembly.GetManifestResourceStream("CalroVex.Common.ControlViewButton.fill.png"));
			}
		}
		private Image imgLeft;
        private Image imgLeftUp;
        private Image imgLeftDown;
        private Image imgFill;
        private Image imgRight;

        /// <summary>
		/// Draws the entire button
		/// </summary>
		protected virtual void Draw(Graphics g)
		{
			DrawButtonState(g, new ImageAttributes());
			DrawText(g);
		}

		/// <summary>
		/// Draws the button state
		/// </summary>
		protected virtual void DrawButtonState(Graphics g, ImageAttributes ia)
		{
			// Fill background
			using (SolidBrush hueBrush = new SolidBrush(Hue))
				g.FillRectangle(hueBrush, new Rectangle(0,0, Width, Height));

			// Draw left end cap
			g.DrawImage(
                showExpander ? (isExpanded ? imgLeftUp : imgLeftDown) : imgLeft, 
                new Rectangle(0, 0, imgLeft.Width, imgRight.Height), 
                0, 0, 
                imgLeft.Width, imgLeft.Height, 
                GraphicsUnit.Pixel, 
                ia);

			// Draw right end cap
			g.DrawImage(
				imgRight,
				new Rectangle(Width-imgRight.Width, 0, imgRight.Width, imgRight.Height), 
				0, 0, 
				imgRight.Width, imgRight.Height, 
				GraphicsUnit.Pixel, 
				ia);

			// Fill middle
			TextureBrush texture = new TextureBrush(imgFill, new Rectangle(0, 0, imgFill.Width, imgFill.Height), ia);
			texture.WrapMode = WrapMode.Tile;
			g.FillRectangle(
				texture, 
				imgLeft.Width, 
				0,
				Width - (imgLeft.Width + imgRight.Width),
				imgFill.Height);

			// Draw optional buttons
			if(ActionButtons != null && ActionButtons.Images.Count > 0)
			{
				// i counts slots from the right edge, so the image index is Count - 1 - i. This
				// keeps images in list order from left to right, matching the indices from
				// IsOverButton. With the defaults, slot i = 0 has its border at Width - 44, 20 px
				// wide, and its icon at Width - 42, 16 px wide.
				for(int i=0; i<ActionButtons.Images.Count; i++)
				{
					Rectangle border =  new Rectangle(
						Width - buttonRightMargin - (i + 1) * (buttonSize + 4 * borderThick),
						buttonTopMargin - borderThick,
						buttonSize + 2 * borderThick,
						buttonSize + 2 * borderThick);
					if(!ActionButtonDisabled.Contains(ActionButtons.Images.Count - 1 - i))
					{
						g.DrawImage(ActionButtons.Images[ActionButtons.Images.Count - 1 - i], 
									Width - buttonRightMargin - (i + 1) * (buttonSize + 4 * borderThick) + borderThick, 
									buttonTopMargin, 
									buttonSize, 
									buttonSize);
					}
					else
					{
                        // Created once and reused for every disabled slot. It is a
                        // semi-transparent grey (alpha 150) laid under the greyscale icon.
                        if (grayBrush == null)
                            grayBrush = new SolidBrush(Color.FromArgb(150, Color.Gray.R, Color.Gray.G, Color.Gray.B));
                        g.FillRectangle(grayBrush, border);
                        
						ImageAttributes attr = new ImageAttributes();
						attr.SetColorMatrix(matrixGrayScale);
						g.DrawImage(ActionButtons.Images[ActionButtons.Images.Count - 1 - i], 
							new Rectangle(
							Width - buttonRightMargin - (i + 1) * (buttonSize + 4 * borderThick) + borderThick, 
							buttonTopMargin, 
							buttonSize, 
							buttonSize),
							0, 
							0, 
							buttonSize, 
							buttonSize, 
							GraphicsUnit.Pixel,
							attr);
						attr.Dispose();
					}
					DrawRoundRect(g, SystemPens.GrayText, border.X, border.Y, border.Width, border.Height, borderThick);
				}
			}
			// Release resources
			texture.Dispose();
		}


		/// <summary>
		/// Draws a round rectangle with the specific pen
		/// </summary>
		/// <param name="g">G used to Draw</param>
		/// <param name="p">Pen used to Draw</param>
		/// <param name="x">top left x</param>
		/// <param name="y">top left y</param>
		/// <param name="width">draw width</param>
		/// <param name="height">draw height</param>
		/// <param name="radius">the roundness max is 2x</param>
		public void DrawRoundRect(Graphics g, Pen p, float x, float y, float width, float height, float radius)
		{

			GraphicsPath gp = new GraphicsPath();

			// Each corner arc has a diameter of 2 * radius, and the straight edges run between the
			// arcs.
			gp.AddLine(x + radius, y, x + width - (radius * 2), y);//up lft <-> up rgt

			gp.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);

			gp.AddLine(x + width, y + radius, x + width, y + height - (radius * 2));//up rgt <-> down rgt

			gp.AddArc(x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);

			gp.AddLine(x + width - (radius * 2), y + height, x + radius, y + height);//down rgt <-> down lft

			gp.AddArc(x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);

			gp.AddLine(x, y + height - (radius * 2), x, y + radius);//down lft <-> up lft

			gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);

			gp.CloseFigure();

			g.DrawPath(p, gp);

            gp.Dispose();
		}

		/// <summary>
		/// Method used to adjust an image to a hue color
		/// </summary>
		/// <param name="bmpIn">source image</param>
		/// <param name="inColorHue">color whose hue is applied</param>
		/// <returns>the recolored image</returns>
		public Bitmap AdjustBitmapToHueColor(Bitmap bmpIn, Color inColorHue)
		{
			Bitmap bmpOut = new Bitmap(bmpIn.Width, bmpIn.Height);

			for (int y = 0; y < bmpOut.Height; y++)
			{
				for (int x = 0; x < bmpOut.Width; x++)
				{

					Color col = bmpIn.GetPixel(x, y);

					// Output pixels are always opaque, so the alpha of the source pixel is not
					// carried over.
					int max = Math.Max(col.R, Math.Max(col.G, col.B));
					int min = Math.Min(col.R, Math.Min(col.G, col.B));
					bmpOut.SetPixel(x, y, ColorFromHSV(inColorHue.GetHue(), max == 0 ? 0 : 1 - min / (double)max, max / 255.0));

				}
			}

			return bmpOut;
		}

		/// <summary>
		/// Method converts hue satur and value to color
		/// </summary>
		public static Color ColorFromHSV(double hue, double saturation, double value)
		{
			// Hue is in degrees and selects one of six 60-degree sectors. The % 6 maps 360 back to
			// sector 0. Saturation and value are fractions from 0 to 1. For example, (120, 1, 1)
			// gives hi = 2 and f = 0, so the result is (0, 255, 0).
			int hi = Convert.ToInt32(Math.Floor(hue / 60)) % 6;
			double f = hue / 60 - Math.Floor(hue / 60);

			value = value * 255;
			int v = Convert.ToInt32(value);
			int p = Convert.ToInt32(value * (1 - saturation));
			int q = Convert.ToInt32(value * (1 - f * saturation));
			int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));

			Color color = Color.Empty;

			if (hi == 0)
				color = Color.FromArgb(255, v, t, p);
			else if (hi == 1)
				color = Color.FromArgb(255, q, v, p);
			else if (hi == 2)
				color = Color.FromArgb(255, p, v, t);
			else if (hi == 3)
				color = Color.FromArgb(255, p, q, v);
			else if (hi == 4)
				color = Color.FromArgb(255, t, p, v);
			else
				color = Color.FromArgb(255, v, p, q);

			return color;
		}

		/// <summary>
		/// Draw string using font and color and resizing properly
		/// </summary>
		protected virtual void DrawText(Graphics g)
		{
			// The bottom ButtonShadowOffset pixels are excluded, so with the default height of 38
			// the caption is centred within the top 26 pixels.
			RectangleF textBounds = new RectangleF(imgLeft.Width, 0, Width-imgLeft.Width,Height - ButtonShadowOffset);

			int yOffset=1;
			// Do text (left aligned and vertically centered)
			StringFormat sf = new StringFormat();
			sf.Alignment		= StringAlignment.Near;
			sf.LineAlignment	= StringAlignment.Center;

			// Shadow Text	
			textBounds.Offset(0,yOffset);
			System.Drawing.SolidBrush darkBrush = new SolidBrush(System.Drawing.Color.Gray);
			g.DrawString(
				Text, 
				Font,
				darkBrush, 
				textBounds, 
				sf);
			darkBrush.Dispose();

			// Text
			textBounds.Offset(0,-yOffset);
			System.Drawing.SolidBrush brushForBackground = new SolidBrush(this.ForeColor);
			g.DrawString(
				Text, 
				Font, 
				brushForBackground, 
				textBounds, 
				sf);
			brushForBackground.Dispose();
		}

		/// <summary>
		/// Indicates whether the control is being used in the
		/// designer.
		/// </summary>
		protected virtual bool DesignModeDetected()
		{
			// Returns true only when a designer host service is available.
			return (IDesignerHost)GetService(typeof(IDesignerHost)) != null;
		}
		#endregion
	}
}
