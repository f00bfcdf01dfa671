/*
 * Reads and writes objects of any type as XML files using XmlSerializer.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CalroVex.Utils.AresG2ProcToG3
{
    public static class XmlUtils
    {
        /// <summary>
        /// Returns default(T), which is null for reference types, when the file does not exist. DTD
        /// processing is prohibited and no resolver is set, so external entities are not fetched
        /// while reading.
        /// </summary>
        public static T Deserialize<T>(string path)
        {
            T retVal;
            retVal = default(T);
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader xr = XmlReader.Create(sr, settings))
                    {
                        XmlSerializer xmlSerial = new XmlSerializer(typeof(T));
                        retVal = (T)xmlSerial.Deserialize(xr);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// StreamWriter creates the file, or overwrites it if it already exists, before the object
        /// is written.
        /// </summary>
        public static void Serialize<T>(string path, T obj)
        {

            using (StreamWriter wr = new StreamWriter(path))
            {
                XmlSerializer xmlSerial = new XmlSerializer(typeof(T));
                xmlSerial.Serialize(wr, obj);
            }

            return;
        }
    }
}
