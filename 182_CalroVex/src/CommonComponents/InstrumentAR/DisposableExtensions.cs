using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal static class DisposableExtensions
    {
        /// <summary>
        /// Disposes the object when there is one; a null reference is left alone.
        /// </summary>
        public static void SmartDispose(this IDisposable disposable)
        {
            disposable?.Dispose();
        }
    }
}
