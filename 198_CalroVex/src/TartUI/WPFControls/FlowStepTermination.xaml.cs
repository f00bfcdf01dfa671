using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.RenmeDor;



namespace CalroVex.TartUI.WPFControls
{
#region FlowStepTermination

    /// <summary>
    /// This control will show the Terminations and Equilibrium that are specific to a Flow Step
    /// </summary>
    /// 
    public partial class FlowStepTermination : UserControl
    {
        /// <summary>
        /// The constructor only loads the XAML layout. Termination, equilibrium and repeat rows
        /// exist as named elements, but none of them gets any behaviour here.
        /// </summary>
        public FlowStepTermination()
        {
            // Loads the XAML, which creates every named field. Those fields stay null until this
            // call returns, so no field may be used before it.
            InitializeComponent();
        }


    }
#endregion
}
