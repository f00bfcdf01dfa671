/*
 * Builds a one-line text summary of a shear mode choice: the mode label, a colon and a space, then
 * the text of each checked radio button, with the outer whitespace trimmed.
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
    /// Interaction logic for ArOrthoShearModeBlock.xaml
    /// </summary>
    public partial class ArOrthoShearModeBlock : UserControl
    {
        public ArOrthoShearModeBlock()
        {
          InitializeComponent();
        }
        public override string ToString()
        {
          StringBuilder strBuild = new StringBuilder( ModeLabel.ToString() + ": " );
          if ( OscillationRadio.IsChecked.Value )
            strBuild.Append( OscillationRadio.ToString() );
          if ( RotationRadio.IsChecked.Value )
            strBuild.Append( RotationRadio.ToString() );

          // Trim drops the trailing space when neither radio is checked, so the result is just the
          // label and a colon.
          return strBuild.ToString().Trim();
        }
    }
}
