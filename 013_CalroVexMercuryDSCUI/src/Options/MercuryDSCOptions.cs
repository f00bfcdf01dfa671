using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.DSCUI.Options
{
    /// <summary>
    /// Builds the option pages for the connected instrument. Which pages exist depends on the
    /// online state and the model, and OptionItems returns them in the order they are added here.
    /// </summary>
    public class MercuryDSCOptionsItems : IOptionItem
    {
        readonly List<IOptionSubForm> _subForms = new List<IOptionSubForm>();
        IInstrument _instrument;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">Class instance of InstrumentService or Instrument interface</param>
        public MercuryDSCOptionsItems(IInstrument instrument)
        {
            _instrument = instrument;

            // An offline instrument gets no pages at all, so OptionItems returns an empty array
            // while Title still works.
            if (!_instrument.IsOnline) return;

            // these option forms are only visible if the instrument is online
            _subForms.Add(new DSCOptions(Resources.DSCOptionInformation, _instrument));

            _subForms.Add(new DSCOptions(Resources.DSCOptionDSC, _instrument));

            //Do not include cooler and autosampler options for MC.
            if (((TriosMercuryDSCInstrument) instrument).TheMercuryInstrument.Cortex.Model != MercuryInstrumentModels.MC)
            {
                _subForms.Add(new DSCOptions(Resources.DSCOptionCooler, _instrument));
                if (((TriosMercuryDSCInstrument) instrument).TheMercuryInstrument.Cortex.Model != MercuryInstrumentModels.DSC_24)
                {
                    _subForms.Add(new DSCOptions(Resources.DSCOptionAutoSampler, _instrument));
                }
            }

            // The temperature calibration page is added for every online model, MC and DSC_24
            // included.
            _subForms.Add(new GeneralUI.Options.TempCalOptions(_instrument));

            //Do not include for DSC-24.
            if (((TriosMercuryDSCInstrument) instrument).TheMercuryInstrument.Cortex.Model != MercuryInstrumentModels.DSC_24)
            {
                _subForms.Add(new DSCHeatCapacityOptions(_instrument));
            }
        }

        /// <summary>
        /// Gets the Title
        /// </summary>
        public string Title
        {
            // Read from the instrument on each call rather than cached.
            get { return _instrument.InstrumentTypeName; }
        }

        /// <summary>
        /// Gets the option items
        /// </summary>
        public IOptionSubForm[] OptionItems
        {
            // Returns a new array each call, so callers cannot change the internal list.
            get { return _subForms.ToArray(); }
        }

        /// <summary>
        /// Gets the Available offline status
        /// </summary>
        public bool AvailableOffline { get; }
    }

    /// <summary>
    /// This class is used to present Instrument Options in the options form
    /// Note: The IOption interface presents 2 roles; a combobox item, and an enclosure for a form.
    /// This class is generic in that it can contain any winform user control that is passed to its constructor.
    /// </summary>
    internal class DSCOptions : IOptionSubForm
    {
        #region Private Variables

        /// <summary>
        /// Compared by value against the resource strings. OptionForm throws for any name other
        /// than DSC, cooler, autosampler or information.
        /// </summary>
        readonly string _name;

        #endregion

        #region Protected Variables

        protected Panel BasePanel;
        protected IInstrument Instrument;

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="optionName">passed optionName parameter to indicate what type of options to create</param>
        /// <param name="theInstrument"> an interface pointer to the instrument so the options
        /// may hook into the instrument event handlers for updating status.</param>
        public DSCOptions(string optionName, IInstrument theInstrument = null)
        {
            // The parameterless constructor leaves both fields null. OptionForm needs Instrument
            // set, because it reads IsOnline before anything else.
            _name = optionName;
            Instrument = theInstrument;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DSCOptions()
        {
        }

        #endregion

        #region IOption Members

        /// <summary>
        /// The name to appear in the Options Combobox
        /// </summary>
        string IOptionSubForm.ComboListString
        {
            get { return _name; }
        }

        /// <summary>
        /// The method to be called when the form (in the options container) is closing
        /// so as to unhook events, dispose of the form, set the form to null etc.
        /// Pass the form some kind of command to turn off timers etc.
        /// </summary>
        void IOptionSubForm.DialogClosed()
        {
            // Nulling the panel after disposal makes the next OptionForm access build a fresh
            // panel instead of returning a disposed one.
            if (BasePanel != null)
            {
                ((IDisposable) BasePanel).Dispose();
                BasePanel = null;
            }
        }

        /// <summary>
        /// The label which appears at the top of the page in the Header
        /// </summary>
        string IOptionSubForm.LabelHeader
        {
            get
            {
                // The information page has no header text and gets an empty string.
                if (_name == Resources.DSCOptionAutoSampler)
                    return Resources.DSCOptionAutoSamplerText;
                else if (_name == Resources.DSCOptionCooler)
                    return Resources.DSCOptionCoolerText;
                else if (_name == Resources.DSCOptionDSC)
                    return Resources.DSCOptionDSCText;
                else
                    return "";
            }
        }

        /// <summary>
        /// The actual option form instance
        /// </summary>
        Panel IOptionSubForm.OptionForm
        {
            get
            {
                // If the instrument has gone offline, this returns null and any existing panel is
                // left as it is.
                if (!Instrument.IsOnline)
                {
                    return null;
                }

                // The panel is created lazily on first access and reused until DialogClosed
                // disposes it.
                if (BasePanel == null)
                {
                    if (_name == Resources.DSCOptionDSC)
                        BasePanel = new DSCGeneralOptions(Instrument);
                    
                    else if (_name == Resources.DSCOptionCooler)
                        BasePanel = new DSCCoolerOptions(Instrument);

                    else if (_name == Resources.DSCOptionAutoSampler)
                        BasePanel = new DSCAutoSamplerOptions(Instrument);

                    else if (_name == Resources.DSCOptionInformation)
                        BasePanel = new GeneralUI.Options.InformationOptions(Instrument);

                    else throw new Exception(Resources.NGDSCOptions_OptionForm_Unknown_option);
                }

                return BasePanel;
            }
        }

        /// <summary>
        /// The image which appears in the left-bottom part of the page
        /// </summary>
        Image IOptionSubForm.PictureHeader
        {
            get
            {
                // Any name without an image returns null.
                if (_name == Resources.DSCOptionAutoSampler)
                    return Resources.AutoSamplerImage;
                else if (_name == Resources.DSCOptionCooler)
                    return Resources.CoolerImage;
                else if (_name == Resources.DSCOptionDSC)
                    return Resources.GlobalSettingsImage;
                else if (_name == Resources.DSCOptionInformation)
                    return Resources.Computer;
                else
                    return null;
            }
        }

        #endregion
    }
}
