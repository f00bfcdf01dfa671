/*
 * Contract for converting one step's scalar bucket and for reporting that step's ramp type.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.Utils.AresG2ProcToG3
{
    public interface IProcedureTypeConverter
    {
        bool Convert(ScalarBucket sb);

        string GetRampType();
    }
}
