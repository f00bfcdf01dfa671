using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Asphalt.Panels
{
	/// <summary>
	/// Base of the calibration menus: a row of image buttons, each choosing a calibration type, and
	/// a Back button. Choosing a button hands the type to the calibrate handler, which shows the
	/// next panel; Back returns to the previous panel. While the menu is shown, the form's marquee
	/// and watermark show the menu's own text and image.
	/// </summary>
	public class CalibrateMenuTemplatePanel : UserControl
	{
		private readonly AsphaltCalibrate _handler;
		private readonly FlowLayoutPanel _buttonsPanel;
		private readonly Button _backButton;
		private readonly Dictionary<int, Button> _buttons = new Dictionary<int, Button>();
		private bool _shown;

		public CalibrateMenuTemplatePanel(AsphaltCalibrationType calibrationType, AsphaltCalibrate handler)
		{
			CalibrationType = calibrationType;
			_handler = handler;

			Dock = DockStyle.Fill;
			_buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true, AutoScroll = true };
			_backButton = new Button { Text = "Back", Dock = DockStyle.Bottom, Height = 40 };
			_backButton.Click += OnBackClick;
			Controls.Add(_buttonsPanel);
			Controls.Add(_backButton);
			VisibleChanged += OnVisibleChanged;
		}

		/// <summary>
		/// The calibration type this menu was made for.
		/// </summary>
		public AsphaltCalibrationType CalibrationType { get; private set; }

		public bool BackButtonVisible
		{
			get { return _backButton.Visible; }
			set { _backButton.Visible = value; }
		}

		/// <summary>
		/// The marquee text shown while this menu is shown.
		/// </summary>
		public string MarqueeText { get; set; }

		/// <summary>
		/// The watermark image shown while this menu is shown; null for none.
		/// </summary>
		public Image WatermarkImage { get; set; }

		/// <summary>
		/// The watermark text shown while this menu is shown; null for none.
		/// </summary>
		public string WatermarkLabel { get; set; }

		/// <summary>
		/// Puts a button in menu slot <paramref name="slot"/> (slots are shown in order) that
		/// selects <paramref name="calibrationType"/>; the hover image is shown while the mouse is
		/// over it.
		/// </summary>
		protected void SetButton(int slot, string text, AsphaltCalibrationType calibrationType, Image image, Image hoverImage)
		{
			Button button;
			if (!_buttons.TryGetValue(slot, out button))
			{
				button = new Button
				{
					Size = new Size(160, 160),
					TextImageRelation = TextImageRelation.ImageAboveText,
					FlatStyle = FlatStyle.Flat
				};
				button.FlatAppearance.BorderSize = 0;
				_buttons.Add(slot, button);
				_buttonsPanel.Controls.Add(button);
				// Keep the buttons in slot order whatever order the slots were set in.
				int index = 0;
				foreach (int other in _buttons.Keys)
				{
					if (other < slot)
					{
						index++;
					}
				}
				_buttonsPanel.Controls.SetChildIndex(button, index);
			}

			button.Text = text;
			button.Image = image;
			button.MouseEnter += (sender, e) => button.Image = hoverImage ?? image;
			button.MouseLeave += (sender, e) => button.Image = image;
			button.Click += (sender, e) => _handler.SetSelection(calibrationType, image, text);
		}

		private void OnBackClick(object sender, EventArgs e)
		{
			_handler.PopPanel();
		}

		/// <summary>
		/// When the menu is shown again (Back from a later panel), the form's marquee and watermark
		/// go back to the menu's own. The first showing keeps what the handler set when it chose
		/// this menu.
		/// </summary>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			if (!Visible || _handler == null)
			{
				return;
			}
			if (!_shown)
			{
				_shown = true;
				return;
			}
			_handler.SetMarquee(MarqueeText);
			_handler.SetWatermark(WatermarkImage == null ? null : new Bitmap(WatermarkImage), WatermarkLabel);
		}
	}
}
