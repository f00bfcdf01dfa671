using System.Diagnostics.CodeAnalysis;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// ArInfoOptionsHelper provides the options page entry for the instrument information page.
    /// </summary>
    internal class ArInfoOptionsHelper : ArOptionsHelperBase
    {
        /// <summary>
        /// Constructor, requires a pointer to the instrument to get at the actual instrument hardware.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214: Do not call overridable methods in constructors", Justification = "This was copied from TemperatureOptions but not sure all rules apply")]
        public ArInfoOptionsHelper(IInstrumentAr instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// Parameterless constructor for derived types; Instrument is then supplied by the base
        /// class.
        /// </summary>
        protected ArInfoOptionsHelper()
        {
        }

        #region Abstract overrides
        /// <summary>
        /// Gets a description of the group named in TreeView.
        /// </summary>
        public override string ComboListString
        {
            get { return Resources.ARInfoOptions; }
        }

        /// <summary>
        /// Gets the title of the options form (page).
        /// </summary>
        public override string LabelHeader
        {
            get
            {
                // DCR is checked before DHR, so an instrument reporting both gets the DCR title.
                if (Instrument.IsDcrInstrument) return Resources.DcrInfoOptionsTitle;
                if (Instrument.IsDhrInstrument) return Resources.DHRInfoOptionsTitle;
                return Resources.ARInfoOptionsTitle;
            }
        }

        /// <summary>
        /// Gets the picture shown in the header of the options form (page).
        /// </summary>
        public override Image PictureHeader
        {
            get
            {
                if (Instrument.IsDcrInstrument) return Resources.DcrSmall;
                // The DhrX variant of the DHR family has its own header picture.
                if (Instrument.IsDhrInstrument)
                    return Instrument.IsDhrXInstrument ? Resources.HRXSmall : Resources.dhrinstrument_small;

                return Resources.arinstrument_small;
            }
        }

        /// <summary>
        /// Gets the master form that can be added by the caller.
        /// </summary>
        public override Panel OptionForm
        {
            get
            {
                // The page is created on first request and then reused, so its event subscriptions
                // are made only once per helper.
                if (Form == null)
                {
                    Form = new ArInfoOptions(Instrument);
                }

                // Callers receive the inner options panel, not the ArInfoOptions control itself.
                return Form.MasterForm;
            }
        }
        #endregion
    }
}
