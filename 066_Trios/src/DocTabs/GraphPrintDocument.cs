/*
 * Prints a graph on a page with a version footer in the bottom-right corner. The constructor
 * subscribes the PrintPage handler. The handler reserves the footer's height from the margin
 * bounds, fits the graph into the remaining area, clips and draws it, then draws the footer. The
 * footer text comes from a registry build number: its first dot-separated part fills {0}, and the
 * rest are joined with the separator found between the placeholders of the format resource. Graph
 * must be set before printing. Dispose clears it and unsubscribes the handler.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using Microsoft.Win32;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using TAProperties = CalroVex.Utils.Properties;
using PrintHelper = CalroVex.Utils.PrintHelper;
using System.Text;

namespace Trios.DocTabs
{
	public class GraphPrintDocument:PrintDocument
	{
		public GraphPrintDocument()
		{
			this.PrintPage += PrintDocumentPrintPage;
			MatchAspectRatio = true;
		}

		public ElteVan Graph { get; set; }

		public bool Previewing { get; set; }

		public bool MatchAspectRatio { get; set; }

		/// <summary>
		/// Renders the same footer text into a bitmap sized to its measured extent. The caller owns
		/// the returned bitmap.
		/// </summary>
		public Bitmap GetFooterBitmap(Graphics graphics)
		{
			string footer = GetPrintFooter();

			SizeF footerSize = graphics.MeasureString(footer, Graph.Font);

			return MakeFooterBitmap(footer, footerSize, graphics);
		}

		/// <summary>
		/// Occurs when the PrintDocument is printing a page. The Graphics object in PaintEventArgs is used to 
		/// draw the page. This is the default handler for the PrintDocument.PrintPage event.
		/// </summary>
		/// <param name="sender">Event source. </param>
		/// <param name="e">Event arguments -- specific data for this event.</param>
		private void PrintDocumentPrintPage(object sender, PrintPageEventArgs e)
		{
			CheckParameter.ForNull(Graph);

			Rectangle marginBounds = PrintHelper.GetRealMarginBounds(e, Previewing);

			string footer = GetPrintFooter();
			SizeF footerSize = e.Graphics.MeasureString(footer, Graph.Font);

			// Removes the footer strip from the bottom of the area. For example, a margin height
			// of 1000 and a footer height of 15.7 leave 985, because the cast truncates.
			Rectangle limitedBounds = new Rectangle(marginBounds.Location, new Size(marginBounds.Width, marginBounds.Height - (int)footerSize.Height));

			Rectangle destinationRect;
			if (MatchAspectRatio)
			{
				// Scales the graph's size, minus any visible scroll bars, into the reduced bounds
				// while keeping its proportions.
				destinationRect = PrintHelper.MatchAspectRatio(Graph.Size - Graph.VisibleScrollBarSizes, limitedBounds);
			}
			else
			{
				// This branch fits to the footer-reduced margin bounds.
				destinationRect = PrintHelper.MatchAspectRatio(e.Graphics, limitedBounds);
			}

			// The clip is undone by restoring the saved state, so the footer drawn afterwards is
			// not cut off by the graph's rectangle.
			GraphicsState savedState = e.Graphics.Save();
			try
			{
				e.Graphics.SetClip(destinationRect, CombineMode.Intersect);
				Graph.Print(e.Graphics, destinationRect, e);
			}
			finally
			{
				e.Graphics.Restore(savedState);
			}

			// Aligns the footer to the bottom-right of the full margin bounds, which places it
			// inside the strip reserved above.
			PointF footerLocation = new PointF(
				marginBounds.Right - footerSize.Width,
				marginBounds.Bottom - footerSize.Height);
			e.Graphics.DrawString(footer, Graph.Font, Brushes.Black, footerLocation);
		}

		private Bitmap MakeFooterBitmap(string footer, SizeF footerSize, Graphics graphics)
		{
			// Width and height are truncated from the measured floats.
			Bitmap bmp = new Bitmap((int)(footerSize.Width),
									(int)(footerSize.Height),
									graphics);

			using (Graphics footerGraphics = Graphics.FromImage(bmp))
			{
				footerGraphics.DrawString(footer, Graph.Font, Brushes.Black, PointF.Empty);
			}

			return bmp;
		}

		private string GetPrintFooter()
		{
			// Tries the native registry view first, then the 32-bit WOW6432Node view.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CalroVex\TRIOS");
			if (key == null)
				key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\CalroVex\TRIOS");

			string version = string.Empty;
			if (key != null)
			{
				using (key)
					version = (string)key.GetValue(@"BuildNumber");
			}

			if (string.IsNullOrEmpty(version))
				return global::Trios.Properties.Resources.PrintFooterWithoutVersion;

			// Parse and format the version
			string[] parts = version.Split('.');
			// A build number with no dot falls back to the footer without a version.
			if (parts.Length < 2)
				return global::Trios.Properties.Resources.PrintFooterWithoutVersion;
			string versionPart1 = parts[0];

			string formatString = global::Trios.Properties.Resources.PrintFooterWithVersion;
			string separator = GetVersionSeparator(formatString);

			// For example, "5.2.0.1234" with separator "." gives "5" for {0} and "2.0.1234" for
			// {1}.
			string versionPart2 = MakeBuildVersionPart2(parts, separator);

			return string.Format(global::Trios.Properties.Resources.PrintFooterWithVersion, versionPart1, versionPart2);
		}

		/// <summary>
		/// identify separator between {0} and {1} of the format string
		/// </summary>
		/// <param name="formatString">A composite format string</param>
		/// <returns> "." if no separator is recognized, otherwise the separator detected </returns>
		private static string GetVersionSeparator(string formatString)
		{
			string separator = ".";

			// For the format "v{0}-{1}", the first '}' is at index 3, and the remainder "-{1}" has
			// '{' at 1. The separator is therefore Substring(4, 1), which is "-". If '{' follows
			// '}' directly, its index is 0 and "." is kept.
			int formatIndex = formatString.IndexOf('}');
			if (formatIndex >= 0)
			{
				if (formatString.Length > formatIndex + 1)
				{
					string remainder = formatString.Substring(formatIndex + 1);
					int secondFormatIndex = remainder.IndexOf('{');
					if (secondFormatIndex > 0)
					{
						separator = formatString.Substring(formatIndex + 1, secondFormatIndex);
					}
				}
			}

			return separator;
		}

		private string MakeBuildVersionPart2(string[] parts, string separator)
		{
			StringBuilder builder = new StringBuilder();
			// Starts at 1 because part 0 fills {0}. A separator goes before every part except the
			// first one appended.
			for (int i = 1; i < parts.Length; i++)
			{
				if (i > 1)
				{
					builder.Append(separator);
				}

				builder.Append(parts[i]);
			}

			return builder.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Graph = null;

				this.PrintPage -= PrintDocumentPrintPage;
			}

			base.Dispose(disposing);
		}
	}
}
