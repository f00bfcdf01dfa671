/*
 * A user control that loads its layout and styles its named elements: the check box and the
 * SoakTimes label use DmaStyleHelper directly. The three estimated-time text blocks go through
 * InitializeLabel, which applies the main-label style and then a per-block margin.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for TempRampBlock.xaml
    /// </summary>
    public partial class TempRampBlock : UserControl
    {
        public TempRampBlock()
        {
            InitializeComponent();
			DmaStyleHelper.InitializeMainCheckBox(Link_ProcedureInheritTemperature_E, this);
			DmaStyleHelper.InitializeMainLabel(SoakTimes, this);
			// The description block gets 10 units of right margin, while the value and units
			// blocks each get 3 of left margin.
			InitializeLabel(Link_ProcedureEstimatedTime_D, new Thickness(0, 0, 10, 0));
			InitializeLabel(Link_ProcedureEstimatedTime_E, new Thickness(3, 0, 0, 0));
			InitializeLabel(Link_ProcedureEstimatedTime_U, new Thickness(3, 0, 0, 0));
        }

        private void InitializeLabel(TextBlock label, Thickness margin)
        {
			DmaStyleHelper.InitializeMainLabel(label, this);
            // Assigned after the helper call, so this margin is the one left on the label.
            label.Margin = margin;
        }
	}
}
