using System;
using System.IO;
using System.Xml.Serialization;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Turns the XML text an instrument sends (a callback's XmlData) back into its object.
    /// </summary>
    public static class XMLHelper
    {
        /// <summary>
        /// The object of <paramref name="type"/> that <paramref name="xml"/> serializes.
        /// </summary>
        public static object FromXml(string xml, Type type)
        {
            var serializer = new XmlSerializer(type);
            using (var reader = new StringReader(xml))
            {
                return serializer.Deserialize(reader);
            }
        }
    }
}
