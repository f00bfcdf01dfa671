/*
 * Holds one script button's settings in a form XmlSerializer can write and read. The image lives
 * in ActualImage as a BitmapSource, which XML skips. ImageBuffer turns it into PNG bytes under an
 * "Image" element when saving and rebuilds it when loading. A new instance starts with a
 * transparent colour.
 */
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace Trios.PyThunkHelpers.QCView
{
    public class ButtonData
    {
        public Color ButtonColor { get; set; }
        public string Text { get; set; }
        public string DescriptionText { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// Excluded from XML because ImageBuffer already carries the same picture as bytes.
        /// </summary>
        [XmlIgnore]
        public BitmapSource ActualImage { get; set; }
        public string ScriptPath { get; set; }
        public bool IsUtilsScript { get; set; }
        public string DrawerName { get; set; }

        public ButtonData()
        {
            this.ButtonColor = Colors.Transparent;
        }

        /// <summary>
        /// The getter returns null when there is no image, otherwise a one-frame PNG. The setter
        /// clears the image on null.
        /// </summary>
        [XmlElement("Image")]
        public byte[] ImageBuffer
        {
            get
            {
                byte[] buff = null;
                if (ActualImage != null)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(ActualImage));
                        encoder.Save(stream);
                        buff = stream.ToArray();
                    }
                }
                return buff;
            }
            set
            {
                if (value == null)
                {
                    ActualImage = null;
                }
                else
                {
                    using (MemoryStream stream = new MemoryStream(value))
                    {
                        // OnLoad reads every pixel before the using block disposes the stream, so
                        // the frame does not depend on it afterwards. Only the first frame is
                        // kept.
                        var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                        ActualImage = decoder.Frames[0];
                    }
                }
            }
        }
    }
}
