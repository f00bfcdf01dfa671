using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Reflection;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.XmlRpc.BaseInterface
{
    #region RpcObjectsDictionary
    /// <summary>
    /// Dictionary that round-trips through XML as item elements, each holding a key element and a
    /// value element. The value's runtime type is carried inside the key text, so values of mixed
    /// types can share one dictionary.
    /// </summary>
    public class RpcObjectsDictionary<TKey, TValue> : DictionarySr<TKey, TValue> 
    {
        /// <summary>
        /// Read the xml stream and covert it to a dictionary object.
        /// </summary>
        /// <remarks>
        /// Functional Requirement 2.3.5.16.
        /// </remarks>
        /// <param name="reader">
        /// Xml string reader
        /// </param>
        public override void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            
            // An empty element has no end tag, so the read must stop here. Otherwise
            // ReadEndElement at the bottom would consume the parent's end tag.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");

                string StrKey = key as string;
                if (StrKey != null)
                {
                    string[] split = StrKey.Split(new Char [] {'|'});
                    // When TKey is string, the key must hold the value's type name after the first
                    // '|'. For example "Gain|System.Double" yields "System.Double". A key with no
                    // '|' makes this index throw.
                    string typeName = split[1];
                    Type typeValue = getTypeByName(typeName);
                    TValue value = default(TValue);

                    // A null type only comes from "System.Void". The entry is then stored with
                    // default(TValue), and nothing inside the value element is deserialized.
                    if (typeValue != null)
                    {
                        XmlSerializer valueSerializer = new XmlSerializer(typeValue);
                        value = (TValue)valueSerializer.Deserialize(reader);
                    }

                    reader.ReadEndElement();
                    Add(key, value);
                }

                reader.ReadEndElement();

                // Skips whitespace between items so the loop test lands on the next item or on the
                // closing tag.
                reader.MoveToContent();
            }

            // Consumes the dictionary's own end tag, leaving the reader after this element.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Convert the Dictionary object to a xml string
        /// </summary>
        /// <remarks>
        /// Functional Requirement 2.3.5.16.
        /// </remarks>
        /// <param name="writer">
        /// Xml string writer
        /// </param>
        public override void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));

            // Only the items are written. The enclosing element is written by the caller's
            // serializer.
            foreach (TKey key in Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue valueObject = this[key];
                // The serializer is built from the runtime type, so the written element matches
                // the concrete class. The type name in the key must name that same type, or
                // ReadXml cannot read it back. A void method's entry holds no value: its element
                // is written empty (not self-closed), as ReadXml reads it.
                if (valueObject != null)
                    new XmlSerializer(valueObject.GetType()).Serialize(writer, valueObject);

                writer.WriteFullEndElement();

                writer.WriteEndElement(); 
            }
        }

        /// <summary>
        /// Maps a full type name to a Type. Common primitives and their arrays are matched by exact
        /// name, and "System.Void" gives null. Any other name is looked up in the assembly that
        /// defines TADoubleSet. A name found nowhere throws NotImplementedException.
        /// </summary>
        private static Type getTypeByName([Localizable(false)] string fullName)
        {
            Type t = null;
            if (fullName == "System.Int32")
                t = typeof(int);
            else if (fullName == "System.Double")
                t = typeof(double);
            else if (fullName == "System.String")
                t = typeof(string);
            else if (fullName == "System.Int32[]")
                t = typeof(int[]);
            else if (fullName == "System.Double[]")
                t = typeof(double[]);
            else if (fullName == "System.String[]")
                t = typeof(string[]);
            else if (fullName == "System.Boolean")
                t = typeof(bool);
            else if (fullName != "System.Void")
            {
                Assembly a = Assembly.GetAssembly(typeof(TADoubleSet));
                // Assembly.GetType needs the namespace-qualified name, for example
                // "CalroVex.XmlRpc.BaseInterface.TADoubleSet".
                t = a.GetType(fullName);
                if (t == null)
                {
                    string errorMsg = string.Format(Properties.Resources.RpcObjectsDictionary_getTypeByName_The_data_type___0___has_not_been_handled_in_function___1___,
                        fullName, "getTypeByName");
                    throw new NotImplementedException(errorMsg);
                }
            }

            return t;
        }
       
    }
    #endregion

}
