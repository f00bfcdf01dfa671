using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Supplies the manual oscillation options page, offered when the instrument supports the
    /// manual oscillation procedure.
    /// </summary>
    internal class ArManualOscillationOptionsHelper : ArOptionsHelperBase
    {
        protected ArManualOscillationOptionsHelper() { }
        public ArManualOscillationOptionsHelper(IInstrumentAr instrument) : base(instrument) { }

        public override string ComboListString => Resources.ManualOscillationOptionsText;
        public override string LabelHeader => Instrument.IsDhrInstrument ? Resources.DHRManualOscillationOptionsHeader : Resources.ManualOscillationOptionsHeader;
        public override Image PictureHeader => Resources.ManualOscillationInputLarge;
        public override Panel OptionForm
        {
            get
            {
                // The panel is built once on first access and reused afterwards.
                if (Form == null)
                {
                    Form = new ArManualOscillationOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }
    }
}
