/*
 * Contract for converting one procedure document and returning whether the conversion succeeded.
 */
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;

namespace CalroVex.Utils.AresG2ProcToG3
{
    public interface IProcedureConverter
    {
        bool Convert(ProcedureDocBase procDocToConvert);
    }
}
