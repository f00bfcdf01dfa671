/*
 * Declares internal bit flags stored in a ushort; Success combined with MoveOnNextElement gives 5.
 */
using System;

namespace CalroVex.Utils.CommandLine
{
    [Flags]
    internal enum ParserState : ushort
    {
        Success = 1,

        Failure = 2,

        MoveOnNextElement = 4,
    }
}
