/*
 * Flags for COM class-object registration that can be combined, so MULTIPLEUSE | SUSPENDED is 5.
 */
using System;

namespace QuadaRio
{
    [Flags()]
    internal enum REGCLS : uint
    {
        SINGLEUSE = 0,
        MULTIPLEUSE = 1,
        MULTI_SEPARATE = 2,
        SUSPENDED = 4,
        SURROGATE = 8
    }
}
