/*
 * Summarises the advanced strain settings as text, but only while the control is visible; a hidden
 * control returns an empty string. The strain type text comes first. It is followed either by the
 * motor block text or by the initial stress and torque limit texts and then the tries, tolerance
 * and store-all settings, each of those last four ending a line.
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
    /// Interaction logic for ArOscillationControlledStrainAdvanced.xaml
    /// </summary>
    public partial class ArOscillationControlledStrainAdvanced : UserControl
    {
        public ArOscillationControlledStrainAdvanced()
        {
          InitializeComponent();
        }
        public override string ToString()
        {
          if ( IsVisible == true )
          {
            StringBuilder strBuild = new StringBuilder();
            strBuild.Append( StrainTypeCombo.ToString() );
            // Index 2 selects the motor branch; any other index, including -1 for no selection,
            // takes the else branch.
            if ( StrainTypeCombo.SelectedIndex == 2 ) // Motor
            {
              strBuild.Append( MotorBlock.ToString() );
            }
            else
            {
              strBuild.Append( InitialStressCombo.ToString() );
              strBuild.Append( LowerTorqueLimit.ToString() );
              strBuild.AppendLine();
              strBuild.Append( NumOfTries.ToString() );
              strBuild.AppendLine();
              strBuild.Append( InitTolerance.ToString() );
              strBuild.AppendLine();
              strBuild.Append( StoreAllTries.ToString() );
              strBuild.AppendLine();
            }
            return strBuild.ToString();
          }
          else
            return String.Empty;
        }
    }
}
