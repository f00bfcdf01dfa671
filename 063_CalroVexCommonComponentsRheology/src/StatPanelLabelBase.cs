/*
 * Wraps a status bar label for a stat panel. The constructor blanks the label's text and image.
 * Setting ImageId shows the matching picture from Images, but only once an image list has been
 * assigned.
 */
using CalroVex.Utils;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Pop routines don't have their constructors called.  So we are responsible for implementing an Initialize member.
    /// </summary>
    public class StatPanelLabelBase : StatPanelBase
    {
        private int _imageId = -1;

        #region Statics
        #endregion

        #region Constructors
        public StatPanelLabelBase(IStatusBarLabel theLabelIn)
        {
            TheLabel = theLabelIn;

            TheLabel.Text = "";
            TheLabel.Image = null;
        }
        #endregion

        #region Drawing Attributes/Properties
        public int ImageId
        {
            get { return _imageId; }
            set
            {
                _imageId = value;
                // Without an image list the id is only stored, and it is not applied later when
                // Images is set.
                if (null != Images)
                    TheLabel.Image = Images.Images[_imageId];
            }
        }
        #endregion

        #region Public Attributes/Properties
        public IStatusBarLabel TheLabel { get; set; }
        public ImageList Images { get; set; }
        #endregion
    }
}
