/*
 * A user control that builds its XAML-defined content and reports its state as SplitCombo's string
 * alone. The result equals SplitCombo.ToString(), with no added label, separator or line break,
 * whether or not the control is shown.
 */
#region Using directives
using System.Text;
using System.Windows.Controls;
#endregion

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    ///************************************************************************
    /// <summary>
    /// Interaction logic for SplitDataFreqBlock.xaml
    /// </summary>
    ///************************************************************************
    public partial class SplitDataFreqBlock : UserControl
    {
        public SplitDataFreqBlock()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();

            strb.Append(SplitCombo.ToString());

            return strb.ToString();
        }
    }
}
