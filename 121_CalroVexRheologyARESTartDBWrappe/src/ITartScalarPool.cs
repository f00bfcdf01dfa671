/*
 * Declares a pool of scalar values addressed by an integer id and a zone, which can be read and
 * written as int or double, pushed to or refreshed from the instrument, and watched through change
 * events.
 */
namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public interface ITartScalarPool {
        bool IsEnabled { get; }
        bool HasScalar(int scalarId);
        double GetDouble(int scalarId, int iZone);
        int GetInt(int scalarId, int iZone);
        /// <summary>
        /// The ScriptScalar overloads name the id by enum and default iZone to -1, while the int-id
        /// overloads require a zone; PushScalarIntToInstrument sends one int on its own.
        /// </summary>
        double GetDouble(ScriptScalar scalarId, int iZone = -1);
        int GetInt(ScriptScalar scalarId, int iZone = -1);
        bool SetInt(int scalarId, int iValue, int iZone);
        bool SetDouble(int scalarId, double dValue, int iZone);
        bool SetInt(ScriptScalar scalarId, int iValue, int iZone = -1);
        bool SetDouble(ScriptScalar scalarId, double dValue, int iZone = -1);
        bool PushScalarsToInstrument();
        bool PushScalarIntToInstrument(int scalarId, int iValue, int iZone = -1);
        bool ClearScalars();
        bool Refresh(int iStart, int iEnd);
        event TartScalarPool.TartScalarChng OnTartScalarChng;
        event TartScalarPool.TartScalarIntChng OnTartScalarIntChng;
        event TartScalarPool.TartScalarDblChng OnTartScalarDblChng;
    }
}
