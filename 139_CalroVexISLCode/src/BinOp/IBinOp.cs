using System.Collections.Generic;
using System.IO;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.BinOp
{
    /// <summary>
    /// An op in the binary form the instrument runs.
    /// </summary>
    public interface IBinOp : IBaseOp
    {
        bool ChksumStatus { get; set; }
        int SeqRef { get; set; }
        bool AppendUvars(int iOff, IBinOp cop);
        void ToBytes(int opOffset, byte[] b);
        byte[] ToBytes();
    }

    /// <summary>
    /// An ordered list of binary ops.
    /// </summary>
    public interface IBinOpList : IList<IBinOp>
    {
        int Read(BinaryReader r);
        IBinOpList Clone(bool bMergeUVars);
        bool UVarsMerged { get; }
        IBinOp Append(OpId id);
        byte[] ToBytes();
        int Base { get; set; }
        bool Resolve();
        void Merge(IBinOpList src);
        IBinOp FindSeqNum(int seqNum);
        void SetChkSum();
        void AddRange(IEnumerable<IBinOp> src);
    }

    /// <summary>
    /// A binary op list loaded from an ISE file.
    /// </summary>
    public interface IISEBinFile : IBinOpList
    {
        string FileName { get; set; }
        bool IsLoaded { get; }
        CodeError FileError { get; }
    }
}
