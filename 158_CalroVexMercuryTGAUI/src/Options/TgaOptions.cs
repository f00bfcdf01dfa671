/*
 * One page of the instrument options dialog, chosen by the display name it is given. That name
 * decides the header text, the header picture and which panel is built. The panel is created on
 * the first OptionForm read for an online instrument, reused after that, and disposed when the
 * dialog closes. For a TGA instrument whose PCU is a TGAPCUNode, the page watches
 * SelectedAutoSamplerOption and renames an autosampler page between AutoSampler and AutoLoader.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.Options
{
    internal class TgaOptions : IOptionSubForm
    {
        #region Data Elements

        private string _name;
        protected Panel BasePanel;
        protected IInstrument Instrument;

        #endregion

        #region Constructors

        public TgaOptions(string optionName, IInstrument theInstrument = null)
        {
            _name = optionName;
            Instrument = theInstrument;

            // Non-TGA instruments, and TGA PCUs of another type, return here without subscribing
            // to any change event.
            if (!(theInstrument is InstrumentTriosMercuryTGA.TriosMercuryTgaInstrument theTga))
                return;

            if (theTga.TheMercuryInstrument.PCU is not InstrumentMercuryTga.Nodes.TGAPCUNode tgaPcu)
                return;
            // Only pages already named AutoSampler or AutoLoader are renamed: Simple selects
            // AutoSampler and every other option selects AutoLoader. LabelHeader and PictureHeader
            // follow the new name at once, but a panel that is already built stays until
            // DialogClosed.
            tgaPcu.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName != "SelectedAutoSamplerOption") return;
                if (_name != ThermalResources.Properties.Resources.AutoSampler &&
                    _name != ThermalResources.Properties.Resources.AutoLoader)
                    return;

                _name = sender is InstrumentMercuryTga.Nodes.TGAPCUNode pcuNode &&
                        pcuNode.SelectedAutoSamplerOption == TGAAutoSamplerOption.Simple
                    ? ThermalResources.Properties.Resources.AutoSampler
                    : ThermalResources.Properties.Resources.AutoLoader;
            };
        }
        /// <summary>
        /// Leaves _name and Instrument null, so Instrument must be set before OptionForm is read.
        /// </summary>
        public TgaOptions()
        {
        }
        #endregion

        #region IOptionSubForm Members

        string IOptionSubForm.ComboListString => _name;

        /// <summary>
        /// Disposing and clearing the panel makes the next OptionForm read build a new one for the
        /// current name.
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
        /// Unknown names give an empty header text.
        /// </summary>
        string IOptionSubForm.LabelHeader
        {
            get
            {
                if (_name == ThermalResources.Properties.Resources.AutoSampler)
                {
                    return ThermalResources.Properties.Resources.DSCOptionAutoSamplerText;
                }

                if (_name == ThermalResources.Properties.Resources.AutoLoader)
                {
                    return ThermalResources.Properties.Resources.AutoLoaderSettings;
                }

                if (_name == ThermalResources.Properties.Resources.DSCOptionDSC)
                    return ThermalResources.Properties.Resources.DSCOptionDSCText;

                if (_name == ThermalResources.Properties.Resources.InformationTitle)
                {
                    return ThermalResources.Properties.Resources.InformationTitle;
                }

                return "";
            }
        }

        Panel IOptionSubForm.OptionForm
        {
            get
            {
                // An offline instrument gets no panel. Once a panel is built, the same one is
                // returned until DialogClosed clears it.
                if (!Instrument.IsOnline) return null;
                if (BasePanel != null) return BasePanel;

                // Only the DSC, AutoSampler, AutoLoader and InformationTitle names build a panel.
                // Any other name throws here on the first read from an online instrument.
                if (_name == ThermalResources.Properties.Resources.DSCOptionDSC)
                    BasePanel = new TgaGeneralOptions(Instrument);
                else if ((_name == ThermalResources.Properties.Resources.AutoSampler) ||
                         (_name == ThermalResources.Properties.Resources.AutoLoader))
                    BasePanel = new TgaAutoSamplerOptions(Instrument);
                else if (_name == ThermalResources.Properties.Resources.InformationTitle)
                {
                    BasePanel = new Mercury.GeneralUI.Options.InformationOptions(Instrument);
                }
                else
                    throw new Exception(ThermalResources.Properties.Resources.NGDSCOptions_OptionForm_Unknown_option);

                return BasePanel;
            }
        }

        /// <summary>
        /// Unknown names give no picture.
        /// </summary>
        Image IOptionSubForm.PictureHeader
        {
            get
            {
                if ((_name == ThermalResources.Properties.Resources.AutoSampler) ||
                    (_name == ThermalResources.Properties.Resources.AutoLoader))
                    return ThermalResources.Properties.Resources.AutoSamplerImage;

                if (_name == ThermalResources.Properties.Resources.DSCOptionDSC)
                    return ThermalResources.Properties.Resources.GlobalSettingsImage;

                if (_name == ThermalResources.Properties.Resources.InformationTitle)
                {
                    return ThermalResources.Properties.Resources.Computer;
                }

                return null;
            }
        }

        #endregion
    }
}
