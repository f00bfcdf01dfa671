/*
 * A user control whose ToString reports only SplitCombo's string. It adds no label or line break
 * and does not check IsVisible, so it returns that text even while hidden.
 */
#region Using directives

using System.Text;
using System.Windows.Controls;

#endregion

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    ///************************************************************************
    /// <summary>
    /// Interaction logic for SplitDataBlock.xaml
    /// </summary>
    ///************************************************************************
    public partial class SplitDataBlock : UserControl
    {
        public SplitDataBlock()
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
