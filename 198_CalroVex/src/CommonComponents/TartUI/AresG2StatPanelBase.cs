using CalroVex.Utils;
using System.Windows.Forms;
using System.Globalization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.TartUI
{
    /// <summary>
    /// This is a base class which implements a solnid implementation of an instrument panel.  It is the design responsibility of implementing 
    /// classes to override methods and properties to provide the desired appearance and behavior.
    /// </summary>
    /// <remarks>
    /// This class is used to build panels for the instrument portion of the status bar (a multi-pane label) that displays current instrument status.
    /// 
    /// Items that need to be customized include, but are not limited to...
    /// 
    /// The onscreen text for an implementing control should be defined in the Tick method, however a blank implementation which just
    /// increments an internal state and visual state (based on images) is provided.
    /// 
    /// Any desired icons should be overriden in the ImageID property.
    /// </remarks>
    public class AresG2StatPanelBase
    {
        /// <summary>
        /// Label this panel writes into; the constructor uses it at once, so it must not be null.
        /// </summary>
        public IStatusBarLabel TheLabel
        {
            get;
            set;
        }

        public ImageList Images
        {
            get;
            set;
        }

        public IInstrument Instrument { get; set; }

        StatPanelImage imageID = StatPanelImage.Invalid;



        /// <summary>
        /// The label is cleared before ImageID is set, because that setter writes to the label.
        /// </summary>
        public AresG2StatPanelBase(IStatusBarLabel theLabelIn, StatPanelImage initialImage = StatPanelImage.Invalid)
        {
            TheLabel = theLabelIn;
            TheLabel.Text = "";
            TheLabel.Image = null;
            ImageID = initialImage;
        }

        /// <summary>
        /// Setting NoImage clears the label image; other values are used as an index into Images
        /// and are skipped while Images is null.
        /// </summary>
        public StatPanelImage ImageID
        {
            //Hides the ImageID setting and turns it into the image in the Image list.
            get
            {
                return imageID;
            }
            set
            {
                imageID = value;
                if (imageID == StatPanelImage.NoImage)
                    TheLabel.Image = null;
                else if (Images != null)
                    TheLabel.Image = Images.Images[(int)imageID];
            }
        }

        public ISuperTartDB SuperTart { get; set; }

        #region Methods
        public virtual void Tick()
        {
            // Default Tick cycles State through 0 to 15 and shows it both as image index and text,
            // so Images should hold at least 16 images when this is not overridden.
            State = (State + 1) % 16;
            ImageID = (StatPanelImage)State;
            TheLabel.Text = State.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
        public virtual int State { get; set; }
        public virtual int ViewMode { get; set; }
    }
}
