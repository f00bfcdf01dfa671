/*
 * Builds a column of radio buttons, one for each shape bit set in a mask, and reads or writes the
 * chosen DMAClampShape through them. Each button's label comes from a "Shape" resource key built
 * from the shape number, and its Tag holds that number. Call SetShapeBits before setting Shape,
 * because the Shape property only scans buttons that already exist.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	/// <summary>
	/// ShapePanel.
	/// </summary>
	public partial class ShapePanel : UserControl
	{
		const int xOffset = 4;
		const int yOffset = 4;
		const int radioWidth = 310;
		const int radioHeight = 20;

		public ShapePanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Walks every DMAClampShape value and tests bit 1&lt;&lt;value; for example, Tubular (2)
		/// tests 0x4, which is DMAShapeBits.Tubular. Generic is detected by loop index, which
		/// equals its value only because the enum has no gaps.
		/// </summary>
		public void SetShapeBits(int shapeBits, SimpleStepGeomType geometryType)
		{
			int yPos = yOffset;
			int[] shapes = (int[])System.Enum.GetValues(typeof(DMAClampShape));
			int iNumShapes = shapes.Length;

			bool firstRadio = true;

			bool singleGenericShape = false;

			// Clearing first makes repeated calls rebuild the list instead of appending to it.
			radioPanel.Controls.Clear();

			for (int iShape = 0; iShape < iNumShapes; iShape++)
			{
				int shape = shapes[iShape];
				int bits = 1 << shape;

				if ((shapeBits & bits) == bits)
				{
					if (iShape == (int)DMAClampShape.Generic)
					{
						singleGenericShape = true;
					}
					else
					{
						yPos = AddRadioButton(shape, geometryType, yPos, ref firstRadio);
					}
				}
			}
			// Generic is held back so that it is always added as the last button.
			if (singleGenericShape)
				AddGenericRadioButton((int)DMAClampShape.Generic, geometryType, yPos, ref firstRadio);
		}

		int AddRadioButton(int iShape, SimpleStepGeomType geometryType, int iy, ref bool first)
		{
			string radioResourceStr = "Shape" + iShape.ToString();
			// Rectangular under ShearSandwich uses its own key, "ShapeShearSandwich0".
			if (iShape == (int)DMAClampShape.Rectangular && geometryType == SimpleStepGeomType.ShearSandwich)
			{
				radioResourceStr = "ShapeShearSandwich" + iShape.ToString();
			}
			return AddRadioButton(iShape, radioResourceStr, iy, ref first);

		}

		int AddGenericRadioButton(int iShape, SimpleStepGeomType geometryType, int iy, ref bool first)
		{
			// Base key "Shape6"; Film or Fiber appends "FilmFiber", Compression, ShearSandwich or
			// Penetration appends "Compression", and other types keep the bare key.
			string radioResourceStr = "Shape" + ((int)DMAClampShape.Generic).ToString();
			switch (geometryType)
			{
				case SimpleStepGeomType.Film:
				case SimpleStepGeomType.Fiber:
					radioResourceStr += "FilmFiber";
					break;
				case SimpleStepGeomType.Compression:
				case SimpleStepGeomType.ShearSandwich:
				case SimpleStepGeomType.Penetration:
					radioResourceStr += "Compression";
					break;
			}

			return AddRadioButton(iShape, radioResourceStr, iy, ref first);
		}

		int AddRadioButton(int iShape, string radioResourceStr, int iy, ref bool first)
		{
			var radio = new RadioButton();
			radio.Size = new Size(radioWidth, radioHeight);
			radio.Text = Properties.Resources.ResourceManager.GetString(radioResourceStr);
			radio.Tag = iShape;
			radio.Location = new Point(xOffset, iy);
			// Only the first button added is a tab stop.
			radio.TabStop = first;
			first = false;

			// Buttons step down 24 px each (20 high plus a 4 px gap), so they sit at y = 4, 28, 52
			// and so on.
			iy += radioHeight + 4;

			radioPanel.Controls.Add(radio);

			return iy;
		}

		public DMAClampShape Shape
		{
			get
			{
				// Returns Rectangular when no button is checked or the panel is empty.
				DMAClampShape shape = DMAClampShape.Rectangular;
				foreach (Control c in radioPanel.Controls)
				{
					var radio = c as RadioButton;
					if (radio != null)
					{
						if (radio.Checked && radio.Tag is int)
						{
							shape = (DMAClampShape)(int)radio.Tag;
							break;
						}
					}
				}
				return shape;
			}
			set
			{
				// Checks the matching button and unchecks all others. If nothing matches, the
				// first button is checked, and an empty panel is left unchanged.
				bool bFound = false;

				foreach (Control c in radioPanel.Controls)
				{
					var radio = c as RadioButton;
					if (radio != null)
					{
						var albeShape = (DMAClampShape)(int)radio.Tag;
						radio.Checked = albeShape == value;
						if (radio.Checked) bFound = true;
					}
				}
				if (!bFound)
				{
					foreach (Control c in radioPanel.Controls)
					{
						var radio = c as RadioButton;
						if (radio != null)
						{
							//set first radio hutton to true
							radio.Checked = true;
							break;
						}
					}
				}
			}
		}
	}
}
