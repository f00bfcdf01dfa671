/*
 * Process-wide nesting counter for active automated REST work; each Enter needs a matching Exit,
 * and IsActive stays true while any remain open.
 */
using System.Threading;

namespace CalroVex.CommonComponents.ApplicationSupport
{
    public static class RestApiAutomatedContext
    {
        private static int _depth;

        public static void Enter()
        {
            Interlocked.Increment(ref _depth);
        }

        public static void Exit()
        {
            // An unmatched Exit at depth 0 reaches -1 and is reset to 0.
            if (Interlocked.Decrement(ref _depth) < 0)
                Interlocked.Exchange(ref _depth, 0);
        }

        public static bool IsActive
        {
            get { return Volatile.Read(ref _depth) > 0; }
        }
    }
}
