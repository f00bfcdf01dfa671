/*
 * Supplies the options dialog with the flow entry: its list text, a header label and image picked
 * by instrument type, and the flow editor panel. The ArFlowOptions panel is created on the first
 * OptionForm read and kept in Form, so its cloned flow options and any pending edits persist
 * across later reads. They reach the instrument only when that panel's SaveDataChanges finds no
 * errors, some changes and an instrument that is neither running nor busy.
 */
using System.Windows.Forms;
using System.Drawing;


using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

    #region << ArFlowOptionsHelper >>

    class ArFlowOptionsHelper : ArOptionsHelperBase
    {
        #region Constructor

        public ArFlowOptionsHelper(IInstrumentAr instrument)
            : base(instrument)
        {

        }
        protected ArFlowOptionsHelper() : base()
        {


        }
        #endregion
        #region Public Properties

        public override string ComboListString
        {
            get { return Properties.Resources.FlowOptionsText; }
        }

        public override string LabelHeader
        {
            get
            {
                // Dcr wins over Dhr, and any other instrument gets the generic flow header.
                if (Instrument.IsDcrInstrument)
                {
                    return Properties.Resources.DcrFlowOptionsHeader;
                }

                else if (Instrument.IsDhrInstrument)
                {
                    return Properties.Resources.DHRFlowOptionsHeader;
                }

                return Properties.Resources.FlowOptionsHeader;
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
                // Creating the panel once keeps a single clone of the flow options instead of
                // rereading the instrument on each request.
                if (Form == null)
                {
                    Form = new ArFlowOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }

        #endregion

    }

    #endregion
}
