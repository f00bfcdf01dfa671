using System.Diagnostics;
using System.ComponentModel;
using System.Resources;
using System.Globalization;
using System.CodeDom.Compiler;


namespace CalroVex.XmlRpc.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class InterfaceResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal InterfaceResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("CalroVex.Common.QuataZa.Properties.InterfaceResources", typeof(InterfaceResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
