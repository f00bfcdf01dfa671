using System.Security;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph
{
	// Safe native methods
	[SuppressUnmanagedCodeSecurity]
	internal class NativeMethods
	{
		// Windows Messages
		public const int WM_REFLECT = 0x2000;
		public const int WM_COMMAND = 0x0111;
		public const int CBN_DROPDOWN = 7;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;

		public const int WM_USER = 0x400;	// Windows user defined message start

        /// <summary>
        /// HIWORD used to cast params
        /// </summary>
        /// <param name="n">Int value to cast to word to the high bits</param>
        /// <returns>Returns the word to the high bits</returns>
        public static int HIWORD(int n)
        {
            // Arithmetic shift then mask, so a negative n still yields 0 to 65535. E.g. 0x00070111
            // gives 7.
            return (n >> 16) & 0xffff;
		}
	}
}
