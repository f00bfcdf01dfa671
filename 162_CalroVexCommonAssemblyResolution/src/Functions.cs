using System;
using System.Collections.Generic;
using System.Reflection;

namespace CalroVex.Common.AssemblyResolution
{
    /// <summary>
    /// Execute at the appdomain or assembly starting point: AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => CalroVex.Common.AssemblyResolution.Functions.TryResolveAssembly(args);
    /// 
    /// Attempt to resolve assemblies to compatible (other) assemblies.
    /// Helps with migrating from old assembly and namespace names to new ones,
    /// as well as to help with XmlSerializer "compiled assemblies" named xxxx.XmlSerializers.dll,
    /// corresponding to assemblies named xxxx.DLL (or used to be: xxxx.EXE also).
    /// </summary>
    public static class Functions
    {
        public static Assembly? TryResolveAssembly(ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name);
            // Old names are looked up by simple name only, so any version, culture or key of the
            // old assembly is redirected to the current one.
            if (s_assemblyByOldAssemblyName.TryGetValue(assemblyName.Name, out var assembly))
            {
                return assembly;
            }

            return TryResolveXmlSerializersAssembly(assemblyName);
        }

        private static Assembly? TryResolveXmlSerializersAssembly(AssemblyName assemblyName)
        {
            // The suffix check is case-sensitive and ordinal-by-culture, so "xxxx.xmlserializers"
            // falls through and stays unresolved.
            if (!assemblyName.Name!.EndsWith(".XmlSerializers"))
            {
                return null;
            }

            // Unsigned requests have no token and return null here, so only signed serializer
            // assemblies are ever answered.
            byte[] publicKeyTokenToCheck = assemblyName.GetPublicKeyToken()!;
            if (publicKeyTokenToCheck == null)
            {
                return null;
            }

            for (int i = 0, length = s_dummyXmlSerializerAssemblyAndPublicKeyToken.Length; i < length; i++)
            {
                var (assembly, publicKeyTokenOfKnownAssembly) = s_dummyXmlSerializerAssemblyAndPublicKeyToken[i];
                if (CheckIfPublicKeyTokenMatches(publicKeyTokenToCheck, publicKeyTokenOfKnownAssembly))
                {
                    return assembly;
                }
            }

            return null;
        }

        private static IReadOnlyDictionary<string, Assembly> CreateAssemblyByOldAssemblyNameMapping()
        {
            return new Dictionary<string, Assembly>
            {
                ["TAXmlRpcLib"] = typeof(CalroVex.Common.TAXmlRpcLib.NotifyData).Assembly,
                ["PublicInterfaces"] = typeof(CalroVex.Common.PublicInterfaces.Core.Interfaces.IFactory).Assembly,
            };
        }

        /// <summary>
        /// Token lengths must match before any byte is compared; an empty known token only matches
        /// an empty requested token.
        /// </summary>
        private static bool CheckIfPublicKeyTokenMatches(byte[] publicKeyTokenToCheck, byte[] publicKeyTokenOfKnownAssembly)
        {
            var length = publicKeyTokenOfKnownAssembly.Length;
            if (publicKeyTokenToCheck.Length == length)
            {
                for (var i = 0; i < length; i++)
                {
                    if (publicKeyTokenToCheck[i] != publicKeyTokenOfKnownAssembly[i])
                    {
                        return false;
                    }
                }

                return true; // gets here only if all of the public key token bytes match
            }

            return false;
        }

        private static (Assembly Assembly, byte[] PublicKeyToken) CreateDummyXmlSerializersAssemblyAndPublicKeyToken(Assembly assembly)
            => (assembly, assembly.GetName().GetPublicKeyToken()!);

        /// <summary>
        /// Initialized before the dummy array in textual order; neither depends on the other.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Assembly> s_assemblyByOldAssemblyName = CreateAssemblyByOldAssemblyNameMapping();

        private static readonly (Assembly Assembly, byte[] PublicKeyToken)[] s_dummyXmlSerializerAssemblyAndPublicKeyToken =
        {
            CreateDummyXmlSerializersAssemblyAndPublicKeyToken(Assembly.GetExecutingAssembly()),
            CreateDummyXmlSerializersAssemblyAndPublicKeyToken(typeof(int).Assembly),
        };
    }
}
