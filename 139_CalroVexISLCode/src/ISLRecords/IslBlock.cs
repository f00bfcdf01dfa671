using System.Collections.Generic;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.ISLCode.ISLRecords
{
    /// <summary>
    /// A named block: its header op (name in the string from data word 1 on, word 0 holds flags)
    /// and the ops up to the next header.
    /// </summary>
    public class IslBlock : IIslBlockRecord
    {
        private readonly List<IBinOp> ops;

        public IslBlock(List<IBinOp> blockOps)
        {
            ops = blockOps;
            IBinOp head = ops[0];
            ID = head.ID;
            Name = head.UVars.GetString(1).Trim();
            foreach (IBinOp op in ops)
            {
                if (op.ID == OpId.DESCRIPTION && !op.IsContin)
                {
                    Description = op.UVars.GetString(0).Trim();
                    break;
                }
            }
        }

        public OpId ID { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// No op carries an icon, so a block has none.
        /// </summary>
        public string IconName
        {
            get { return null; }
        }

        public int RefCnt { get; set; }

        public IBinOpList ExtractBlock()
        {
            BinOpList list = new BinOpList();
            foreach (IBinOp op in ops)
                list.Add(new BinOp.BinOp(op));
            return list;
        }

        public BinOpList BuildBlock(int seqNum)
        {
            BinOpList list = new BinOpList();
            foreach (IBinOp op in ops)
            {
                BinOp.BinOp copy = new BinOp.BinOp(op);
                copy.SeqNum = seqNum++;
                if (!copy.IsContin)
                    copy.SeqRef = copy.SeqNum;
                list.Add(copy);
            }
            return list;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} ({2} ops)", ID, Name, ops.Count);
        }

        /// <summary>
        /// Ops that open a block.
        /// </summary>
        public static bool IsHeader(IBinOp op)
        {
            if (op.IsContin)
                return false;
            switch (op.ID)
            {
                case OpId.ProgMain:
                case OpId.ProgSub:
                case OpId.Block:
                case OpId.DefSub:
                case OpId.DefSubMulti:
                case OpId.ParamBlock:
                case OpId.InitBlock:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Headers of programs (entry points) rather than of subroutines or data blocks.
        /// </summary>
        public static bool IsProgHeader(OpId id)
        {
            return id == OpId.ProgMain || id == OpId.Block || id == OpId.DefSubMulti;
        }

        /// <summary>
        /// Ops that call a named block; the linker writes the block's address into data word 0.
        /// </summary>
        public static bool IsCall(IBinOp op)
        {
            return !op.IsContin && (op.ID == OpId.Call || op.ID == OpId.CallSub);
        }
    }
}
