using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.Options
{
    /// <summary>
    /// Option tree entry for an SDT; an offline instrument gets an empty list of pages.
    /// </summary>
    internal class MercurySdtOptionsItems : IOptionItem
    {
        private readonly IInstrument _instrument;
        private readonly List<IOptionSubForm> _subForms;

        public MercurySdtOptionsItems(IInstrument instrument)
        {
            _subForms = new List<IOptionSubForm>();
            _instrument = instrument;

            if (!_instrument.IsOnline)
                return;

            // Pages appear in this order: information, sampler, then heat capacity standards.
            _subForms.Add(new SdtOptions(Resources.InformationTitle, _instrument));
            _subForms.Add(new SdtOptions(Resources.AutoSampler, _instrument));
            _subForms.Add(new SdtHeatCapacityOptions(_instrument));
        }

        public string Title => _instrument.InstrumentTypeName;

        public IOptionSubForm[] OptionItems => _subForms.ToArray();

        public bool AvailableOffline { get; }
    }

    /// <summary>
    /// Option page for one SDT settings category, picked by the name passed in; the same name
    /// decides the header text, the picture and which panel is built.
    /// </summary>
    internal class SdtOptions : IOptionSubForm
    {
        private readonly string _name;
        protected Panel BasePanel;
        protected IInstrument Instrument;

        public SdtOptions(string optionName, IInstrument theInstrument = null)
        {
            _name = optionName;
            Instrument = theInstrument;
        }

        string IOptionSubForm.ComboListString => _name;

        void IOptionSubForm.DialogClosed()
        {
            if (BasePanel != null)
            {
                BasePanel.Dispose();
                BasePanel = null;
            }
        }

        string IOptionSubForm.LabelHeader
        {
            get
            {
                if (_name == Resources.AutoSampler)
                    return Resources.DSCOptionAutoSamplerText;
                if (_name == Resources.InformationTitle)
                    return Resources.InformationTitle;
                return "";
            }
        }

        Panel IOptionSubForm.OptionForm
        {
            get
            {
                if (!Instrument.IsOnline) return null;
                if (BasePanel != null) return BasePanel;

                if (_name == Resources.AutoSampler)
                    BasePanel = new SdtAutoSamplerOptions(Instrument);
                else if (_name == Resources.InformationTitle)
                    BasePanel = new Mercury.GeneralUI.Options.InformationOptions(Instrument);
                else
                    throw new Exception(Resources.NGDSCOptions_OptionForm_Unknown_option);

                return BasePanel;
            }
        }

        Image IOptionSubForm.PictureHeader
        {
            get
            {
                if (_name == Resources.AutoSampler)
                    return Resources.AutoSamplerImage;
                if (_name == Resources.InformationTitle)
                    return Resources.Computer;
                return null;
            }
        }
    }
}
