using System.Windows.Controls;
using System.Windows;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Custom button control that handles drawing the graphical
    /// state of a dialog node.
    /// </summary>
    public partial class CStateButton : Button
    {
        #region Public Members
        public CStateButton()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
