/*
 * Gathers the option sub-forms shown for one instrument, with the instrument's type name as the
 * title. The list is filled once in the constructor, and each OptionItems call returns a new array
 * copied from it. AvailableOffline is never assigned, so it stays false.
 */
using System.Collections.Generic;
using System.IO.Ports;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.TmaUI.Options
{
    public class TmaOptionsItems : IOptionItem
    {
        private readonly IInstrument _instrument;
        private readonly List<IOptionSubForm> _subForms;

        public TmaOptionsItems(IInstrument instrument)
        {
            _subForms = new List<IOptionSubForm>();
            _instrument = instrument;

            // An offline instrument keeps an empty list, so OptionItems yields an empty array.
            if (!_instrument.IsOnline) return;

            _subForms.Add(new TmaOptions(Resources.InformationTitle, _instrument));
           _subForms.Add(new TmaOptions(Resources.DSCOptionDSC, _instrument));
            // A TMARH instrument gets three sub-forms (information, general, CTE standard). Other
            // types also get temperature calibration, placed third.
            if (_instrument.InstrumentType != InstrumentType.TMARH)
            {
                _subForms.Add(new TmaTempCalOptions(_instrument));
            }
            _subForms.Add(new TMACteStandardOptions(_instrument));

       }

        public string Title => _instrument.InstrumentTypeName;

        public IOptionSubForm[] OptionItems => _subForms.ToArray();
        public bool AvailableOffline { get; }
    }
}
