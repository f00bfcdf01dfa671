using System;
using System.Reflection;
using Microsoft.Win32;

namespace QuadaRio
{
    /// <summary>
    /// Registration helpers for the out-of-process COM server. regasm registers a class as an
    /// InprocServer32 of mscoree; this server runs as its own executable, so its CLSID gets a
    /// LocalServer32 entry that points at the executable instead.
    /// </summary>
    internal static class COMHelper
    {
        // HRESULTs the class factory returns.
        public const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);

        public static void RegasmRegisterLocalServer(Type t)
        {
            using (RegistryKey keyCLSID = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
            {
                if (keyCLSID == null)
                    throw new InvalidOperationException("The class " + t.FullName + " is not registered.");

                keyCLSID.DeleteSubKeyTree("InprocServer32", false);

                using (RegistryKey subkey = keyCLSID.CreateSubKey("LocalServer32"))
                {
                    subkey.SetValue(string.Empty, Assembly.GetExecutingAssembly().Location, RegistryValueKind.String);
                }
            }
        }

        public static void RegasmUnregisterLocalServer(Type t)
        {
            using (RegistryKey keyCLSID = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
            {
                if (keyCLSID != null)
                    keyCLSID.DeleteSubKeyTree("LocalServer32", false);
            }
        }
    }
}
