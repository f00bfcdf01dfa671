using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.RenmeDor;

namespace CalroVex.TartUI.WPFControls
{
#region DetaStepTerminationRepeat

    /// <summary>
    /// This control will show the Termination and Repeat that are specific to a DETA Step
    /// </summary>
    /// 
    public partial class DetaStepTerminationRepeat : UserControl
    {
        /// <summary>
        /// The layout matches the flow panel except for the Deta-specific list and variable names.
        /// No logic is attached in code.
        /// </summary>
        public DetaStepTerminationRepeat()
        {
            // Loads the XAML and assigns the named elements. Any code added later must run after
            // this call to find them non-null.
            InitializeComponent();
        }

    }
#endregion
}
