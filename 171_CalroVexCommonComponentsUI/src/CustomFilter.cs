/*
 * Holds a user-defined list filter: a single-condition clause that tests one text value, plus the
 * display settings tied to it. CustomFilter wraps a NotifyFilterClause and, when given a toolbar
 * button, sets that button up and links it back to itself through its Tag. Afterwards the
 * ItemCount setter rewrites the button's label and visibility.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.CommonComponents.UI {
	public class NotifyFilterClause {
		public int FieldNumber = -2;
		public OpCode OpCode = OpCode.Undefined;
		public string CompareText = "";

		/// <summary>
		/// Every comparison ignores case and compares text, so GreaterThan and LessThan order "10"
		/// before "9". Undefined, or any code not listed here, returns false.
		/// </summary>
		public bool MeetsCriteria(string stringToCompare) {
			bool meetsCriteria = false;
			switch (this.OpCode) {
				case OpCode.Equals:
					meetsCriteria = string.Compare(stringToCompare, this.CompareText, true) == 0;
					break;
				case OpCode.NotEquals:
					meetsCriteria = string.Compare(stringToCompare, this.CompareText, true) != 0;
					break;
				case OpCode.Contains:
					// Contains and NotContains lower-case both sides before searching, so "Error"
					// contains "ERR".
					meetsCriteria = (stringToCompare.ToLower().IndexOf(this.CompareText.ToLower()) >= 0);
					break;
				case OpCode.NotContains:
					meetsCriteria = (stringToCompare.ToLower().IndexOf(this.CompareText.ToLower()) < 0);
					break;
				case OpCode.GreaterThan:
					meetsCriteria = string.Compare(stringToCompare, this.CompareText, true) > 0;
					break;
				case OpCode.LessThan:
					meetsCriteria = string.Compare(stringToCompare, this.CompareText, true) < 0;
					break;
			}
			return meetsCriteria;
		}
	}
	public class CustomFilter {
		private int itemCount = 0;
		private int iconIndex = -1;
		private Color lineColor = Color.Empty;
		private ToolStripButton button;

		/// <summary>
		/// Button settings are applied only when a button is passed in; the clause and display
		/// fields are set either way.
		/// </summary>
		public CustomFilter(ToolStripButton buttonIn, string nameIn, int fieldNumberIn, OpCode opIn, string compareTextIn, Image iconIn, int iconIndexIn, Color colorIn, bool excludeIn) {
			if (buttonIn != null) {              
				this.button = buttonIn;
				this.button.CheckOnClick = true;
				this.button.Name = nameIn + "ToolButtonButton";
				this.button.Size = new System.Drawing.Size(59, 22);
				this.button.Text = nameIn;
				this.button.Image = iconIn;
				this.iconIndex = iconIndexIn;
				this.button.TextAlign = ContentAlignment.MiddleLeft;
				this.button.ImageAlign = ContentAlignment.MiddleLeft;
				// Links the button back to this filter, so whatever holds the button can reach the
				// filter through Tag.
				this.button.Tag = this;
			}
			Name = nameIn;
			Clause = new NotifyFilterClause();
			Clause.FieldNumber = fieldNumberIn;
			Clause.OpCode = opIn;
			Clause.CompareText = compareTextIn;
			
			this.iconIndex = iconIndexIn;
			this.lineColor = colorIn;
			Exclusive = excludeIn;
		}
		public int ItemCount {
			get {
				return this.itemCount;
			}
			// Writes through to the button: a count of 3 with Name "Errors" shows "3 Errors", and
			// a count of zero hides the button. A button must therefore be attached before this is
			// set.
			set {
                this.itemCount = value;
				this.button.Text = this.itemCount.ToString() + " " + Name; 
                this.button.Visible = (value != 0);
			}
		}
		public ToolStripButton ToolStripCustomButton {
			get {
				return this.button;
			}
			set {
				this.button = value;
			}
		}
		public string Name { get; set; }
		public NotifyFilterClause Clause { get; set; }
		public int IconIndex {
			get {
				return this.iconIndex;
			}
			set {
				this.iconIndex = value;
			}
		}
		public Color LineColor {
			get {
				return this.lineColor;
			}
			set {
				this.lineColor = value;
			}
		}
		public bool Exclusive { get; set; }
		public bool UserDefined { get; set; }
		public override string ToString() {
			return Name;
		}
	}
}
