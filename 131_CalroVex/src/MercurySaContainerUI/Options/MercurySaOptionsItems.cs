/*
 * Builds the SA pages of the options dialog. MercurySaOptionsItems collects its sub forms when
 * constructed, and only if the instrument is online then. SaOptions maps its name to a header
 * text, a header image and a lazily created panel, which it disposes when the dialog closes. Each
 * name is compared with resource strings, so it must match one of them for its page to work.
 */
namespace CalroVex.MercurySaContainerUI.Options
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using ThermalResources.Properties;
    using Utils;

    internal class MercurySaOptionsItems : IOptionItem
    {
        private readonly IInstrument _instrument;
        private readonly List<IOptionSubForm> _subForms;

        public MercurySaOptionsItems(IInstrument instrument)
        {
            _subForms = new List<IOptionSubForm>();
            _instrument = instrument;
            // When offline, the list stays empty and no pages are offered. The online state is
            // checked only here, at construction.
            if (!_instrument.IsOnline)
                return;
            // The order of these adds is the order in which OptionItems hands out the pages.
            _subForms.Add(new SaOptions(Resources.InformationTitle, _instrument));
            _subForms.Add(new SaOptions(Resources.DSCOptionDSC, _instrument));
            _subForms.Add(new Mercury.SAUI.Options.HumidityCalOptions(_instrument));
            _subForms.Add(new SaOptions(Resources.AutoSampler, _instrument));
        }

        public string Title => _instrument.InstrumentTypeName;

        /// <summary>
        /// ToArray returns a new array on each call, so callers cannot change the internal list.
        /// </summary>
        public IOptionSubForm[] OptionItems => _subForms.ToArray();

        /// <summary>
        /// This property has no setter and no initializer, so it is always false.
        /// </summary>
        public bool AvailableOffline { get; }
    }

    internal class SaOptions : IOptionSubForm
    {
        string IOptionSubForm.ComboListString => _name;

        /// <summary>
        /// Disposing and clearing the panel makes the next OptionForm request build a new one.
        /// </summary>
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
                // The header text is chosen by comparing the name with resource strings. A name
                // that matches none of them gets an empty header.
                if (_name == Resources.AutoSampler)
                    return Resources.DSCOptionAutoSamplerText;
                if (_name == Resources.AutoLoader)
                    return Resources.AutoLoaderSettings;
                if (_name == Resources.DSCOptionDSC)
                    return Resources.DSCOptionDSCText;
                if (_name == Resources.InformationTitle)
                    return Resources.InformationTitle;
                return "";
            }
        }

        Panel IOptionSubForm.OptionForm
        {
            get
            {
                // When the instrument is offline, no panel is built and null is returned on every
                // request.
                if (!Instrument.IsOnline)
                    return null;

                // The panel is built once and reused until DialogClosed disposes it. A name with
                // no matching panel type throws.
                if (BasePanel == null)
                {
                    if (_name == Resources.DSCOptionDSC)
                        BasePanel = new Mercury.SAUI.Options.SaGeneralOptions(Instrument);
                    else if (_name == Resources.AutoSampler)
                        BasePanel = new Mercury.SAUI.Options.SaAutoSamplerOptions(Instrument);
                    else if (_name == Resources.InformationTitle)
                        BasePanel = new Mercury.GeneralUI.Options.InformationOptions(Instrument);
                    else
                        throw new System.Exception(Resources.NGDSCOptions_OptionForm_Unknown_option);
                }
                return BasePanel;
            }
        }

        System.Drawing.Image IOptionSubForm.PictureHeader
        {
            get
            {
                // A name that matches none of these gives no header image.
                if (_name == Resources.AutoSampler || _name == Resources.AutoLoader)
                    return Resources.AutoSamplerImage;
                if (_name == Resources.DSCOptionDSC)
                    return Resources.GlobalSettingsImage;
                if (_name == Resources.InformationTitle)
                    return Resources.Computer;
                return null;
            }
        }

        protected System.Windows.Forms.Panel BasePanel;
        private string _name;
        protected CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument Instrument;
        /// <summary>
        /// The instrument defaults to null, but OptionForm reads Instrument.IsOnline, so a panel
        /// request needs it to be set.
        /// </summary>
        public SaOptions(string optionName, IInstrument theInstrument = null)
        {
            _name = optionName;
            Instrument = theInstrument;
        }

        public SaOptions()
        {
        }
    }
}
