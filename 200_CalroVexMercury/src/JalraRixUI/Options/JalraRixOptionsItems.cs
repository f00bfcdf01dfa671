using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using JalraRixOptions = CalroVex.Mercury.RuboTGAUI.Options.RuboTGAOptions;

namespace CalroVex.Mercury.JalraRixUI.Options
{
    /// <summary>
    /// Option pages for an JalraRix instrument. The list stays empty while the instrument is
    /// offline, and AvailableOffline is never set, so it is false.
    /// </summary>
    internal class JalraRixOptionsItems : IOptionItem
    {
        private readonly IInstrument _instrument;
        public string Title { get { return _instrument.InstrumentTypeName; } }
        private readonly List<IOptionSubForm> _subForms;
        public IOptionSubForm[] OptionItems { get { return _subForms.ToArray(); } }

        public bool AvailableOffline { get; }

        public JalraRixOptionsItems(IInstrument instrument)
        {
            _subForms = new List<IOptionSubForm>();

            _instrument = instrument;

            // Sub-forms are created only at construction. An instrument that comes online later
            // gets no pages until this object is rebuilt.
            if (!_instrument.IsOnline)
                return;

            _subForms.Add(new JalraRixOptions(Resources.InformationTitle, _instrument));
            _subForms.Add(new JalraRixOptions(Resources.DSCOptionDSC, _instrument));
            _subForms.Add(new JalraRixOptions(Resources.CuriePointStandards, _instrument));
        }

    }
}
