/*
 * Describes a saveable, versionable VM tool file that exposes its ISL records, its instrument and
 * procedure type and its test sub-mode. It also holds procedure and express scalar buckets and a
 * procedure scalar pool, and it registers scalars by Guid, returning an int.
 */
using System;
using Tri = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.ISLCode.ISLRecords;

namespace CalroVex.Vmb.ToolFactory
{
    public interface IVMTFile : IVMTool, IVersionable
    {
        String FileName { get; set; }

        bool Save();
        IIslRecordList IslRec { get; }
        Tri.InstrumentType InstrType { get; }
        Tri.ProcedureType ProcType { get; }
        int TestSubMode { get; }

        ScalarBucket ProcScalars { get; }
        ScalarBucket ExpressScalars { get; }
        ScalarPool ProcScalarPool { get; }
        int RegScalar(Guid id);
    }
}
