using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace QuadaRio
{
    /// <summary>
    /// This Class is a Serialisable extension of the 
    /// Dictionary<TKey, TValue> Class..
    /// <para> </para>
    /// It is used by the XmlSerializer Class..
    /// It Implements the IXmlSerializable Interface..
    /// 
    /// Howto call serialiser:
    ///     DictionarySr<string, MyClass> saveDict = new DictionarySr<string, myClass>();
    ///     XmlSerializer xs = new XmlSerializer(typeof(DictionarySr<string, myclass>));
    ///     using (XmlWriter writer = XmlWriter.Create(@"C:\NetTest\Test1.xml"))
    ///     {
    ///        xs.Serialize(writer, saveDict);
    ///     }
    /// </summary>
    /// <typeparam name="TKey">Class used for key value</typeparam>
    /// <typeparam name="TValue">Class that is stored by key</typeparam>    
    public class DictionarySr<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        /// <summary>
        /// Necessary method for the IXmlSerializable Interface..
        /// </summary>
        /// <returns>null</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // XmlSerializer does not use this schema, so returning null is the usual
            // IXmlSerializable answer.
            return null;
        }
        /// <summary>
        /// Read in serialsed XML to a dictionary class..
        /// </summary>
        /// <param name="reader">XmlReader</param>
        public void ReadXml(XmlReader reader)
        {
            // Expects the wrapper element, then item/key/value children, as written by WriteXml.
            // Keys and values each use their own XmlSerializer.
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            // Read the empty flag before Read() moves off the wrapper. An empty wrapper has no end
            // tag to consume, so the method returns without adding anything.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty) return;
            // Loops until the wrapper's end tag. Each pass consumes exactly one item element.
            while (!(reader.NodeType == System.Xml.XmlNodeType.EndElement))
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);

                // Loading instrument data also refreshes the shared IP-to-MAC table. An all-zero
                // MAC is never entered. An address already present has its MAC overwritten rather
                // than added twice.
                if (value is INSTRUMENT_DATA)
                {
                    INSTRUMENT_DATA id = value as INSTRUMENT_DATA;
                    string strMac = UDPMessageListener.getMacAddressByBytes(id.pbInstMacAddress);
                    if (strMac != "00-00-00-00-00-00")
                    {
                        string addrIpv4Value = UDPMessageListener.getIPv4String(id.nInstIp);
                        if (UDPMessageListener.IpMacLookup.Keys.Contains(addrIpv4Value))
                            UDPMessageListener.IpMacLookup[addrIpv4Value] = strMac;
                        else
                            UDPMessageListener.IpMacLookup.Add(addrIpv4Value, strMac);
                    }
                }
                reader.ReadEndElement();                
                // Dictionary.Add throws on a duplicate key, so a file that repeats a key stops the
                // load at that item.
                this.Add(key, value);
                reader.ReadEndElement();
                // Skips whitespace between items so the loop test sees the next element or the
                // wrapper's end tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag so the caller's reader is left after this dictionary.
            reader.ReadEndElement();
        }
        /// <summary>
        /// Write Out Serialised Data..
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
            // Enumerates a snapshot array, so the enumeration does not walk the live dictionary.
            // Only items are written here, because XmlSerializer writes the wrapper element
            // itself.
            foreach (KeyValuePair<TKey, TValue> kv in this.ToArray())
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, kv.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, kv.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
