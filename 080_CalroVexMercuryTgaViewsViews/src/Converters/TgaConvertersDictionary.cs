using System.Windows;

namespace CalroVex.MercuryTgaViews.Converters
{
    /// <summary>
    /// The converters of the TGA views, merged once into the application resources. The TGA
    /// views declare no converters of their own, so the dictionary holds none.
    /// </summary>
    public class TgaConvertersDictionary : ResourceDictionary
    {
    }
}
