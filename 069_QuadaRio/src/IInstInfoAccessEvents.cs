/*
 * Declares a dispatch-only COM event interface that carries a proposed new float value.
 */
using System;
using System.Runtime.InteropServices;

namespace QuadaRio
{
    [Guid("2DEEC335-9F52-45D6-BA33-CD1F9B2FD451")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]   // Dispatch
    [ComVisible(true)]
    public interface IInstInfoAccessEvents
    {
        /// <summary>
        /// DispId 1 fixes the dispatch number; the ref Cancel is written back to the raiser.
        /// </summary>
        [DispId(1)]
        void FloatPropertyChanging(float NewValue, ref bool Cancel);
    }
}
