/*
 * Builds a text summary of the environment settings in this user control by reading the named
 * child controls that InitializeComponent creates from the markup. ToString therefore depends on
 * construction having finished. The summary has two lines: the temperature line, then the soak
 * time line.
 */
using System.ComponentModel;

using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ARenvironmentBlock.xaml
    /// </summary>
    public partial class ArEnvironmentalBlock : UserControl
    {
        #region PrivateMembers

        #endregion

        #region Constructor

        public ArEnvironmentalBlock()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        #endregion

        #region TypeConverter

        public override string ToString()
        {
            StringBuilder arEnvironmentString = new StringBuilder();

            arEnvironmentString.Append(TemperatureBlock.Text);
            arEnvironmentString.Append(" ");
            // The numeric temperature and its units are written only when the inherit box is
            // unchecked. IsChecked is read through .Value, so the box must hold true or false, not
            // null, when ToString runs.
            if (InheritBlock.IsChecked.Value == false)
            {
                arEnvironmentString.Append(TemperatureBlock.Scalar.Value);
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(TemperatureBlock.Units);
                arEnvironmentString.Append(" ");
            }
            arEnvironmentString.Append(InheritBlock.ToString());
            arEnvironmentString.Append(" ");
            // A bare '\n' ends the first line here, whereas AppendLine would write
            // Environment.NewLine.
            arEnvironmentString.Append('\n');
            arEnvironmentString.Append(SoakTimeBlock.ToString());
            arEnvironmentString.Append(" ");
            // IsVisible is false whenever the wait block or any ancestor is hidden, or the control
            // is not displayed, so the wait text is then left out.
            if (WaitBlock.IsVisible == true)
            {
                arEnvironmentString.Append(WaitBlock.ToString());
                arEnvironmentString.Append(" ");
            }
            return arEnvironmentString.ToString();
        }
        #endregion
    }
}
