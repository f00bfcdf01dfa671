using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Supplies the all steps options page.
    /// </summary>
    internal class ArAllStepsOptionsHelper : ArOptionsHelperBase
    {
        protected ArAllStepsOptionsHelper() { }
        public ArAllStepsOptionsHelper(IInstrumentAr instrument) : base(instrument) { }

        public override string ComboListString => Resources.AllStepsOptionsText;

        /// <summary>
        /// DCR is tested before DHR, so the DCR header wins when both flags are set.
        /// </summary>
        public override string LabelHeader => Instrument.IsDcrInstrument
                                                  ? Resources.DcrAllStepsOptionsHeader
                                                  : Instrument.IsDhrInstrument
                                                      ? Resources.DHRAllStepsOptionsHeader
                                                      : Resources.AllStepsOptionsHeader;

        public override Image PictureHeader
        {
            get
            {
                if (Instrument.IsDcrInstrument)
                {
                    return Resources.DcrSmall;
                }
                if (Instrument.IsDhrInstrument)
                {
                    return Instrument.IsDhrXInstrument ? Resources.HRXSmall : Resources.dhrinstrument_small;
                }
                return Resources.arinstrument_small;
            }
        }

        public override Panel OptionForm
        {
            get
            {
                // The panel is built once on first access and reused afterwards.
                if (Form == null)
                {
                    Form = new ArAllStepsOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }
    }
}
