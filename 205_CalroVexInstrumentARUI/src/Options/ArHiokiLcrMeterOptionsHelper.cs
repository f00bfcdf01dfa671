using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Supplies the Hioki LCR meter options page, offered when the instrument supports the meter.
    /// </summary>
    internal class ArHiokiLcrMeterOptionsHelper : ArOptionsHelperBase
    {
        protected ArHiokiLcrMeterOptionsHelper() { }
        public ArHiokiLcrMeterOptionsHelper(IInstrumentAr instrument) : base(instrument) { }

        public override string ComboListString => Resources.HiokiLcrMeterOptions;
        public override string LabelHeader => Resources.HiokiLcrMeterOptionsTitle;
        public override Image PictureHeader => Instrument.IsDhrInstrument ? Instrument.IsDhrXInstrument ? Resources.HRXSmall : Resources.dhrinstrument_small : Resources.arinstrument_small;
        public override Panel OptionForm
        {
            get
            {
                // The panel is built once on first access and reused afterwards.
                if (Form == null)
                {
                    Form = new ARHiokiLcrMeterOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }
    }
}
