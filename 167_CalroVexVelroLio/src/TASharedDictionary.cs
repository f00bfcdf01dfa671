using System.Windows;
using CalroVex.VelroLio.Converters;

namespace CalroVex.VelroLio
{
    /// <summary>
    /// The resources shared by every view: the modules merge one copy of it into the application's
    /// resources before their own dictionaries.
    /// </summary>
    public class TASharedDictionary : ResourceDictionary
    {
        public TASharedDictionary()
        {
            MergedDictionaries.Add(new TAConverterDictionary());
            MergedDictionaries.Add(new TAStyleDictionary());
        }
    }
}
