/*
 * Builds a text summary of the block from its visible inputs. From the linear panel it takes the
 * strain factor and the linear point control, and from the discrete panel the grid editor, one per
 * line.
 */
using System;
using System.Text;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OspStrainRatioSweepBlock.xaml
    /// </summary>
    public partial class OspStrainRatioSweepBlock : UserControl
    {
        public OspStrainRatioSweepBlock()
        {
            InitializeComponent();
        }

        #region override ToString
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();

            // Both panels are checked independently, so if both are visible the linear entries
            // come first.
            if (LinearPanel.IsVisible)
            {
                if (StrainFactor.IsVisible)
                    s.AppendLine(StrainFactor.ToString());

                if (LinearPointControl.IsVisible)
                    s.AppendLine(LinearPointControl.ToString());
            }

            if (DiscretePanel.IsVisible)
            {
                if (gridEdit.IsVisible)
                    s.AppendLine(gridEdit.ToString());
            }

            // Trim removes the trailing newline; with nothing visible the result is empty.
            return s.ToString().Trim();
        }
        #endregion
    }
}
