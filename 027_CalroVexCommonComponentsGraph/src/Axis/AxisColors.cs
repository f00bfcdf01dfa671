using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Axis
{
	/// <summary>
	/// This class contains values describing the visible components of an axis, except
	/// the axis line itself.
	/// </summary>
	public class AxisColors: IDisposable
	{
		/// <summary>
		/// Only the colour fields, the label colour array and the symbol text array appear in
		/// ToString; symbols and line styles are left out.
		/// </summary>
		private Color _lineColor = Color.Black;
		private Color _tickColor = Color.Black;
		private Color _tickLabelColor = Color.Black;
		/// <summary>
		/// The four per-label arrays are indexed by label number and start with the same length;
		/// the AxisLabelCount setter resizes all four, so they keep the same length.
		/// </summary>
		private Color[] _axisLabelColors;

		private string[] _axisSymbolText;
		private GraphSymbol[] _axisSymbols;
		private LineSettings[] _axisLineStyles;

		public AxisColors()
			: this(1)
		{
		}

		///<summary>
		/// Constructor sets the number of axis label colors and sets all color tp the default(black)
		/// The numbers of axis label colors is equal to number of markers.
		/// </summary>
		/// <param name="axisLabelCount">Number of axis labels</param>
		public AxisColors(int axisLabelCount)
		{
			// At least one label is required, so the getters that fall back to index 0 always have
			// an element to return.
			CheckParameter.ForMinimum(axisLabelCount, 1, "axisLabelCount");
			Initialize(axisLabelCount, Color.Black);
		}

		///<summary>
		/// Constructor sets one axis label color and sets all colors to the given color.
		/// </summary>
		/// <param name="color">Color to use for all axes portions</param>
		public AxisColors(Color color)
		{
			// This constructor always creates exactly one label, coloured like the line, ticks and
			// tick labels.
			Initialize(1, color);
			this.LineColor = color;
			this.TickColor = color;
			this.TickLabelColor = color;
		}

		///<summary>
		/// Initalize number of axis label colors
		/// </summary>
		///<param name="axisLabelCount">Number of axis labels</param>
		///<param name="color">Default color for all label colors</param>
		private void Initialize(int axisLabelCount, Color color)
		{
			this._axisLabelColors = new Color[axisLabelCount];
			for (int i = 0; i < this._axisLabelColors.Length; i++)
			{
				_axisLabelColors[i] = color;
			}

			this._axisSymbolText = new string[axisLabelCount];
			for (int i = 0; i < this._axisSymbolText.Length; i++)
			{
				_axisSymbolText[i] = string.Empty;
			}

			// marker symbol
			this._axisSymbols = new GraphSymbol[axisLabelCount];
			for (int i = 0; i < _axisSymbols.Length; i++)
			{
				// Each label gets its own symbol instance because Dispose disposes every entry;
				// sharing one instance would dispose it more than once.
				_axisSymbols[i] = new GraphSymbol(-1, Color.Black, 8);
			}

			// marker line style
			this._axisLineStyles = new LineSettings[axisLabelCount];
			// The bound is the symbol array length, which equals the line style array length
			// because both were just created with axisLabelCount.
			for (int i = 0; i < _axisSymbols.Length; i++)
			{
				_axisLineStyles[i] = LineSettings.NoLine;
			}
		}

		///<summary>
		/// Color of the axis line
		/// </summary>
		public Color LineColor
		{
			get { return _lineColor; }
			set { _lineColor = value; }
		}

		///<summary>
		/// Tick color
		/// </summary>
		public Color TickColor
		{
			get { return _tickColor; }
			set { _tickColor = value; }
		}

		///<summary>
		/// Tick Label color
		/// </summary>
		public Color TickLabelColor
		{
			get { return _tickLabelColor; }
			set { _tickLabelColor = value; }
		}

		///<summary>
		/// Get Axis label colors
		/// </summary>
		/// <returns>Array of Color for axis label colors</returns>
		public Color[] GetAxisLabelColors()
		{
			// A copy is returned, so changing the returned array does not alter the stored
			// colours.
			Color[] newColors = new Color[this._axisLabelColors.Length];
			this._axisLabelColors.CopyTo(newColors, 0);

			return newColors;
		}
		///<summary>
		///Return color for the  index of marker.
		///</summary>
		///<param name="labelIndex">Index of label color, if index is greater than the number of stores colors,
		/// then the first color is returned</param>
		///<returns>Color for the indexed marker</returns>
		public Color GetAxisLabelColor(int labelIndex)
		{
			CheckParameter.ForMinimum(labelIndex, 0, "labelIndex color");
			// Any index past the end falls back to label 0 instead of throwing; for example, index
			// 5 with 2 labels returns the colour of label 0. Negative indices are rejected above.
			if (labelIndex < this._axisLabelColors.Length)
			{
				return _axisLabelColors[labelIndex];
			}
			else
			{
				CheckParameter.ForMinimum(_axisLabelColors.Length, 1, null);
				return _axisLabelColors[0];
			}
		}
		///<summary>
		/// Set the color for specified static marker 
		///</summary>
		///<param name="labelIndex">Index of label color, ranging from 0 to number of labels -1</param>
		///<param name="color">Color for th specified marker</param>
		public void SetAxisLabelColor(int labelIndex, Color color)
		{
			// The setters, unlike the getters, have no fallback; the index must lie between 0 and
			// AxisLabelCount - 1.
			CheckParameter.ForOutOfRange(labelIndex, 0,  _axisLabelColors.Length - 1, "labelIndex");
			_axisLabelColors[labelIndex] = color;
		}

		///<summary>
		/// Return symbol text for the  index of marker.
		/// </summary>
		///<param name="labelIndex">Index of symbol text, if index is greater than the number of stored texts,
		/// then the first text is returned</param>
		///<returns>Symbol text for the indexed marker</returns>
		public string GetAxisSymbolText(int labelIndex)
		{
			CheckParameter.ForMinimum(labelIndex, 0, "labelIndex symbol");
			if (labelIndex < this._axisSymbolText.Length)
			{
				return _axisSymbolText[labelIndex];
			}
			else
			{
				CheckParameter.ForMinimum(_axisSymbolText.Length, 1, null);
				return _axisSymbolText[0];
			}
		}

		///<summary>
		/// Set the styles for specified static marker 
		///</summary>
		///<param name="labelIndex">Index of label color, ranging from 0 to number of labels -1</param>
		///<param name="symbolText">Symbol text for th specified marker</param>
		///<param name="symbol">Symbol for th specified marker</param>
		public void SetAxisSymbol(int labelIndex, string symbolText, GraphSymbol symbol)
		{
			CheckParameter.ForOutOfRange(labelIndex, 0, _axisSymbolText.Length - 1, "labelIndex");
			// A null text is rejected so the getters and ToString always find a string. The symbol
			// is stored without a null check; Dispose skips null entries.
			CheckParameter.ForNull(symbolText, "symbolText");
			_axisSymbolText[labelIndex] = symbolText;
			GraphSymbol oldSymbol = _axisSymbols[labelIndex];
			if (oldSymbol != null && oldSymbol != symbol)
				oldSymbol.Dispose();
			_axisSymbols[labelIndex] = symbol;
		}

		///<summary>
		///Return symbol for the  index of marker.
		///</summary>
		///<param name="labelIndex">Index of symbol, if index is greater than the number of stored symbols,
		/// then the first symbol is returned</param>
		///<returns>Symbol for the indexed marker</returns>
		public GraphSymbol GetAxisSymbol(int labelIndex)
		{
			CheckParameter.ForMinimum(labelIndex, 0, "labelIndex symbolid");

			if (labelIndex < this._axisSymbols.Length)
			{
				return _axisSymbols[labelIndex];
			}
			else
			{
				CheckParameter.ForMinimum(_axisSymbols.Length, 1, null);
				return _axisSymbols[0];
			}
		}

		///<summary>
		///Return line style for the label index of marker.
		///</summary>
		///<param name="labelIndex">Index of line label style, if index is greater than the number of stores lineStypes,
		/// then the first style is returned</param>
		///<returns>Line style for the indexed line</returns>
		public LineSettings GetAxisLineStyle(int labelIndex)
		{
			CheckParameter.ForMinimum(labelIndex, 0, "labelIndex line style");

			if (labelIndex < this._axisLineStyles.Length)
			{
				return _axisLineStyles[labelIndex];
			}
			else
			{
				CheckParameter.ForMinimum(_axisLineStyles.Length, 1, null);
				return _axisLineStyles[0];
			}
		}

		///<summary>
		/// Set the line style for specified label index 
		///</summary>
		///<param name="labelIndex">Index of label color, ranging from 0 to number of labels -1</param>
		///<param name="lineStyle">line Style for th specified marker</param>
		public void SetAxisLineStyle(int labelIndex, LineSettings lineStyle)
		{
			// The bound comes from the line style array, whose length follows AxisLabelCount.
			CheckParameter.ForOutOfRange(labelIndex, 0, _axisLineStyles.Length - 1, "labelIndex");
			_axisLineStyles[labelIndex] = lineStyle;
		}

		///<summary>
		/// Getter/Setter for Number of labels for an axis
		///</summary>
		public int AxisLabelCount
		{
			get
			{
				return this._axisLabelColors.Length;
			}
			set
			{
				CheckParameter.ForMinimum(value, 1, "AxisLabelCount");
				Color[] newColors = new Color[value];
				// Only the labels that fit are copied, so the count can grow or shrink. Growing
				// from 2 to 4 keeps labels 0 and 1 and fills labels 2 and 3 with black.
				Array.Copy(this._axisLabelColors, newColors, Math.Min(value, this._axisLabelColors.Length));
				for (int i = _axisLabelColors.Length; i < newColors.Length; i++)
				{
					newColors[i] = Color.Black;
				}
				_axisLabelColors = newColors;

				// symbol text copy
				string[] newTexts = new string[value];
				Array.Copy(this._axisSymbolText, newTexts, Math.Min(value, this._axisSymbolText.Length));
				for (int i = _axisSymbolText.Length; i < newTexts.Length; i++)
				{
					newTexts[i] = String.Empty;
				}
				_axisSymbolText = newTexts;
				
				// symbol copy
				GraphSymbol[] newSymbols = new GraphSymbol[value];
				Array.Copy(this._axisSymbols, newSymbols, Math.Min(value, this._axisSymbols.Length));
				for (int i = value; i < _axisSymbols.Length; i++)
				{
					if (_axisSymbols[i] != null)
						_axisSymbols[i].Dispose();
				}
				for (int i = _axisSymbols.Length; i < newSymbols.Length; i++)
				{
					// New labels get the same default symbol that Initialize creates, so grown
					// entries look like those from construction.
					newSymbols[i] = new GraphSymbol(-1, Color.Black, 8);
				}
				_axisSymbols = newSymbols;

				// line style copy
				LineSettings[] newLineStyles = new LineSettings[value];
				Array.Copy(this._axisLineStyles, newLineStyles, Math.Min(value, this._axisLineStyles.Length));
				for (int i = _axisLineStyles.Length; i < newLineStyles.Length; i++)
				{
					newLineStyles[i] = LineSettings.NoLine;
				}
				_axisLineStyles = newLineStyles;
			}
		}

		///<summary>
		/// Printable string representation
		///</summary>
		[Localizable(false)]
		public override string ToString()
		{
			string RepresentationString = "{LineColor=" + this._lineColor + ",TickColor=" + this._tickColor
										+ ",TickLabelColor=" + this._tickLabelColor + ",AxisLabelColors={";
			StringBuilder repBuilder = new StringBuilder();
			repBuilder.Append(RepresentationString);
			for (int i = 0; i < this._axisLabelColors.Length; i++)
			{
				repBuilder.Append(_axisLabelColors[i].ToString());
				repBuilder.Append(";");
			}
			repBuilder.Append("}");

			repBuilder.Append(",AxisSymbols={");
			foreach (string s in this._axisSymbolText)
			{
				repBuilder.Append(s);
				repBuilder.Append(";");
			}
			repBuilder.Append("}");

			repBuilder.Append("}");
			return repBuilder.ToString();
		}

		#region IDisposable Members

		///<summary>
		/// Dispose() must be called when object is destroyed.
		///</summary>
		public void Dispose()
		{
			// Only the symbols are disposed; colours, texts and line styles hold nothing to
			// release.
			for (int i = 0; i < this._axisSymbols.Length; i++)
			{
				GraphSymbol sym = this._axisSymbols[i];
				if (sym != null)
					sym.Dispose();
			}
		}

		#endregion
	}
}
