/*
 * Declares the contract for ops compiled from single ISL source lines and for the ordered list
 * that holds them. FileOpList drives the list in this order: Read a source stream, Resolve, then
 * WriteOps to a binary writer.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.CompOp
{
    /// <summary>
    /// An op compiled from one line of ISL source.
    /// </summary>
    public interface IOp : IBaseOp
    {
        ushort[] ArgBytes { get; }
        string SrcStr { get; set; }
        CodeError LineError { get; set; }
        List<CodeError> Errors { get; }
        bool Resolve();
        bool WriteCode(BinaryWriter w, int seqNum);
        bool SetCode();
        List<IArg> Args { get; }
        bool HasErrors { get; }
    }

    /// <summary>
    /// An ordered list of compiled ops.
    /// </summary>
    public interface IOpList : IList<Op>
    {
        void Add(string s);
        /// <summary>
        /// FileOpList passes 0 as bAddr, so numbering starts at the file's first line.
        /// </summary>
        int Read(int bAddr, StreamReader r);
        bool TraceOn { get; set; }
        int Base { get; set; }
        bool AddSrc { get; set; }
        bool AddComments { get; set; }
        bool Resolve();
        /// <summary>
        /// FileOpList.ErrorStrings treats each key as a zero-based source line.
        /// </summary>
        Dictionary<int, List<CodeError>> Errors { get; }
        bool WriteOps(BinaryWriter writer);
    }
}
