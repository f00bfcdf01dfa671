/*
 * Extends ITartWrap with registers, the procedure code table, retrieval of instrument logs and
 * FileIdent-named files, user id records, disconnect and the scalar pool.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3 {
    public interface ISuperTartDB : ITartWrap{
        RegValueSet Regs { get; }
        void EnableLifeLine(bool bOn);
        TocDef GetObjId(String name);
        DateTime NewPageTime { get; set; }
        IProcedure ProcFromCodeTbl();
        bool ProcToCodeTbl(IProcedure proc);
        bool ClearCodeTbl();
        bool GetDSPCommandLog(out string cmdLog);
        bool GetLogArchive(out string logArchive);
        /// <summary>
        /// GetCalibrationFile returns the file's text through fileBuffer, while
        /// GetCalibrtionFileName takes a local file name and returns only success.
        /// </summary>
        bool GetCalibrationFile(FileIdent ident, out string fileBuffer);
        bool GetCalibrtionFileName(FileIdent ident, string filename);
        bool GetUserId(int userId, out string ipStr, out string userStr, out string machineStr);
        bool SetUserId(int userId, string ipStr, string userStr, string machineStr);
        void Disconnect();
        ITartScalarPool TartScalars { get; }
        Guid InstanceID { get;}
        
    }
}
