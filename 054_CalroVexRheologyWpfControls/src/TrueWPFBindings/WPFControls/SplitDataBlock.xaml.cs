/*
 * Gives the split-data summary, which is only the split combo's text, with no line break added.
 */
using System.Text;
using System.Windows.Controls;

using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    /// <summary>
    /// Summary Control for SplitData Setting
    /// </summary>
    public partial class SplitDataBlock : UserControl
    {
        public SplitDataBlock()
        {
            InitializeComponent();
        }

        #region public override functions
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // The result is whatever the combo's ToString returns, which may be empty.
            builder.Append(this.SplitCombo.ToString());
            return builder.ToString();
        }
        #endregion
    }
}
