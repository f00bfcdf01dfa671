namespace CalroVex.InstrumentARUI.Options
{

using System.Windows.Forms;

using CalroVex.CommonComponents.InstrumentAR;

using CalroVex.Rheology.AR.InstrumentARUI.Properties;
    using System.Drawing;

    /// <summary>
    /// Provides information specific to the oscillation options
    /// and allows them to be put in a combo box
    /// </summary>
    internal class ArOscillationOptionsHelper : ArOptionsHelperBase
    {
        public ArOscillationOptionsHelper(IInstrumentAr instrument) : base(instrument)
        {
        }

        /// <summary>
        /// This constructor leaves the instrument unset, so OptionForm and the header properties
        /// rely on an instrument being supplied some other way.
        /// </summary>
        protected ArOscillationOptionsHelper()
        {
        }

        /// <summary>
        /// Gets the descriptive text for the oscillation options.
        /// </summary>
        public override string ComboListString
        {
            get { return Resources.OscillationOptionsText; }
        }

        /// <summary>
        /// Gets the header text for the oscillation options.
        /// </summary>
        public override string LabelHeader
        {
            get 
            {
                // A Dcr instrument is checked before Dhr, so an instrument reporting both gets the
                // Dcr header.
                if (this.Instrument.IsDcrInstrument)
                {
                    return Resources.DcrOscillationOptionsHeader;
                }
                else
                {
                    // Any instrument that is neither Dcr nor Dhr falls back to the general
                    // oscillation header.
                    return this.Instrument.IsDhrInstrument
                               ? Resources.DHROscillationOptionsHeader
                               : Resources.OscillationOptionsHeader;
                }
            }
        }

        public override Image PictureHeader
        {
            get
            {
                // The picture follows the same precedence as the header: Dcr first, then Dhr, with
                // Dhr-X refined only inside the Dhr branch.
                if (this.Instrument.IsDcrInstrument)
                {
                    return Resources.DcrSmall;
                }
                else
                {
                    // IsDhrXInstrument is consulted only when IsDhrInstrument is true, so a Dhr-X
                    // flag on its own shows the general picture.
                    return this.Instrument.IsDhrInstrument
                               ? this.Instrument.IsDhrXInstrument ? Resources.HRXSmall : Resources.dhrinstrument_small
                               : Resources.arinstrument_small;
                }
            }
        }


        /// <summary>
        /// Gets the panel that controls the options specific to this class.
        /// </summary>
        /// <remarks>The form is created on first use and reused afterwards.</remarks>
        public override Panel OptionForm
        {
            get 
            {
                // Reusing the form keeps unsaved edits and the cloned options between visits to
                // the page; a new form would start again from the instrument's current options.
                if (this.Form == null)
                {
                    this.Form = new ArOscillationOptions(this.Instrument);
                }

                return this.Form.MasterForm;
            }
        }
    }
}
