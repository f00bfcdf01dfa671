using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.RenmeDor;



namespace CalroVex.TartUI.WPFControls
{
#region ArbyStepTermination

    /// <summary>
    /// This control will show the Termination and Repeat that are specific to a ARBY Step
    /// </summary>
    /// 
    public partial class ArbyStepTermination : UserControl
    {
        /// <summary>
        /// This panel has a repeat count and a repeat variable id, but no repeat operator row,
        /// unlike the other step panels.
        /// </summary>
        public ArbyStepTermination()
        {
            // Loads the XAML and creates the named fields. The named elements are null until this
            // call completes.
            InitializeComponent();
        }

    }
#endregion
}
