using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;

namespace CalroVex.ISLCode.Variables
{
    /// <summary>
    /// Maps the arguments of an op to the data words (UVars) that hold them.
    /// </summary>
    public class UVarTable
    {
        /// <summary>
        /// Tags the data words of op with the type of the argument each holds, taken from the op's
        /// argument masks in the arg table (one bit per ArgValueType, as Op.ArgBytes builds them).
        /// Words follow the arguments in order; a double takes two words and a Guid four.
        /// </summary>
        public void ParseUvars(IBinOp op)
        {
            ArgTable table = OpFactory.Instance.ArgTbl;
            if (table == null || !table.ContainsKey(op.ID))
                return;

            UVarList uvars = op.UVars;
            int w = 0;
            foreach (ushort mask in table[op.ID])
            {
                if (w >= uvars.Count)
                    break;
                if (has(mask, ArgValueType.Double) && w + 1 < uvars.Count)
                {
                    uvars[w++].VarType = UVarType.DblHi;
                    uvars[w++].VarType = UVarType.DblLo;
                }
                else if (has(mask, ArgValueType.Guid) && w + 3 < uvars.Count)
                {
                    for (int i = 0; i < 4; i++)
                        uvars[w++].VarType = UVarType.Guid;
                }
                else if (has(mask, ArgValueType.Float))
                    uvars[w++].VarType = UVarType.Float;
                else if (has(mask, ArgValueType.String))
                    uvars[w++].VarType = UVarType.String;
                else
                    uvars[w++].VarType = UVarType.Int;
            }
        }

        private static bool has(ushort mask, ArgValueType t)
        {
            return (mask & (1 << ((int)t - 1))) != 0;
        }
    }
}
