using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	/// <summary>
	/// False-colour palettes for the 8 bpp grayscale microscope images: the grey level of each
	/// pixel indexes the palette, so replacing the palette recolours the image without touching its
	/// pixels.
	/// </summary>
	internal class FalseColorPalette
	{
		/// <summary>
		/// The palettes, in the order of <see cref="PaletteNames"/> (the combo box index is used as
		/// the value). Gray is the plain grayscale palette, i.e. false colour off.
		/// </summary>
		public enum PaletteType
		{
			Gray = 0,
			Rainbow = 1,
			Heat = 2,

			Off = Gray,
			PaletteGrayScale = Gray,
		}

		private const int PaletteSize = 256;

		public FalseColorPalette()
		{
			CurrentPalette = PaletteType.Gray;
		}

		/// <summary>
		/// The names of the palettes, indexed by <see cref="PaletteType"/>.
		/// </summary>
		public string[] PaletteNames
		{
			get { return new[] { "Gray", "Rainbow", "Heat" }; }
		}

		/// <summary>
		/// Raised when <see cref="CurrentPalette"/> changes, so the views reapply the palette.
		/// </summary>
		public event EventHandler PaletteChanged;

		public PaletteType CurrentPalette
		{
			get { return _currentPalette; }
			set
			{
				if (_currentPalette != value)
				{
					_currentPalette = value;
					PaletteChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		private PaletteType _currentPalette;

		/// <summary>
		/// Replaces the colour table of an indexed bitmap with the current palette. Bitmaps that are
		/// not indexed have no colour table and are left as they are.
		/// </summary>
		public void ReplaceColorPalette(Bitmap bitmap)
		{
			if (bitmap == null || (bitmap.PixelFormat & PixelFormat.Indexed) == 0)
			{
				return;
			}
			// Bitmap.Palette returns a copy, so the entries are set on the copy and assigned back.
			ColorPalette palette = bitmap.Palette;
			int count = Math.Min(palette.Entries.Length, PaletteSize);
			for (int index = 0; index < count; index++)
			{
				palette.Entries[index] = GetColor(CurrentPalette, index * (PaletteSize - 1) / Math.Max(count - 1, 1));
			}
			bitmap.Palette = palette;
		}

		/// <summary>
		/// The colour of one grey level (0 to 255) in the given palette.
		/// </summary>
		private static Color GetColor(PaletteType paletteType, int level)
		{
			switch (paletteType)
			{
				case PaletteType.Rainbow:
					// Blue through cyan, green and yellow to red.
					double hue = 240.0 * (255 - level) / 255.0;
					return FromHue(hue);

				case PaletteType.Heat:
					// Black through red and yellow to white.
					int red = Math.Min(255, level * 3);
					int green = Math.Min(255, Math.Max(0, level * 3 - 255));
					int blue = Math.Min(255, Math.Max(0, level * 3 - 510));
					return Color.FromArgb(red, green, blue);

				default:
					return Color.FromArgb(level, level, level);
			}
		}

		/// <summary>
		/// A fully saturated, full brightness colour of the given hue (0 to 360 degrees).
		/// </summary>
		private static Color FromHue(double hue)
		{
			double sector = hue / 60.0;
			int whole = (int)Math.Floor(sector) % 6;
			int rising = (int)Math.Round(255 * (sector - Math.Floor(sector)));
			int falling = 255 - rising;
			switch (whole)
			{
				case 0: return Color.FromArgb(255, rising, 0);
				case 1: return Color.FromArgb(falling, 255, 0);
				case 2: return Color.FromArgb(0, 255, rising);
				case 3: return Color.FromArgb(0, falling, 255);
				case 4: return Color.FromArgb(rising, 0, 255);
				default: return Color.FromArgb(255, 0, falling);
			}
		}
	}
}
