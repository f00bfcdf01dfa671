/*
 * Supplies the options dialog with the conditioning entry: its list text, a header label and image
 * picked by instrument type, and the conditioning editor panel. The panel is built on the first
 * OptionForm read, and that same instance is returned afterwards. Edits made on its cloned
 * conditioning options therefore survive switching away and back, until that panel's
 * SaveDataChanges copies them to the instrument.
 */
using System.Windows.Forms;
using System.Drawing;


using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

    #region << ArConditioningOptionsHelper >>

    class ArConditioningOptionsHelper : ArOptionsHelperBase
    {
        #region Constructor

        public ArConditioningOptionsHelper(IInstrumentAr instrument)
            : base(instrument)
        {

        }
        protected ArConditioningOptionsHelper() : base()
        {


        }
        #endregion
        #region Public Properties

        public override string ComboListString
        {
            get { return Properties.Resources.ConditioningOptionsText; }
        }

        public override string LabelHeader
        {
            get
            {
                // Dcr is tested before Dhr, so an instrument reporting both gets the Dcr header,
                // and one reporting neither falls through to the generic header.
                if (Instrument.IsDcrInstrument)
                {
                    return Properties.Resources.DcrConditioningOptionsHeader;
                }


                else if (Instrument.IsDhrInstrument)
                {
                    return Properties.Resources.DHRConditioningOptionsHeader;
                }

                return Properties.Resources.ConditioningOptionsHeader;
            }
        }

        public override Image PictureHeader
        {
            get
            {
                if (Instrument.IsDcrInstrument)
                {
                    return Properties.Resources.DcrSmall;
                }

                else if (Instrument.IsDhrInstrument)
                {
                    // Dhr instruments get the HRX image when IsDhrXInstrument is also set, and the
                    // plain Dhr image otherwise.
                    return Instrument.IsDhrXInstrument ? Properties.Resources.HRXSmall : Properties.Resources.dhrinstrument_small;
                }

                else
                {
                    return Properties.Resources.arinstrument_small;
                }
            }
        }

        public override Panel OptionForm
        {
            get
            {
                if (Form == null)
                {
                    Form = new ArConditioningOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }

        #endregion

    }

    #endregion
}
