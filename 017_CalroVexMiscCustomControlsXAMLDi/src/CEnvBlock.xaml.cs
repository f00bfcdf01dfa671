using System.Windows;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Custom UserControl class to handle environment source data
    /// </summary>
    public partial class CEnvBlock : UserControl
    {
        public CEnvBlock()
        {
            InitializeComponent();

            // Called after InitializeComponent so that the named elements from the XAML already
            // exist.
            showHideHumidity();
        }

        #region Methods

        private void showHideHumidity()
        {

        }

        #endregion Methods
    }
}
