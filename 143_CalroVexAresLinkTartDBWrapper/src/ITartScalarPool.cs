/*
 * Declares typed get and set of scalars by integer id or ScriptScalar, with a zone argument on
 * every getter and setter; the ScriptScalar overloads default that zone to -1. Values can be
 * pushed to the instrument all at once or one int at a time, and a range can be refreshed. Three
 * events report generic, int and double changes.
 */
namespace CalroVex.AresLink.TartDBWrapper
{
    public interface ITartScalarPool
    {
        bool IsEnabled { get; }

        bool HasScalar(int scalarId);

        double GetDouble(int scalarId, int iZone);

        int GetInt(int scalarId, int iZone);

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
