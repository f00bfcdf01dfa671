/*
 * Summarises the express-mode acquisition setting as the save-image checkbox text followed by a
 * line break, but only while the control is visible; otherwise it returns an empty string.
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
    /// Interaction logic for ArOscillationDataAcqExpressMode.xaml
    /// </summary>
    public partial class ArOscillationDataAcqExpressMode : UserControl
    {
      public ArOscillationDataAcqExpressMode()
        {
          InitializeComponent();
        }
      public override string ToString()
      {
        if ( IsVisible == true )
        {
          StringBuilder strBuild = new StringBuilder();
          strBuild.Append( SaveImageChkBox.ToString() );
          // The entry ends with Environment.NewLine, which is the separator AppendLine writes.
          strBuild.AppendLine();
          return strBuild.ToString();
        }
        else
          return String.Empty;
      }
    }
}
