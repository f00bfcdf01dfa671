/*
 * Gives the summary for the frequency split-data setting, which is only the split combo's text,
 * with no visibility check and no line break.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using CalroVex.CommonComponents.Variables;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    /// <summary>
    /// Summary Control for SplitDataFreqBlock setting
    /// </summary>
    public partial class SplitDataFreqBlock : UserControl
    {
        public SplitDataFreqBlock()
        {
            InitializeComponent();
        }

        #region public override functions
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Nothing is added around the combo text, so a parent joining several summaries has to
            // supply its own separators.
            builder.Append(this.SplitCombo.ToString());
            return builder.ToString();
        }
        #endregion
    }
}
