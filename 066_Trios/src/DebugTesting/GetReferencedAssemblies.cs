using System.Collections.Generic;
using System.Reflection;

namespace Trios.DebugTesting
{
    /// <summary>
    /// Walks the assemblies an assembly references, and theirs in turn, for the forms tester.
    /// </summary>
    internal static class GetReferencedAssemblies
    {
        /// <summary>
        /// Every assembly reachable by references from the given one, keyed by full name. A
        /// reference that cannot be loaded is skipped.
        /// </summary>
        public static Dictionary<string, Assembly> MyGetReferencedAssembliesRecursive(Assembly assembly)
        {
            var found = new Dictionary<string, Assembly>();
            var pending = new Stack<Assembly>();
            pending.Push(assembly);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                foreach (AssemblyName name in current.GetReferencedAssemblies())
                {
                    if (found.ContainsKey(name.FullName))
                        continue;
                    Assembly referenced;
                    try
                    {
                        referenced = Assembly.Load(name);
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                    found.Add(name.FullName, referenced);
                    pending.Push(referenced);
                }
            }
            return found;
        }
    }
}
