/*
 * Returns the stress type combo text as this control's summary while it is visible, and an empty
 * string otherwise. WPF's IsVisible is false when this control or any ancestor is hidden, or when
 * the control is not displayed.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOscillationControlledStressAdvanced.xaml
    /// </summary>
    public partial class ArOscillationControlledStressAdvanced : UserControl
    {
        public ArOscillationControlledStressAdvanced()
        {
          InitializeComponent();
        }
        public override string ToString()
        {
          if ( IsVisible == true )
          {
            StringBuilder strBuild = new StringBuilder();
            strBuild.Append( StressTypeCombo.ToString() );
            return strBuild.ToString();
          }
          else
            return String.Empty;
        }
    }
}
