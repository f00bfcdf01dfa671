using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.Controls
{
	/// <summary>
	/// Interaction logic for ScalarTextEntryRange.xaml
	/// </summary>
	public partial class ScalarTextEntryRange : IScalarTextBox, ISuperComboItem
	{
		#region Fields

		/// <summary>
		/// Search order for HitTestSelection; the first visible match wins, so the position in this
		/// list decides which box is chosen where bounds overlap.
		/// </summary>
		private readonly List<UIElement> focusableControls;


		#endregion


		#region Constructor


		public ScalarTextEntryRange()
		{
			InitializeComponent();

			// Update the layout so the actual real texbox widths can be accounted for in the focusable list
			Measure(new Size());
			// Measuring with an empty size gives each box a size before layout, so hit testing can
			// run right after construction.
			ToTextBox.Measure(new Size());
			FromTextBox.Measure(new Size());
			Inherited.Measure(new Size());
			CurrentTextBox.Measure(new Size());

			// The order of the control in the list is important. The
			// left controls must be first in the list for entry into ramp.
			// The right controls must be first in list for entry into step.
			focusableControls = new List<UIElement>
			{
				ToTextBox, FromTextBox, Inherited, CurrentTextBox
			};
		}


		#endregion


		#region Properties


		/// <summary>
		/// True only when both ends are bound, at least one has errors and the control is visible.
		/// </summary>
		public bool HasError
		{
			get
			{
				if (ScalarFrom != null && ScalarTo != null
					&& (ScalarFrom.HasErrors || ScalarTo.HasErrors))
				{
					return IsVisible;
				}
				return false;
			}
		}


		public bool HasErrorIgnoreVisibility
		{
			get
			{
				// Both ends must be bound; an error on only one bound end is not reported while
				// the other end is null.
				return ScalarFrom != null && ScalarTo != null
					&& (ScalarFrom.HasErrors || ScalarTo.HasErrors);
			}
		}


		public IValidatableScalarProperty ScalarFrom
		{
			get { return (IValidatableScalarProperty)GetValue(ScalarFromProperty); }
			set { SetValue(ScalarFromProperty, value); }
		}


		public IValidatableScalarProperty ScalarTo
		{
			get { return (IValidatableScalarProperty)GetValue(ScalarToProperty); }
			set { SetValue(ScalarToProperty, value); }
		}


		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}


		public bool ShowDisabledCurrentTextInFromBox
		{
			get { return (bool)GetValue(ShowDisabledCurrentTextInFromBoxProperty); }
			set { SetValue(ShowDisabledCurrentTextInFromBoxProperty, value); }
		}


		public bool ShowDisabledInheritedTextInFromBox
		{
			get { return (bool)GetValue(ShowDisabledInheritedTextInFromBoxProperty); }
			set { SetValue(ShowDisabledInheritedTextInFromBoxProperty, value); }
		}


		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
			typeof(ScalarTextEntryRange), new PropertyMetadata(string.Empty));


		public static readonly DependencyProperty ShowDisabledCurrentTextInFromBoxProperty =
			DependencyProperty.Register("ShowDisabledCurrentTextInFromBox", typeof(bool),
			typeof(ScalarTextEntryRange), new PropertyMetadata(false));


		public static readonly DependencyProperty ShowDisabledInheritedTextInFromBoxProperty =
			DependencyProperty.Register("ShowDisabledInheritedTextInFromBox", typeof(bool),
			typeof(ScalarTextEntryRange), new PropertyMetadata(false));


		public static readonly DependencyProperty ScalarFromProperty =
			DependencyProperty.Register("ScalarFrom", typeof(IValidatableScalarProperty),
			typeof(ScalarTextEntryRange));


		public static readonly DependencyProperty ScalarToProperty =
			DependencyProperty.Register("ScalarTo", typeof(IValidatableScalarProperty),
			typeof(ScalarTextEntryRange));


		/// <summary>
		/// The range's scalar settings; a validatable scalar given here is handed on to ScalarFrom,
		/// other values leave the ends as they are.
		/// </summary>
		public object Settings
		{
			get { return GetValue(SettingsProperty); }
			set { SetValue(SettingsProperty, value); }
		}


		public static readonly DependencyProperty SettingsProperty =
			DependencyProperty.Register("Settings", typeof(object),
			typeof(ScalarTextEntryRange), new PropertyMetadata(null, OnSettingsChanged));


		private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is IValidatableScalarProperty scalar)
			{
				((ScalarTextEntryRange)d).ScalarFrom = scalar;
			}
		}


		#endregion


		#region Hit Testing Methods


		/// <summary>
		/// Get the first ui control whose bounds contains the specified point that can receive focus
		/// </summary>
		/// <param name="pointToCheck">The point used to check for hit testing</param>
		/// <returns>The first UI element whose bounds contains the specified point, or null if none</returns>
		public UIElement HitTestSelection(Point pointToCheck)
		{
			// Collapsed or hidden boxes are skipped, so only visible fields can be picked.
			foreach (var uiElement in focusableControls.FindAll(x => x.Visibility == Visibility.Visible))
			{
				var size = uiElement.RenderSize;

				Point topLeft = uiElement.TranslatePoint(new Point(0, 0), this);
				// Only the top-left corner is shifted by Padding; the bottom-right corner is not,
				// so the tested rectangle is narrowed by the padding.
				topLeft.X = topLeft.X + Padding.Left;
				topLeft.Y = topLeft.Y + Padding.Top;
				Point botRight = uiElement.TranslatePoint(new Point(size.Width, size.Height), this);
				// Rect built from two corners normalises itself, so it stays valid even if the
				// translated corners are in reverse order.
				var selectionRange = new Rect(topLeft, botRight);

				// do the actual comparison
				if (!selectionRange.Contains(pointToCheck)) continue;

				// found it, return it
				return uiElement;
			}

			// if nothing found, return null
			return null;
		}


		#endregion


		#region Event Handlers

		/// <summary>
		/// User has entered field, so show the value text devoid of unit symbols.
		/// </summary>
		private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			// The first handler set edits only ScalarFrom; the "2" handlers below edit ScalarTo.
			if (ScalarFrom != null)
			{
				ScalarFrom.FormatValue = false;
			}
		}


		/// <summary>
		/// User has left field, so show the value text with unit symbols.
		/// </summary>
		private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// Formatting is restored only once focus has left the whole range control, so tabbing
			// between From and To keeps both unformatted.
			if (!IsFocused && !IsKeyboardFocused && ScalarFrom != null)
			{
				ScalarFrom.FormatValue = true;
			}
		}


		/// <summary>
		/// User has entered field by keyboard, so show the value text devoid of unit symbols.
		/// </summary>
		private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (ScalarFrom != null)
			{
				ScalarFrom.FormatValue = false;
			}
		}


		/// <summary>
		/// User has left field, so show the value text with unit symbols.
		/// </summary>
		private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!IsFocused && !IsKeyboardFocused && ScalarFrom != null)
			{
				ScalarFrom.FormatValue = true;
			}
		}


		private void NumericTextBox2_GotFocus(object sender, RoutedEventArgs e)
		{
			if (ScalarTo != null)
			{
				ScalarTo.FormatValue = false;
			}
		}


		private void NumericTextBox2_LostFocus(object sender, RoutedEventArgs e)
		{
			if (!IsFocused && !IsKeyboardFocused && ScalarTo != null)
			{
				ScalarTo.FormatValue = true;
			}
		}


		/// <summary>
		/// User has entered field by keyboard, so show the value text devoid of unit symbols.
		/// </summary>
		private void NumericTextBox2_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (ScalarTo != null)
			{
				ScalarTo.FormatValue = false;
			}
		}


		/// <summary>
		/// User has left field, so show the value text with unit symbols.
		/// </summary>
		private void NumericTextBox2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!IsFocused && !IsKeyboardFocused && ScalarTo != null)
			{
				ScalarTo.FormatValue = true;
			}
		}


		#endregion


		#region Overrides


		public override string ToString()
		{
			// An empty string is returned until both ends are bound.
			if (ScalarTo == null || ScalarFrom == null)
			{
				return "";
			}
			// The current-value box takes priority over the inherited one when both flags are set;
			// in either case the text shown replaces ScalarFrom.
			if (ShowDisabledCurrentTextInFromBox)
			{
				return Text + " "
					+ CurrentTextBox.Text + " " + ToLabel.Content + " "
					+ ScalarTo.Value + " " + ScalarTo.Units;
			}
			if (ShowDisabledInheritedTextInFromBox)
			{
				return Text + " "
					+ Inherited.Text + " " + ToLabel.Content + " "
					+ ScalarTo.Value + " " + ScalarTo.Units;
			}
			// Example: "Temp 20 °C to 40 °C" when ToLabel shows "to".
			return Text + " "
				+ ScalarFrom.Value + " " + ScalarFrom.Units + " " + ToLabel.Content + " "
				+ ScalarTo.Value + " " + ScalarTo.Units;
		}


		#endregion
	}
}
