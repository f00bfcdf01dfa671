/*
 * Holds a native file handle returned from CreateFile, treating 0 and -1 as invalid and closing it
 * with CloseHandle when released.
 */
using Microsoft.Win32.SafeHandles;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    class NativeSafeFileHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The marshaler needs this constructor to create handles.
        /// </summary>
        private NativeSafeFileHandle()
                      : base(true)
        { }


        [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(handle);
        }
    }
}
