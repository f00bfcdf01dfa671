using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.RuboTGAUI.Options
{
  /// <summary>
  /// Option pages for a Rubo TGA instrument. The list stays empty while the instrument is offline,
  /// and AvailableOffline is never set, so it is false.
  /// </summary>
  internal class RuboTGAOptionsItems : IOptionItem
  {
    private readonly IInstrument _instrument;
    private readonly List<IOptionSubForm> _subForms;

    public RuboTGAOptionsItems(IInstrument instrument)
    {
      _subForms = new List<IOptionSubForm>();
      _instrument = instrument;

      if (!_instrument.IsOnline)
        return;

      _subForms.Add(new RuboTGAOptions(Resources.InformationTitle, _instrument));
      _subForms.Add(new RuboTGAOptions(Resources.DSCOptionDSC, _instrument));
      _subForms.Add(new RuboTGAOptions(Resources.CuriePointStandards, _instrument));
    }

    public string Title => _instrument.InstrumentTypeName;

    public IOptionSubForm[] OptionItems => _subForms.ToArray();

    public bool AvailableOffline { get; }
  }
}
