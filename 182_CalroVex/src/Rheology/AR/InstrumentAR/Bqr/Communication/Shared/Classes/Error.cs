/*
 * Empty base class for errors; the response types constrain their error type to it.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes {
    public class Error {
    }
}
