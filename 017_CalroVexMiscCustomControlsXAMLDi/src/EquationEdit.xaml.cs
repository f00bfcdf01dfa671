/*
 * When the equation box loses focus, its text is normalized for the parser using the current
 * culture. If that changes the text, the box shows the new text and briefly turns light blue with
 * an explanatory tooltip. A static weak table, shared by all instances, holds each box's
 * background from before the highlight so it can be restored. Text and EditControl expose the
 * inner box through IEquationEdit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Custom UserControl class to handle Double input
    /// </summary>
    public partial class EquationEdit : UserControl , IEquationEdit
    {
        public EquationEdit()
        {
            InitializeComponent();
            // Equation_E exists only after InitializeComponent, so the handler is attached here.
            Equation_E.LostFocus += Equation_E_LostFocus;
        }

        private void Equation_E_LostFocus(object sender, RoutedEventArgs e)
        {
            // Null text is treated as empty so normalization and the comparison always get a
            // string.
            string original = Equation_E.Text ?? string.Empty;
            string normalized = ArbitraryWaveEquationCulture.NormalizeEquationForFleeParsing(original, System.Globalization.CultureInfo.CurrentCulture);
            // Feedback is shown only when normalization changed something.
            if (normalized != original)
            {
                Equation_E.Text = normalized;
                FlashNormalizationFeedback(Equation_E);
            }
        }

        /// <summary>
        /// Weak keys let a text box be collected while an entry is still pending.
        /// </summary>
        private static readonly ConditionalWeakTable<TextBox, Brush> pendingOriginalBackgrounds = new ConditionalWeakTable<TextBox, Brush>();

        private static void FlashNormalizationFeedback(TextBox textBox)
        {
            // The background from before any pending highlight is kept so the tick handler can
            // restore it after the two-second highlight.
            Brush originalBackground;
            if (!pendingOriginalBackgrounds.TryGetValue(textBox, out originalBackground))
            {
                originalBackground = textBox.Background;
                pendingOriginalBackgrounds.Add(textBox, originalBackground);
            }
            textBox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xCC, 0xE5, 0xFF));
            textBox.ToolTip = "Decimal commas were converted to periods for the equation parser";

            // Each call starts its own timer, which stops itself after its first tick.
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
            timer.Tick += (s, args) =>
            {
                textBox.Background = originalBackground;
                pendingOriginalBackgrounds.Remove(textBox);
                // The tooltip is set to a usage hint, not to its value from before the flash.
                textBox.ToolTip = "Use period (.) for decimals, comma (,) for function arguments";
                timer.Stop();
            };
            timer.Start();
        }

        public string Text
        { 
            get { return Equation_E.Text; }
            set { Equation_E.Text = value; }
        }
        public Object EditControl
        {
            get { return Equation_E; }
        }
    }
}
