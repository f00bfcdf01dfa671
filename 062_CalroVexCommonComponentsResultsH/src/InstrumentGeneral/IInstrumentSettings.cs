/*
 * Loads instrument settings, optionally from a named file, and saves them. Each call returns a
 * bool.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentSettings
    {
        bool LoadInstrument();
        bool LoadInstrument(string fileName);
        bool SaveInstrument();
    }
}
