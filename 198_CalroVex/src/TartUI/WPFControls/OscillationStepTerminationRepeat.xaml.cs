using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.RenmeDor;

namespace CalroVex.TartUI.WPFControls
{
#region OscillationStepTerminationRepeat

    /// <summary>
    /// This control will show the Termination and Repeat that are specific to a Oscillation Step
    /// </summary>
    /// 
    public partial class OscillationStepTerminationRepeat : UserControl
    {
        /// <summary>
        /// The constructor only builds the layout. The repeat count row uses a TextBlock caption
        /// here, where the other panels use a Label.
        /// </summary>
        public OscillationStepTerminationRepeat()
        {
            // Loads the XAML and creates the named fields. Touching any named element before this
            // line would hit a null field.
            InitializeComponent();
        }


    }
#endregion
}
