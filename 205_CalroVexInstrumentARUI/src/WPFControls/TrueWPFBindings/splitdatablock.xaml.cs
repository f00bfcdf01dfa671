/*
 * Gives the split data block a text form made only of the split combo box's own text.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for SplitDataBlock.xaml
    /// </summary>
    public partial class SplitDataBlock : UserControl
    {
        public SplitDataBlock()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // StringBuilder.Append(object) calls the combo box's ToString, so the result is
            // whatever that control reports.
            sb.Append(SplitCombo);

            return sb.ToString();
        }
    }
}
