using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// The main (instrument-wide) control of an ARES G3: its database link and the tart values it
    /// maps to scalars.
    /// </summary>
    public interface IAresG3MainControl
    {
        ISuperTartDB Tart { get; }
        TartValueScalarDictionary TartScalarDic { get; }
    }
}
