using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    #region Native Structures

    /// <summary>
    /// SetupAPI declarations used to enumerate device interfaces. Layouts must match the native
    /// structures field for field.
    /// </summary>
    public class NativeMethods
    {
        #region Public Structures

        /// <summary>
        /// SP_DEVICE_INTERFACE_DATA struct
        /// </summary>
        public struct SP_DEVICE_INTERFACE_DATA
        {
            /// <summary>
            /// Must be set to Marshal.SizeOf of this struct before any SetupDi call, or the call
            /// fails.
            /// </summary>
            public Int32 cbSize;
            public Guid InterfaceClassGuid;
            public Int32 Flags;
            /// <summary>
            /// Pointer-sized field, so the struct size differs between 32-bit and 64-bit processes
            /// and cbSize has to be computed, not hard-coded.
            /// </summary>
            public UIntPtr Reserved;
        }

        /// <summary>
        ///  SP_DEVICE_INTERFACE_DETAIL_DATA struct
        /// </summary>
        public struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            /// <summary>
            /// The native form has a variable-length path. The detail call takes an IntPtr buffer:
            /// call once with size 0 to get RequiredSize (failing with ERROR_INSUFFICIENT_BUFFER),
            /// then allocate and call again.
            /// </summary>
            public Int32 cbSize;
            public string DevicePath;
        }

        /// <summary>
        ///  SP_DEVINFO_DATA struct
        /// </summary>
        public struct SP_DEVINFO_DATA
        {
            public UInt32 cbSize; 
            public Guid ClassGuid; 
            public UInt32 DevInst; 
            /// <summary>
            /// Pointer-sized, as with the interface data struct.
            /// </summary>
            public IntPtr Reserved;
        }
        #endregion Public Structures

        #region DLL Imports

        /// <summary>
        /// Imports the SetupDiGetClassDevs.
        /// </summary>
        /// <param name="classGuid">The class GUID.</param>
        /// <param name="enumerator">The enumerator.</param>
        /// <param name="hwndParent">The HWND parent.</param>
        /// <param name="Flags">The flags.</param>
        /// <returns>Returns IntPtr handle to the Set.</returns>
        [DllImport("SetupApi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid,[MarshalAs(UnmanagedType.LPTStr)] string enumerator,IntPtr hwndParent,UInt32 Flags);

        /// <summary>
        /// Imports SetupDiDestroyDeviceInfoList.
        /// </summary>
        /// <param name="deviceInfoSet">Handle to the device information set to be deleted.</param>
        /// <returns>Returns true if success else false if fail</returns>
        [DllImport("SetupApi.dll", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        /// <summary>
        /// Imports SetupDiGetDeviceInterfaceDetail
        /// </summary>
        /// <param name="deviceInfoSet">Handle to the device information set.</param>
        /// <param name="deviceInterfaceData">A pointer to an SP_DEVICE_INTERFACE_DATA structure</param>
        /// <param name="DeviceInterfaceDetailData">A pointer to an SP_DEVICE_INTERFACE_DETAIL_DATA structure</param>
        /// <param name="DeviceInterfaceDetailDataSize">The size of the DeviceInterfaceDetailData buffer</param>
        /// <param name="RequiredSize">A pointer to a variable of type DWORD</param>
        /// <param name="DeviceInfoData">A pointer to an SP_DEVINFO_DATA structure</param>
        /// <returns>Returns true if success else false if fail</returns>
        [DllImport("SetupApi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet,ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,IntPtr DeviceInterfaceDetailData,Int32 DeviceInterfaceDetailDataSize,ref Int32 RequiredSize,IntPtr DeviceInfoData);

        /// <summary>
        /// Imports the SetupDiEnumDeviceInterfaces.
        /// </summary>
        /// <param name="hDevInfo">The HCL pointer.</param>
        /// <param name="devInfo">A pointer to an SP_DEVINFO_DATA structure.</param>
        /// <param name="interfaceClassGuid">The interface class GUID.</param>
        /// <param name="memberIndex">Index into the device information set pointed to by DeviceInfoSet.</param>
        /// <param name="deviceInterfaceData">A pointer to an SP_DEVICE_INTERFACE_DATA structure is returned.</param>
        /// <returns>Returns true if success else false if fail</returns>
        [DllImport("SetupApi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiEnumDeviceInterfaces(IntPtr hDevInfo,IntPtr devInfo,ref Guid interfaceClassGuid,UInt32 memberIndex,ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData);

        /// <summary>
        /// Imports the format message.
        /// </summary>
        /// <param name="dwFlags">The dw flags.</param>
        /// <param name="lpSource">The lp source.</param>
        /// <param name="dwMessageId">The dw message id.</param>
        /// <param name="dwLanguageZId">The dw language Z id.</param>
        /// <param name="lpBuffer">The lp buffer.</param>
        /// <param name="nSize">Size of the n.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int FormatMessage(int dwFlags, ref long lpSource, int dwMessageId, int dwLanguageZId, string lpBuffer, int nSize, int arguments);
        
        #endregion DLL Imports

        #region Constants

        //WM_DEVICECHANGE message is sent when a device is added, removed, or changed.
        public const int WM_DEVICECHANGE = 0x0219;
        //SetupDiGetDeviceInterfaceDetail error
        public const UInt32 ERROR_INVALID_DATA = 13;
        //SetupDiEnumDeviceInterfaces error no items
        public const int ERROR_NO_MORE_ITEMS = 259;
        //SetupDiGetDeviceInterfaceDetail error insufficient buffer
        public const int ERROR_INSUFFICIENT_BUFFER = 122;
        /// <summary>
        /// wParam value for WM_DEVICECHANGE when the device tree changed; it carries no device
        /// details, so a rescan is needed to learn what changed.
        /// </summary>
        public const int DBT_DEVNODES_CHANGED = 7;
        /// <summary>
        /// Combined with DIGCF_DEVICEINTERFACE as 2 | 16 = 18, SetupDiGetClassDevs returns only
        /// present devices that expose the given interface class.
        /// </summary>
        public const short DIGCF_PRESENT = 2;
        public const short DIGCF_DEVICEINTERFACE = 16;
        /// <summary>
        /// SetupDiGetClassDevs signals failure with this value; compare it as new
        /// IntPtr(INVALID_HANDLE_VALUE). Any other handle must be freed with
        /// SetupDiDestroyDeviceInfoList.
        /// </summary>
        public const long INVALID_HANDLE_VALUE = -1;
        /// <summary>
        /// 0x1000 is 4096, which fits in a short.
        /// </summary>
        public const short FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

        // The names UsbMonitor uses for the constants above.
        public const int DeviceChangeMessage = WM_DEVICECHANGE;
        public const int ErrorSuccess = 0;
        public const int ErrorNoMoreItems = ERROR_NO_MORE_ITEMS;
        public const int ErrorInsufficientBuffer = ERROR_INSUFFICIENT_BUFFER;
        public const long InvalidHandleValue = INVALID_HANDLE_VALUE;

        /// <summary>
        /// SetupDiGetClassDevs flags.
        /// </summary>
        public static class DigCflags
        {
            public const UInt32 Present = (UInt32)DIGCF_PRESENT;
            public const UInt32 DeviceInterface = (UInt32)DIGCF_DEVICEINTERFACE;
        }

        #endregion Constants
    }

    /// <summary>
    /// This class encapsulates USB Device Vendor ID,Product ID,SerialNumber and Manufacturer.
    /// </summary>
    public class UsbDeviceInformation
    {
        public UsbDeviceInformation()
        {

        }

        /// <summary>
        /// Copies all four identifying properties; a null source throws.
        /// </summary>
        public UsbDeviceInformation(UsbDeviceInformation source)
        {
            this.VendorId = source.VendorId;
            this.ProductId = source.ProductId;
            this.SerialNumber = source.SerialNumber;
            this.ClassId = source.ClassId;
        }

        /// <summary>
        /// Compare Device Information with the current.
        /// <param name="deviceToMatch">Device Information that needs to be matched.</param>
        /// Returns true if the Device Information matches else false
        /// </summary>
        public bool Matches(UsbDeviceInformation deviceToMatch)
        {
            // Vendor, product and class must be equal. The serial comparison is case-sensitive
            // under the invariant culture, so "ab" and "AB" differ. Two null serials match, but
            // null and empty do not. A null argument throws.
            return deviceToMatch.VendorId == this.VendorId && deviceToMatch.ProductId == this.ProductId &&
                string.Compare(deviceToMatch.SerialNumber, this.SerialNumber, false, CultureInfo.InvariantCulture) == 0
                && (deviceToMatch.ClassId == this.ClassId);
        }

        /// <summary>
        /// Diagnostic text only, kept untranslated. Ids print in decimal, so vendor 0x1234 appears
        /// as "VendorId = 4660".
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            StringBuilder returnString = new StringBuilder("VendorId = ");
            returnString.Append(VendorId);
            returnString.Append(" ProductId = ");
            returnString.Append(ProductId);
            returnString.Append(" SerialNumber = ");
            returnString.Append(SerialNumber);
            returnString.Append(" ClassId = ");
            returnString.Append(ClassId);

            return returnString.ToString();
        }

        public int VendorId
        {
            get;
            set;
        }

        public int ProductId
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public Guid ClassId
        {
            get;
            set;
        }
    }
    #endregion
}
