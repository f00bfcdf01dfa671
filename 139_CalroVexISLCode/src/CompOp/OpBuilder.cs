using System.Collections.Generic;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.CompOp
{
    /// <summary>
    /// Lays the resolved arguments of a compiled op into its data words (UVars), in argument
    /// order: a double takes two words, a Guid four, a string two chars per word plus a closing
    /// null; every other argument takes one word.
    /// </summary>
    public static class OpBuilder
    {
        public static bool BuildOp(Op op)
        {
            List<IArg> args = op.Args;
            int words = 0;
            foreach (IArg arg in args)
                words += wordCount(arg);

            // RegLength grows to hold all the words; one register is the least an op takes.
            int regs = (words + BaseOp.BaseOp.UVARCNT - 1) / BaseOp.BaseOp.UVARCNT;
            if (regs < 1)
                regs = 1;
            if (op.RegLength < regs)
                op.RegLength = regs;

            UVarList uvars = op.UVars;
            bool ok = true;
            int w = 0;
            foreach (IArg arg in args)
            {
                switch (arg.ArgType)
                {
                    case ArgValueType.Double:
                        ok &= arg.SetDblUVar(uvars[w], uvars[w + 1]);
                        break;
                    case ArgValueType.Guid:
                        ok &= arg.SetGuid(uvars[w], uvars[w + 1], uvars[w + 2], uvars[w + 3]);
                        break;
                    case ArgValueType.String:
                        string s = arg.StrValue ?? "";
                        uvars.SetString(w, s.Length + 1, s);
                        break;
                    default:
                        ok &= arg.SetUVar(uvars[w]);
                        break;
                }
                w += wordCount(arg);
            }
            return ok;
        }

        private static int wordCount(IArg arg)
        {
            switch (arg.ArgType)
            {
                case ArgValueType.Double:
                    return 2;
                case ArgValueType.Guid:
                    return 4;
                case ArgValueType.String:
                    return ((arg.StrValue ?? "").Length + 2) / 2;
                default:
                    return 1;
            }
        }
    }
}
