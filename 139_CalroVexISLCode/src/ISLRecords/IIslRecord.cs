using System.Collections.Generic;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.ISLCode.ISLRecords
{
    /// <summary>
    /// One record of a linked ISL file.
    /// </summary>
    public interface IIslRecord
    {
        OpId ID { get; }
    }

    /// <summary>
    /// A named block of ops (program, subroutine, parameter or init block) that starts at its
    /// header op and runs to the next header.
    /// </summary>
    public interface IIslBlockRecord : IIslRecord
    {
        string Name { get; }
        string Description { get; }
        string IconName { get; }

        /// <summary>
        /// Number of times the linker placed this block in a program.
        /// </summary>
        int RefCnt { get; set; }

        /// <summary>
        /// Copy of the block's ops as they stand in the file.
        /// </summary>
        IBinOpList ExtractBlock();

        /// <summary>
        /// Copy of the block's ops numbered from seqNum on, one number per op.
        /// </summary>
        BinOpList BuildBlock(int seqNum);
    }

    /// <summary>
    /// The records parsed from one binary op list (one .isi/.vmb file).
    /// </summary>
    public interface IIslRecordList : IEnumerable<IIslRecord>
    {
        string FileName { get; set; }
        IBinOpList Ops { get; }

        /// <summary>
        /// Temporary records are linked into one build only and dropped by FlushTempRecords.
        /// </summary>
        bool TempRecord { get; set; }

        List<string> GetProgNames();
        IList<IIslRecord> GetProgRecords();
        IList<IIslBlockRecord> GetBlockRecords();
    }

    /// <summary>
    /// Links record lists into one runnable program.
    /// </summary>
    public interface IIslLinker
    {
        bool TraceFlag { get; set; }
        Dictionary<int, CodeError> Errors { get; }
        bool HasErrors { get; }
        void Add(IIslRecordList records);
        void Add(IIslRecordList records, string fileName);
        void Remove(string fileName);
        void FlushTempRecords();
        BinOpList BuildProgMain(string progName, int baseAddr);
        bool CheckLinker();
    }

    /// <summary>
    /// An ISL source file compiled to ops.
    /// </summary>
    public interface ISLFile
    {
        string FileName { get; }
        string Source { get; }
        CodeError FileError { get; }
        bool HasErrors { get; }
        List<string> ErrorStrings();
        bool SaveBinary();
    }
}
