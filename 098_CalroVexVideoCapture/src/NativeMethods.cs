/*
 * Declares the Win32 and OLE interop constants and the oleaut32 OleCreatePropertyFrame import,
 * which shows a property-page dialog for a set of COM objects.
 */
using System;
using System.Runtime.InteropServices;
using nint = System.IntPtr;

namespace CalroVex.VideoCapture
{
        internal class NativeMethods
        {
                public const int WM_GRAPHNOTIFY = 32769;
                /// <summary>
                /// Equal to 0x40000000, the Win32 WS_CHILD style bit.
                /// </summary>
                public const int WS_CHILD = 1073741824;
                public const int WS_CLIPCHILDREN = 33554432;

                /// <summary>OLE automation booleans taken by IVideoWindow.put_Visible.</summary>
                public const int OATRUE = -1;
                public const int OAFALSE = 0;

                /// <summary>Window styles for the child video window.</summary>
                [Flags]
                public enum tagWindowStyle
                {
                        /// <summary>
                        /// The members reuse the int constants above, so the flag values cannot
                        /// drift apart.
                        /// </summary>
                        WS_CHILD = NativeMethods.WS_CHILD,
                        WS_CLIPCHILDREN = NativeMethods.WS_CLIPCHILDREN
                }

                /// <summary>
                /// SizeParamIndex 4 and 6 tell the marshaller that cObjects and cPages hold the
                /// lengths of lplpUnk and lpPageClsID. The int result is an HRESULT.
                /// </summary>
                [DllImport("oleaut32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
                public static extern int OleCreatePropertyFrame([In] nint hwndOwner, [In] int x, [In] int y, [In][MarshalAs(UnmanagedType.LPWStr)] string lpszCaption, [In] int cObjects, [In][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.IUnknown, SizeParamIndex = 4)] object[] lplpUnk, [In] int cPages, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] Guid[] lpPageClsID, [In] int lcid, [In] int dwReserved, [In] nint lpvReserved);
        }
}
