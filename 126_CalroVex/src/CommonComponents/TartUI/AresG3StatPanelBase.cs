using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    /// <summary>
    /// helper class to construct a standard Tart status panel
    /// derived classes can set up and maintain behavior of the underlying label
    /// </summary>
    internal class AresG3StatPanelBase
    {
        #region Properties

        /// <summary>
        /// The label is set once at construction; ImageID and Tick write through to it, so it must
        /// not be null.
        /// </summary>
        internal IStatusBarLabel TheLabel { get; set; }
        internal ImageList Images { get; set; }
        internal IInstrument Instrument { get; set; }

        private StatPanelImage imageID = StatPanelImage.Invalid;

        #endregion Properties

        #region Construction

        internal AresG3StatPanelBase(IStatusBarLabel theLabelIn, StatPanelImage initialImage = StatPanelImage.Invalid)
        {
            TheLabel = theLabelIn;
            TheLabel.Text = "";
            TheLabel.Image = null;

            // Images is still null here, so a non-NoImage initial value is only recorded and no
            // picture is shown until a later set.
            ImageID = initialImage; // display supplied initial image
        }

        #endregion Construction

        #region Override Points

        internal StatPanelImage ImageID
        {
            get
            {
                return imageID;
            }
            set
            {
                imageID = value;

                // The setter indexes the image list by the enum value, so every image value other
                // than NoImage must be a valid index into Images.
                if (imageID == StatPanelImage.NoImage)
                    TheLabel.Image = null;
                else if (Images != null) // don't display an image if panel has no image list
                    TheLabel.Image = Images.Images[(int)imageID];
            }
        }

        /// <summary>
        /// Cycles State through 0 to 15 and shows each step as both image and number, so the image
        /// list needs at least 16 entries.
        /// </summary>
        internal virtual void Tick()
        {
            State = (State + 1) % 16;
            ImageID = (StatPanelImage)State;
            TheLabel.Text = State.ToString(CultureInfo.InvariantCulture);
        }

        internal virtual int State { get; set; }

        #endregion Override Points
    }

} // ns: CalroVex.CommonComponents.TartUI
