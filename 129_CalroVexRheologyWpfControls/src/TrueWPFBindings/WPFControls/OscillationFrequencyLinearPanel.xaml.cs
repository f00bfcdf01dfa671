/*
 * A user control that builds its XAML-defined content and reports its frequency selections as text
 * through ToString. When the panel is visible, the text is FreqTypeCombo's string followed by the
 * string of each point-count combo that is currently visible. The pieces are joined with no
 * separators and no trailing line break. When the panel is not visible, the result is empty.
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
    /// Provides for user interface for frequency selections
    /// </summary>
    ///************************************************************************
    public partial class OscillationFrequencyLinearPanel : UserControl
    {
        //****************************************************************
        /// <summary>        
        /// Constructor
        /// </summary>
        //****************************************************************
        public OscillationFrequencyLinearPanel()
	    {
		    InitializeComponent();
	    }

        public override string ToString()
        {
            if (IsVisible)
            {
                StringBuilder strb = new StringBuilder();
                strb.Append(FreqTypeCombo.ToString());

                // WPF's IsVisible is false when an element or any of its ancestors is hidden or
                // collapsed, so a hidden combo adds nothing. When both combos are visible, they
                // are appended in the order 1 then 2.
                if (FreqPtCntTypeCombo1.IsVisible)
                {
                    strb.Append(FreqPtCntTypeCombo1.ToString());
                }

                if (FreqPtCntTypeCombo2.IsVisible)
                {
                    strb.Append(FreqPtCntTypeCombo2.ToString());
                }
                return strb.ToString();

            }
            else
                return string.Empty;
            

        }
   }
}
