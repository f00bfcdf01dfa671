/*
 * Extends ITartWrap with access to a TartDictionary, a register set and a scalar pool. It also
 * adds object lookup by name, moving an IProcedure to and from a code table, command-trace and
 * user-id reads through out parameters with a bool status, and disconnection.
 */
using System;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.AresLink.TartDBWrapper
{
    public interface ISuperTartDB : ITartWrap
    {
        void Dump();

        ITartDictionary TartDic { get; }

        RegValueSet Regs { get; }

        void EnableLifeLine(bool bOn);

        TocDef GetObjId(string name);

        DateTime NewPageTime { get; set; }

        IProcedure ProcFromCodeTbl();

        bool ProcToCodeTbl(IProcedure proc);

        bool ClearCodeTbl();

        bool GetDSPCmdTrace(out string cmdLog);

        bool GetUserId(int userId, out string ipStr, out string userStr, out string machineStr);

        bool SetUserId(int userId, string ipStr, string userStr, string machineStr);

        void Disconnect();

        ITartScalarPool TartScalars { get; }
    }
}
