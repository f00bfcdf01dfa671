/*
 * Declares an internal, disposable cursor over string arguments that moves forward or back,
 * reports whether it is on the last item, and can peek at the next one.
 */
using System;

namespace CalroVex.Utils.CommandLine
{
    interface IArgumentEnumerator : IDisposable
    {
        string GetRemainingFromNext();

        string Next
        {
            get;
        }

        bool IsLast
        {
            get;
        }

        bool MoveNext();

        bool MovePrevious();

        string Current
        {
            get;
        }
    }
}
