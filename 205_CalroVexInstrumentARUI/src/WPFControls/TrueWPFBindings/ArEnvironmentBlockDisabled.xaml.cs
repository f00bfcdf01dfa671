/*
 * Produces the same two-line temperature and soak-time summary as the enabled environment block,
 * reading identically named child controls from this control's own markup. The formatting code is
 * duplicated rather than shared, so a format change in one class does not carry over to the other.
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
    /// Interaction logic for ArEnvironmentBlockDisabled.xaml
    /// </summary>
    public partial class ArEnvironmentBlockDisabled : UserControl
    {
        #region PrivateMembers
        #endregion

        #region Constructor

        public ArEnvironmentBlockDisabled()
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
            // The temperature value and units appear only while the inherit box is unchecked.
            // Reading IsChecked.Value requires the box to hold true or false, not null.
            if (InheritBlock.IsChecked.Value == false)
            {
                arEnvironmentString.Append(TemperatureBlock.Scalar.Value);
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(TemperatureBlock.Units);
                arEnvironmentString.Append(" ");
            }
                arEnvironmentString.Append(InheritBlock.ToString());
                arEnvironmentString.Append(" ");
                // The first line is ended with a bare '\n', not Environment.NewLine.
                arEnvironmentString.Append('\n');
                arEnvironmentString.Append(SoakTimeBlock.ToString());
                arEnvironmentString.Append(" ");
                // The wait text is included only while the block and all its ancestors are
                // visible.
                if (WaitBlock.IsVisible == true)
                {
                    arEnvironmentString.Append(WaitBlock.ToString());
                    arEnvironmentString.Append(" ");
                }
            // The returned string keeps the trailing space added after its last part.
            return arEnvironmentString.ToString();
        }

        #endregion
    }
}
