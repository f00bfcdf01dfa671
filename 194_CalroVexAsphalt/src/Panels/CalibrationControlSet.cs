/*
 * Groups the controls that show one calibration entry, namely its name, date, state image,
 * calibrate button and up to two value labels, so they can be passed around and addressed
 * together. The control references are set once in the constructor.
 */
using System.Windows.Forms;

namespace CalroVex.Asphalt.Panels
{
    class CalibrationControlSet
    {
        public CalibrationControlSet(Label nameLabel,
            Label dateLabel, PictureBox stateImage, Button calibrateButton,
            Label valueLabel1 = null, Label valueLabel2 = null)
        {
            NameLabel = nameLabel;
            DateLabel = dateLabel;
            StateImage = stateImage;
            CalibrateButton = calibrateButton;
            // Either value label is null when the caller leaves it out.
            ValueLabel1 = valueLabel1;
            ValueLabel2 = valueLabel2;
        }

        public Label NameLabel { get; private set; }
        public Label DateLabel { get; private set; }
        public PictureBox StateImage { get; private set; }
        public Button CalibrateButton { get; private set; }
        public Label ValueLabel1 { get; private set; }
        public Label ValueLabel2 { get; private set; }
    }
}
