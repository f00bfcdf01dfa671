/*
 * Supplies one entry of an instrument options dialog, chosen by the option name string passed in:
 * a header label, a header picture and a settings panel. The panel is built on first request, kept
 * in BasePanel and returned again on later requests until DialogClosed disposes it. Only the
 * DSCOptionDSC and InformationTitle names build a panel; any other name makes OptionForm throw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentTriosTma;
using CalroVex.InstrumentTriosTmaRH;
using CalroVex.Mercury.GeneralUI.Options;
using CalroVex.Mercury.General;

namespace CalroVex.Mercury.TmaUI.Options
{
    public class TmaOptions : IOptionSubForm
    {
        string _name;
        #region 

        protected Panel BasePanel;

        protected IInstrument Instrument;

        public TmaOptions(string optionName, IInstrument theInstrument = null)
        {
            _name = optionName;
            Instrument = theInstrument;

            TriosMercuryCommonInstrument _Dsc = theInstrument.InstrumentType == InstrumentType.TMARH ?
                (TriosMercuryCommonInstrument)(theInstrument as TriosTmaRHInstrument) : (theInstrument as TriosTmaInstrument);

        }
        #endregion

        /// <summary>
        /// Leaves the name and instrument unset.
        /// </summary>
        public TmaOptions()
        {
        }

        string IOptionSubForm.ComboListString { get { return _name; } }

        /// <summary>
        /// Clearing the field after disposal makes the next OptionForm access build a new panel
        /// rather than return a disposed one.
        /// </summary>
        void IOptionSubForm.DialogClosed()
        {
            if (BasePanel != null)
            {
                BasePanel.Dispose();
                BasePanel = null;
            }
        }

        /// <summary>
        /// An AutoSampler or AutoLoader name gets its own label, although OptionForm has no panel
        /// for either. Any unmatched name falls back to "TMA".
        /// </summary>
        string IOptionSubForm.LabelHeader
        {
            get
            {
                if (_name == Resources.AutoSampler)
                    return Resources.DSCOptionAutoSamplerText;
                if (_name == Resources.AutoLoader)
                    return Resources.AutoLoaderSettings;
                if (_name == Resources.DSCOptionDSC)
                    return Resources.DSCOptionDSCText;
                if (_name == Resources.InformationTitle)
                    return Resources.InformationTitle;
                return "TMA";
            }
        }

        Panel IOptionSubForm.OptionForm
        {
            get
            {
                // The online check comes before the cache check, so a panel that is already cached
                // is still withheld while the instrument is offline.
                if (!Instrument.IsOnline)
                    return null;

                if (BasePanel == null)
                {
                    if (_name == Resources.DSCOptionDSC)
                       BasePanel = new TMAGeneralOptionsv2(Instrument);
                
                    else if (_name == Resources.InformationTitle)
                        BasePanel = new InformationOptions(Instrument);

                    else throw new Exception(Resources.NGDSCOptions_OptionForm_Unknown_option);
                }

                return BasePanel;
            }
        }

        /// <summary>
        /// Returns null for every name except the two that OptionForm can build.
        /// </summary>
        Image IOptionSubForm.PictureHeader
        {
            get
            {
                if (_name == Resources.DSCOptionDSC)
                    return Resources.GlobalSettingsImage;
                else if (_name == Resources.InformationTitle)
                      return Resources.Computer;

                return null;
            }
        }
    }
}
