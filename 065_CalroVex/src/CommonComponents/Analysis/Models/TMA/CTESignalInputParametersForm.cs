/*
 * User control that shows and edits the HalfWindowWidth of a CTESignalStep. Attach fills the text
 * box from the step, and pressing Enter or leaving the box parses the text back into the step.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    using System.Windows.Forms;

    public partial class CTESignalInputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        private CTESignalStep _step;
        private bool _writeChangesToStep = true;

        public CTESignalInputParametersForm(CTESignalModel model)
        {
            InitializeComponent();
            Attach(model);
        }

        public void Attach(CTESignalModel model)
        {
            if (model != null)
            {
                _step = model.Step as CTESignalStep;
            }
            if (_step != null)
            {
                // While the flag is false the handlers write nothing, so loading the box here is
                // not copied back.
                _writeChangesToStep = false;
                textBoxWidth.Text = _step.HalfWindowWidth.ToString();
                _writeChangesToStep = true;
            }
        }

        private void ReadWidthFromForm()
        {
            // Text that is not a valid double in the current culture leaves the step's width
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
            // Null keeps the step bound earlier and only reloads its width into the box.
            Attach(null);
        }
    }
}
