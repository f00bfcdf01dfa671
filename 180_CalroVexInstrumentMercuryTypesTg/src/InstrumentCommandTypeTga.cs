using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga
{
    /// <summary>
    /// TGA names for the instrument command types; each is cast to InstrumentCommandType.
    /// </summary>
    public enum InstrumentCommandTypeTga
    {
        ReadProperty = (int)InstrumentCommandType.GetProperty,
        SettingOrProperty = (int)InstrumentCommandType.Action,
    }
}
