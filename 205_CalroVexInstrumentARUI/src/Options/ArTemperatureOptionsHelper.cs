/*
 * Supplies the temperature page of the instrument options: its list text, a header chosen by
 * instrument type, an image, and its panel. The panel comes from an ArTemperatureOptions built on
 * first request and stored in the inherited Form.
 */
using System.Drawing;
using CalroVex.InstrumentARUI.Options;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.InstrumentAR;
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI.Options
{
    class ArTemperatureOptionsHelper : ArOptionsHelperBase
    {
        public ArTemperatureOptionsHelper(IInstrumentAr instrument)
            : base(instrument)
        {
        }

        protected ArTemperatureOptionsHelper()
        {
        }

        public override string ComboListString { get { return Resources.TemperatureOptionsText; } }

        public override string LabelHeader
        {
            get
            {
                // DCR is checked first, so an instrument reporting both DCR and DHR gets the DCR
                // header.
                if (Instrument.IsDcrInstrument)
                {
                    return Resources.DcrTemperatureOptionsHeader;
                }
                else
                    return Instrument.IsDhrInstrument ? Resources.DHRTemperatureOptionsHeader : Resources.TemperatureOptionsHeader;
            }
        }
        
        public override Image PictureHeader { get { return Resources.environmental_large; } }

        public override Panel OptionForm
        {
            get
            {
                // Built only on first access, so later calls return the same form's MasterForm
                // instead of a new one.
                if (Form == null)
                {
                    Form = new ArTemperatureOptions(Instrument);
                }
                return Form.MasterForm;
            }
        }
    }
}
