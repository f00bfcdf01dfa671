/*
 * Supplies the options dialog with the gap entry: its list text, a header label chosen by
 * instrument type, and the gap editor panel, which is built on the first OptionForm read and
 * reused afterwards.
 */
using System.Windows.Forms;
using System.Drawing;


using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

    #region << ArGapOptionsHelper >>

    class ArGapOptionsHelper : ArOptionsHelperBase
    {
        #region Constructor

        public ArGapOptionsHelper(IInstrumentAr instrument)
            : base(instrument)
        {

        }
        protected ArGapOptionsHelper() : base()
        {


        }
        #endregion
        #region Public Properties

        public override string ComboListString
        {
            get { return Properties.Resources.GapOptionsText; }
        }

        public override string LabelHeader
        {
            get
            {
                // Dcr is checked before Dhr, and instruments matching neither get the generic gap
                // header.
                if (Instrument.IsDcrInstrument)
                {
                    return Properties.Resources.DcrGapOptionsHeader;
                }

                else if (Instrument.IsDhrInstrument)
                {
                    return Properties.Resources.DHRGapOptionsHeader;
                }

                return Properties.Resources.GapOptionsHeader;
            }
        }

        public override Image PictureHeader
        {
            // Unlike the header text, the image is the same for every instrument type.
            get { return Properties.Resources.gap_control_large; }
        }

        public override Panel OptionForm
        {
            get
            {
                // Only the first read constructs ArGapOptions with the current Instrument, and
                // later reads return that panel's MasterForm again.
                if (Form == null)
                {
                    Form = new ArGapOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }

        #endregion

    }

    #endregion
}
