#region Using directives

using System;using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;using CalroVex.Utils;

#endregion // Using directives

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
	/// <summary>
	/// The base class of all StatPanel objects.
	/// </summary>
	public class StatPanelBase 
    {
        /// <summary>
        /// Gets or sets the instrument.
        /// </summary>
        /// <value>The instrument.</value>
	    public IInstrument Instrument { get; set; }

        /// <summary>
        /// Ticks this instance.  Needed for anything statpanel that uses blinking
        /// or needs to change its text at a certain rate.
        /// </summary>
        public virtual void Tick()
        {
            // Do nothing
        }
    }

    /// <summary>
    /// The base class of all StatPanel objects that wrap a status bar label.
    /// </summary>
    public class StatPanelLabelBase : StatPanelBase 
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="StatPanelLabelBase"/> class.
        /// </summary>
        /// <param name="theLabelIn">The the label in.</param>
        public StatPanelLabelBase(IStatusBarLabel theLabelIn)
		{
			// The label is required. It is used immediately and cleared of both text and image, so
			// every panel starts blank.
			TheLabel = theLabelIn;
            TheLabel.Text = "";
			TheLabel.Image = null;
		}

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label.</value>
        public IStatusBarLabel TheLabel { get; set; }

        /// <summary>
        /// Gets or sets the images.
        /// </summary>
        /// <value>The images.</value>
        public System.Windows.Forms.ImageList Images { get; set; }

        /// <summary>
        /// Gets or sets the image id.
        /// </summary>
        /// <value>The image id.</value>
        public int ImageId
        {
            get
            {
                return _imageId;
            }
            set
            {
                _imageId = value;
                
                // With no image list set, only the index is stored. Setting Images later does not
                // apply it; ImageId must be assigned again.
                if (Images != null)
                {
                    // The index must be within the image list, because an out-of-range value
                    // throws. The starting value of -1 is never applied unless it is assigned.
                    TheLabel.Image = Images.Images[_imageId];
                }
            }
        }

        /// <summary>
        /// The image index.
        /// </summary>
        private int _imageId = -1; // Index in image list
	}
}
