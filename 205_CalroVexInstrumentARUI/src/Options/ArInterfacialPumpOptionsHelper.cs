/*
 * Registers the interfacial pump options in the options list, giving its list text, header title
 * and an instrument-dependent header picture. It creates the panel lazily on first request.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Options
{
    internal class ArInterfacialPumpOptionsHelper: ArOptionsHelperBase
    {
        protected ArInterfacialPumpOptionsHelper() { }
        public ArInterfacialPumpOptionsHelper(IInstrumentAr instrument) : base(instrument) { }

        public override string ComboListString => Resources.InterfacialPumpOptions;
        public override string LabelHeader => Resources.InterfacialPumpOptionsTitle;
        /// <summary>
        /// DHR-X instruments get one picture, other DHR instruments another, and all remaining
        /// instruments the AR picture.
        /// </summary>
        public override Image PictureHeader => Instrument.IsDhrInstrument ? Instrument.IsDhrXInstrument ? Resources.HRXSmall : Resources.dhrinstrument_small : Resources.arinstrument_small;
        public override Panel OptionForm
        {
            get
            {
                // The form is created once and reused on later requests.
                if (Form == null)
                {
                    Form = new ArInterfacialPumpOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }
    }
}
