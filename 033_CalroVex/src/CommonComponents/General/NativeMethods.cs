/*
 * Declares the Win32 message constants, struct layouts and user32 imports that managed code needs
 * to send window messages and to join or leave the clipboard viewer chain. The structs copy the
 * native memory layout so they can be passed through SendMessage as pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.General
{
   internal class NativeMethods
   {
      #region Win32 Constants

      public const int WM_DESTROY = 0x0002;
      public const int WM_DRAWCLIPBOARD = 0x0308;
      public const int WM_CHANGECBCHAIN = 0x0030D;
      public const int WM_REFLECT = 0x2000;
      public const int WM_COMMAND = 0x0111;
      public const int CBN_DROPDOWN = 0x0007;
      public const int LVM_FIRST = 0x1000;
      /// <summary>
      /// 0x1000 + 59 gives 0x103B.
      /// </summary>
      public const int LVM_GETCOLUMNORDERARRAY = LVM_FIRST + 59;
      public const int WM_PAINT = 0x000F;
      public const int WM_VSCROLL = 0x0115;
      public const int WM_LBUTTONDOWN = 0x0201;
      public const int WM_LBUTTONUP = 0x0202;
      /// <summary>
      /// C# constants can refer to ones declared later, so this evaluates to 0x0400 + 57 = 0x0439.
      /// </summary>
      public const int EM_FORMATRANGE = WM_USER + 57;
      public const int WM_USER = 0x0400;
      public const int WM_SETREDRAW = 0xB;
      public const int EM_GETEVENTMASK = (WM_USER + 59);
      public const int EM_SETEVENTMASK = (WM_USER + 69);
      #endregion

      #region Structures
      /// <summary>
      /// Sequential layout keeps the fields in declared order, matching the native struct that the
      /// rich edit format-range message reads.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      public struct CHARRANGE
      {
         public int cpMin;
         public int cpMax;
      }

      /// <summary>
      /// Field order must stay as declared, because native code reads the two device contexts, the
      /// two rectangles and the character range at fixed offsets.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      public struct FORMATRANGE
      {
         public IntPtr hdc;
         public IntPtr hdcTarget;
         public RECT rc;
         public RECT rcPage;
         public CHARRANGE chrg;
      }

      [StructLayout(LayoutKind.Sequential)]
      public struct RECT
      {
         public int Left;
         public int Top;
         public int Right;
         public int Bottom;
      }
      #endregion

      #region Win32 API Function Decelerations
      [DllImport("user32", CharSet = CharSet.Auto)]
      public extern static int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

      /// <summary>
      /// Adds the window to the clipboard viewer chain and returns the next viewer's handle, which
      /// is needed later to remove the window with ChangeClipboardChain.
      /// </summary>
      [DllImport("user32")]
      public static extern IntPtr SetClipboardViewer(IntPtr hWnd);

      [DllImport("user32")]
      public static extern int ChangeClipboardChain(IntPtr hWnd, IntPtr hWndNext);
      #endregion

      /// <summary>
      /// Takes the upper 16 bits; for example, 0x00120034 gives 0x0012. The mask removes the sign
      /// bits that an arithmetic shift brings in for negative values.
      /// </summary>
      public static int HIWORD(int n) {
         return (n >> 16) & 0xffff;
      }
   }
}
