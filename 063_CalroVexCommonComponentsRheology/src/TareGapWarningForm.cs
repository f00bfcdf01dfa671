/*
 * A warning dialog whose DoNotShowAgain property reports whether the user ticked its checkbox.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public partial class TareGapWarningForm : Form
    {
        public TareGapWarningForm()
        {
            InitializeComponent();
        }

        public bool DoNotShowAgain
        {
            get { return doNotShowCheckBox.Checked; }
        }
    }
}
