/*
 * Lists the option pages the options dialog shows for a Mercury TGA instrument. For an online
 * instrument it creates an information page, a general TGA page and a temperature calibration
 * page, in that order. Each read of OptionItems returns a new array of them.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.Options
{
    internal class MercuryTgaOptionsItems : IOptionItem
    {
        #region Data Elements

        private readonly IInstrument _instrument;
        private readonly List<IOptionSubForm> _subForms;

        #endregion

        #region Constructors

        public MercuryTgaOptionsItems(IInstrument instrument)
        {
            _subForms = new List<IOptionSubForm>();
            _instrument = instrument;

            // An offline instrument gets no pages, so OptionItems returns an empty array rather
            // than null.
            if (!_instrument.IsOnline)
                return;

            _subForms.Add(new TgaOptions(ThermalResources.Properties.Resources.InformationTitle, _instrument));
            _subForms.Add(new TgaOptions(ThermalResources.Properties.Resources.DSCOptionDSC, _instrument));
            _subForms.Add(new Mercury.GeneralUI.Options.TempCalOptions(_instrument));
        }

        #endregion

        #region IOptionItem Members

        public string Title => _instrument.InstrumentTypeName;

        public IOptionSubForm[] OptionItems => _subForms.ToArray();

        /// <summary>
        /// This property is never assigned, so it always reads false.
        /// </summary>
        public bool AvailableOffline { get; }

        #endregion
    }
}
