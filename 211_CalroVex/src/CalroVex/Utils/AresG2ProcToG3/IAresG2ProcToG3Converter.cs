/*
 * Contract for converting a source procedure into a destination, with an option to verify the
 * result.
 */
namespace CalroVex.Utils.AresG2ProcToG3
{
    public interface IAresG2ProcToG3Converter
    {
        void Convert(string source, string dest, bool verify);
    }
}
