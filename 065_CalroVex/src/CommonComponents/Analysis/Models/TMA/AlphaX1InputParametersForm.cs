/*
 * User control that shows and edits the HalfWindowWidth of an AlphaX1Step. Attach copies the step
 * value into the text box, and pressing Enter or leaving the box parses the text back into the
 * step.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    using System.Windows.Forms;

    public partial class AlphaX1InputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        private AlphaX1Step _step;
        private bool _writeChangesToStep = true;

        public AlphaX1InputParametersForm(AlphaX1Model model)
        {
            InitializeComponent();
            Attach(model);
        }

        public void Attach(AlphaX1Model model)
        {
            if (model != null)
            {
                _step = model.Step as AlphaX1Step;
            }
            if (_step != null)
            {
                // The handlers skip writing while this flag is false, so filling the box here is
                // not read back into the step.
                _writeChangesToStep = false;
                textBoxWidth.Text = _step.HalfWindowWidth.ToString();
                _writeChangesToStep = true;
            }
        }

        private void ReadWidthFromForm()
        {
            // Text that does not parse as a double in the current culture leaves the step
            // unchanged.
            if (double.TryParse(textBoxWidth.Text, out double width))
            {
                _step.HalfWindowWidth = width;
            }
        }

        private void textBoxWidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_writeChangesToStep && e.KeyChar == '\r')
            {
                ReadWidthFromForm();
            }
        }

        private void textBoxWidth_Leave(object sender, System.EventArgs e)
        {
            if (_writeChangesToStep)
            {
                ReadWidthFromForm();
            }
        }

        public void RefreshContents()
        {
            // Passing null keeps the step already bound and only reloads its value into the box.
            Attach(null);
        }
    }
}
