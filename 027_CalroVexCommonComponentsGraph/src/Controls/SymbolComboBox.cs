/*
 * A combo box whose native list is replaced by a SymbolPicker opened beneath it. The picker holds
 * the selected symbol, the custom symbols and the default symbol type, and the combo box forwards
 * its properties to the picker. When the picker reports a new selection, the combo box raises
 * SelectedSymbolChanged and repaints. OnDrawItem then paints the picker's current GraphSymbol, or
 * a "none" text when there is none. Dispose releases the picker and sets the field to null, which
 * is why several members check it for null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Controls
{
	[ToolboxBitmap(typeof(SymbolComboBox),"SymbolComboBox")]
	[DefaultEvent("SelectedSymbolChanged"), DefaultProperty("Symbol")]
	[ToolboxItem(true), Description("Displays a list of symbols in a drop down menu to select symbols from")]
	internal class SymbolComboBox : ManualDropDownComboBox
	{
		#region Events

		[Category("Behavior"), Description("Occurs when the value of the Symbol property changes.")]
		public event System.EventHandler SelectedSymbolChanged;

		#endregion

		#region Public Properties

        /// <summary>
        /// After Dispose the getter returns -1 and the setter only repaints. Otherwise the setter
        /// writes through to the picker and repaints so the drawn item follows the new value.
        /// </summary>
        public int Symbol
        {
            get
            {
                if (_symbolPicker != null)
                    return _symbolPicker.Symbol;
                else
                    return -1;
            }
            set
            {
                if( _symbolPicker != null )
                    _symbolPicker.Symbol = value;

                Refresh();
            }
        }

        private GraphSymbol GraphSymbol
        {
            get
            {
                if (_symbolPicker != null)
                    return _symbolPicker.GraphSymbol;
                else
                    return null;
            }
        }

        /// <summary>
        /// Reads and writes the picker with no null check, so it may only be used before Dispose.
        /// </summary>
        public CustomSymbols CustomSymbols
        {
            get 
            { 
                return _symbolPicker.CustomSymbols; 
            }
            set 
            { 
                _symbolPicker.CustomSymbols = value;
            }
        }

        public GraphSymbol.GraphSymbolTypes DefaultSymbolType
        {
            get
            {
                // Falls back to Standard when the picker has been released by Dispose.
                return (GraphSymbol.GraphSymbolTypes)(_symbolPicker != null ? (int)_symbolPicker.DefaultSymbolType : (int)GraphSymbol.GraphSymbolTypes.Standard);
            }
            set
            {
                if (_symbolPicker != null)
                {
                    _symbolPicker.DefaultSymbolType = value;
                }
            }
        }
		#endregion

		#region Private Fields

		/// <summary>
		/// Created together with the control and owned by it; DisposeMain disposes it and clears
		/// this field.
		/// </summary>
		private SymbolPicker    _symbolPicker = new SymbolPicker();
        private System.ComponentModel.IContainer components = null;
		#endregion

		#region Construction / Destruction

		public SymbolComboBox()
		{
			InitializeComponent();

			// The single placeholder item gives OnDrawItem an index 0 to paint. Its text is never
			// shown, because owner drawing paints the symbol or the none text instead.
			Items.Add( "Symbol" );
			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
			
			// Hook events to symbol picker.
			_symbolPicker.SelectedSymbolChanged += new EventHandler( HandleSelectedSymbolChanged );
			// Key presses typed in the open picker are re-raised as this control's own KeyPress.
			_symbolPicker.KeyPress += new System.Windows.Forms.KeyPressEventHandler(SymbolPickerKeyPress);
		    _symbolPicker.BorderStyle = System.Windows.Forms.BorderStyle.None;

			// We are not using Win32 Borders.  The client area will be affected
			// Therefore, we should ensure double buffering to stop flicker.
			SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
		}

        /// <summary>
        /// Custom symbols are assigned before the starting symbol. Setting Symbol also repaints the
        /// control.
        /// </summary>
        public SymbolComboBox(int startingSymbol, CustomSymbols customSymbols)
            : this()
        {
            CustomSymbols = customSymbols;
            Symbol = startingSymbol;
        }
		#endregion

		#region Event Handlers / Events

		/// <summary>
		/// Subscribers run before Refresh, so the repaint shows the symbol that is current after
		/// they return.
		/// </summary>
		private void OnSelectedSymbolChanged( System.EventArgs e )
		{
            if (SelectedSymbolChanged != null)
                SelectedSymbolChanged(this, e);

			Refresh();
		}

		private void HandleSelectedSymbolChanged( object sender, EventArgs e )
		{
			OnSelectedSymbolChanged( EventArgs.Empty );
		}

        private void SymbolPickerKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Opens the picker at (0, Height) in this control's coordinates, just below the box.
		/// InitializeComponent sets the native drop-down to 1 by 1, so that list stays effectively
		/// hidden.
		/// </summary>
		protected override void ShowDropDown()
		{
			if( _symbolPicker != null )
			{
				_symbolPicker.Show( this, 0, Height );
			}
		}

		/// <summary>
		/// Index -1 means there is no item to paint, so nothing is drawn.
		/// </summary>
		protected override void OnDrawItem( DrawItemEventArgs e )
		{
            if (e.Index > -1)
            {
                // The rectangle is one pixel smaller than the bounds so the focus rectangle's
                // right and bottom edges stay inside them. For example, bounds of 90 by 16 give 89
                // by 15.
                Rectangle r = new System.Drawing.Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);

                // The symbol is centred with integer division. Bounds at (0, 0) sized 90 by 16
                // give a centre point of (45, 8).
                GraphSymbol symbol = GraphSymbol;
                if (symbol != null)
                {
                    // Draw the symbol in the middle of the rectangle
                    symbol.Draw(e.Graphics,
                        new PointF(e.Bounds.X + e.Bounds.Width / 2, e.Bounds.Y + e.Bounds.Height / 2),
                        RectangleUnits.NDC, 1.0f, true);
                }
                else
                {
                    // Draw a string
                    using (Brush brush = new SolidBrush(ForeColor))
                    {
                        using (StringFormat format = new StringFormat())
                        {
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;
                            e.Graphics.DrawString(Resources.SymbolNone,
                                Font, brush, r, format);
                        }
                    }
                }

                // Draw focus rectangle
                if ((e.State & DrawItemState.Focus) != 0)
                {
                    using (Pen pen = new Pen(CustomColors.FocusDashedBorder, 1.0f))
                    {
                        pen.DashStyle = DashStyle.DashDot;
                        e.Graphics.DrawRectangle(pen, r);
                    }
                }

            }
		}
		#endregion

        /// <summary>
        /// Disposes the picker only on explicit disposal. Nulling the field sends later property
        /// reads to their fallback values.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                if (_symbolPicker != null)
                {
                    _symbolPicker.Dispose();
                    _symbolPicker = null;
                }
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed first, then the picker, then the base combo box.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SymbolComboBox
            // 
            this.DropDownHeight = 1;
            this.DropDownWidth = 1;
            this.IntegralHeight = false;
            this.ItemHeight = 16;
            this.Size = new System.Drawing.Size(90, 21);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
