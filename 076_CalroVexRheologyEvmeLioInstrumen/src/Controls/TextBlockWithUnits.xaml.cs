/*
 * Code-behind for a WPF user control that shows a header string and a units string, with an
 * optional Style for its text. All three values are dependency properties, so a parent view can
 * bind or style them. The CLR properties only wrap GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Controls
{
    /// <summary>
    /// Interaction logic for TextBlockWithUnits.xaml
    /// </summary>
    public partial class TextBlockWithUnits : UserControl
    {
        public TextBlockWithUnits()
        {
            InitializeComponent();
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }
        public string UnitsText
        {
            get => (string)GetValue(UnitsTextProperty);
            set => SetValue(UnitsTextProperty, value);
        }
        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        /// <summary>
        /// Both string properties default to an empty string, not null, so an unset header or unit
        /// reads as "".
        /// </summary>
        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register(nameof(HeaderText),
                                        typeof(string),
                                        typeof(TextBlockWithUnits),
                                        new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty UnitsTextProperty =
            DependencyProperty.Register(nameof(UnitsText),
                                        typeof(string),
                                        typeof(TextBlockWithUnits),
                                        new FrameworkPropertyMetadata(""));

        /// <summary>
        /// No metadata is passed, so TextStyle stays null until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty TextStyleProperty =
            DependencyProperty.Register(nameof(TextStyle),
                                        typeof(Style),
                                        typeof(TextBlockWithUnits));
    }
}
