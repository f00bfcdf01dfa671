/*
 * A user control for editing the peak deconvolution options held by a PeakDeconvolutionStep:
 * skewed curve, negative amplitude, sloped baseline and number of curves. The constructor attaches
 * the model's step and copies its values into the controls. Each change handler writes the
 * control's value back to the step, but only while _writeChangesToStep is true. Attach clears that
 * flag while it loads values, so loading does not echo the same values back to the step. The
 * number-of-curves box is checked before it is written, and bad input shows an error on the box
 * while the step keeps its old value.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <inheritdoc />
    public partial class PeakDeconvolutionForm : UserControl, IAnalysisInputParametersForm
    {
        /// <summary>
        /// Step to save values to/from
        /// </summary>
        private PeakDeconvolutionStep _step;

        /// <summary>
        /// Guard read by every change handler. It is false only while Attach pushes step values
        /// into the controls.
        /// </summary>
        private bool _writeChangesToStep = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public PeakDeconvolutionForm(PeakDeconvolutionModel model)
        {
            InitializeComponent();
            // Attach must run before InitForm, because InitForm uses _step without a null check.
            // The model's step must therefore be a PeakDeconvolutionStep.
            Attach(model);
            InitForm();
        }

        /// <inheritdoc />
        public void RefreshContents()
        {
            // Passing null keeps the step already attached and only reloads its current values
            // into the controls.
            Attach(null);
        }

        /// <summary>
        /// Load the option values from the step of the given model into the controls
        /// </summary>
        private void Attach(PeakDeconvolutionModel model)
        {
            if (model != null)
            {
                _step = model.Step as PeakDeconvolutionStep;
            }
            if (_step != null)
            {
                // Setting Checked and Text below fires the change handlers. This flag stops them
                // from writing the same values straight back to the step.
                _writeChangesToStep = false;

                cbSkew.Checked = _step.UseSkew;
                cbUseNegativeAmplitude.Checked = _step.UseNegativeAmplitude;
                cbUseSlope.Checked = _step.UseSlope;
                tbNumCurves.Text = _step.NumPeaksToFind.ToString();
                _writeChangesToStep = true;
            }
        }

        private void InitForm()
        {
            cbSkew.Checked = _step.UseSkew;
            cbUseNegativeAmplitude.Checked = _step.UseNegativeAmplitude;
            cbUseSlope.Checked = _step.UseSlope;
            tbNumCurves.Text = _step.NumPeaksToFind.ToString();
            // Tells the model its cursor list changed, so the cursors are refreshed once the form
            // is built.
            _step.RaiseCursorListChangedEvent();
        }

        private void cbUseNegativeAmplitude_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox cb)
            {
                if (_writeChangesToStep)
                {
                    _step.UseNegativeAmplitude = cb.Checked;
                }
            }
        }

        private void cbSkew_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox cb)
            {
                if (_writeChangesToStep)
                {
                    _step.UseSkew = cb.Checked;
                }
            }
        }

        private void tbNumCurves_TextChanged(object sender, EventArgs e)
        {
            if (sender is TextBox tb)
            {
                if (_writeChangesToStep)
                {
                    try
                    {
                        // int.Parse throws on empty or non-integer text. The catch below turns
                        // that into an error message instead of a step change.
                        int value = int.Parse(tb.Text);
                        // For example, "0" or "11" with a maximum of 10 shows the range error, and
                        // NumPeaksToFind keeps its previous value.
                        if (value <= 0 || value > _step.MaxPeaksSupported)
                        {
                            epNumPeaks.SetError(tb, $"Max supported peaks is between 1 and 10");
                        }
                        else
                        {
                            _step.NumPeaksToFind = value;
                            // An empty error string clears any error shown earlier on the box.
                            epNumPeaks.SetError(tb, string.Empty);
                        }
                    }
                    catch
                    {
                        epNumPeaks.SetError(tb, "Input value must be an integer");
                    }
                }
            }
        }

        private void cbUseSlope_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox cb)
            {
                if (_writeChangesToStep)
                {
                    _step.UseSlope = cb.Checked;
                }
            }
        }
    }
}
