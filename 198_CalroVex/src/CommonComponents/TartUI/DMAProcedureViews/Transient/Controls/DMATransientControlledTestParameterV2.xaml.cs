/*
 * Turns the controlled test parameter selections into text: the caption label, then one line for
 * each visible option pair. ToString reads the named XAML elements at call time, so it reflects
 * the control's current state.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientControlledTestParameterV2.xaml
    /// </summary>
    public partial class DMATransientControlledTestParameterV2 : UserControl
    {
        public DMATransientControlledTestParameterV2()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            StrBld.Append(ControlledTestParam.Content.ToString() + ": ");

            // Each pair is reported only while visible. A null or false IsChecked selects the
            // other option's caption, so Stress is written whenever the first option is not
            // checked.
            if (Link_ProcedureStrainRampCntrlParameter__0.IsVisible)
                StrBld.AppendLine(Link_ProcedureStrainRampCntrlParameter__0.IsChecked == true ?
                    Link_ProcedureStrainRampCntrlParameter__0.Content.ToString() : Stress.Content.ToString());

            if (Displacement.IsVisible)
                StrBld.AppendLine(Displacement.IsChecked == true ? Displacement.Content.ToString() :
                    Strain.Content.ToString());

            return StrBld.ToString();
        }
    }
}
