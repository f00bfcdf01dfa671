/*
 * A user control that builds its XAML content and reports its settings as text through ToString.
 * When the panel is visible, the text is FreqTypeCombo's string immediately followed by
 * PtsPerDec's string, ending with one line break. When the panel is not visible, the result is an
 * empty string.
 */
#region Using directives

using System.Text;
using System.Windows.Controls;

#endregion

// disable warning: "Missing XML comment" 
#pragma warning disable 1591     

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    ///************************************************************************
    /// <summary>
    /// // Provides for user interface for frequency selections
    /// </summary>
    ///************************************************************************
    public partial class OscillationFrequencyLogPanel : UserControl
    {
        //****************************************************************
        /// <summary>        
        /// Constructor
        /// </summary>
        //****************************************************************
        public OscillationFrequencyLogPanel()
	    {
		    InitializeComponent();
	    }

        public override string ToString()
        {
            if (IsVisible)
            {
                StringBuilder strb = new StringBuilder();
                strb.Append(FreqTypeCombo.ToString());
                strb.Append(PtsPerDec.ToString());
                // The trailing line break makes any text appended after this panel's output start
                // on a new line.
                strb.AppendLine();
                return strb.ToString();

            }
            else
                return string.Empty;
            

        }
    }
}
