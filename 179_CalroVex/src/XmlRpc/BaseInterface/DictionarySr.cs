/*
 * Dictionary subclasses that serialize themselves to XML as repeated item elements, each holding a
 * key element and a value element. Static helpers write any object to a file or read it back while
 * holding a named system mutex. DictionarySr uses one serializer per declared key and value type.
 * RpcObjectsDictionary writes each value with its runtime type and, when reading, takes that type
 * name from the key, resolving it through getTypeByName. Load failures are reported through
 * BrivoTo and yield a default-constructed object; save failures show a message box.
 */
using System;
using System.Xml;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using CalroVex.XmlRpc.Notify;
using System.Collections.Generic;
using CalroVex.XmlRpc.Methods.Dimension;
using CalroVex.XmlRpc.Methods.General;
using CalroVex.XmlRpc.Methods.TGA;

namespace CalroVex.XmlRpc.BaseInterface
{
    /// <summary>
    /// Generic base; XmlSerializer writes the dictionary's own root element, and ReadXml and
    /// WriteXml handle only its children.
    /// </summary>
    [XmlRoot("dictionary")]
    public class DictionarySr<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable, IDisposable
    {
        #region IXmlSerializable Implementation
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // Null is the value IXmlSerializable expects from GetSchema.
            return null;
        }
        //lets override the reader in Dictionary
        public virtual void ReadXml(System.Xml.XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // An empty wrapper has no children or end tag, so once Read consumes it there is
            // nothing left to read.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // The loop stops at the wrapper's end tag; each pass consumes exactly one item, and
            // Add throws on a duplicate key.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                this.Add(key, value);

                reader.ReadEndElement();
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag so the caller's reader sits after the dictionary.
            reader.ReadEndElement();
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (KeyValuePair<TKey, TValue> kvp in this)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, kvp.Key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, kvp.Value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
        #endregion

        #region General

        public static void SerializeObjectToXmlFile<T>(string filePath, T obj, string multexName)
        {
            bool mutexIsCreated;
            // A named mutex is shared across processes, so writers and readers using the same name
            // take turns on the file.
            Mutex dict_mutex = new Mutex(false, multexName, out mutexIsCreated);
            dict_mutex.WaitOne();

            try
            {
                Type type = obj.GetType();
                XmlSerializer serializer = new XmlSerializer(type);
                // Overwrites any existing file as UTF-8; the serializer uses the object's runtime
                // type rather than T.
                using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    serializer.Serialize(writer, obj);
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                string str;
                str = string.Format(Properties.Resources.FailedToSerializeToFile, filePath, e.Message);
                MessageBox.Show(str);
            }
            finally
            {
                // Released even when serialization fails, so callers waiting on the same name are
                // not left blocked.
                dict_mutex.ReleaseMutex();
                dict_mutex.Close();
            }
        }
        public static T DeserializeXmlDocToObject<T>(string fPath, string multexName)
        {
            // T needs a public parameterless constructor; a missing file returns this fresh
            // instance without taking the mutex.
            T obj = Activator.CreateInstance<T>();
            if (!System.IO.File.Exists(fPath)) return obj;

            bool mutexIsCreated;
            Mutex dict_mutex = new Mutex(false, multexName, out mutexIsCreated);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StreamReader reader = null;
            try
            {
                dict_mutex.WaitOne();
                reader = new StreamReader(fPath, Encoding.UTF8);
                // DTD processing is prohibited and no resolver is set, so the file's DTD and
                // external entities are not processed or fetched.
                obj = (T)serializer.Deserialize(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
            }
            catch (Exception exce)
            {
                string str;
                str = string.Format(Properties.Resources.FailedToDeserializeFromXmlFile, fPath, exce.Message);
                // On any read or parse failure the error is reported with code 4505, and the fresh
                // instance created above is returned.
                BrivoTo.NotifyNoDialog(CalroVex.XmlRpc.Notify.NotificationLevel.Error, 4505, str, exce);
            }
            finally
            {
                if (reader != null) reader.Close();
                dict_mutex.ReleaseMutex();
                dict_mutex.Close();
            }

            if (obj.Equals(null)) obj = Activator.CreateInstance<T>();
            return obj;
        }
        public void Dispose()
        {
            // Disposing only empties the entries.
            this.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Closed, non-generic form with string keys and InstStartupInfo values.
    /// </summary>
    public class StartupInfoDictionary : DictionarySr<String, InstStartupInfo>
    {
    }
    /// <summary>
    /// Values can be of different types; keys must be strings of the form name|TypeName for values
    /// to be read back.
    /// </summary>
    public class RpcObjectsDictionary<TKey, TValue> : DictionarySr<TKey, TValue>
    {
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));

            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                //extract type from the key
                String skey = key as string;
                if (skey != null)
                {
                    // The second '|'-separated part names the value type, e.g. key
                    // "Gain|System.Double" gives "System.Double" and a double value; a key with no
                    // '|' makes this index throw.
                    String tStr = skey.Split(new char[] { '|' })[1];
                    Type targetType = getTypeByName(tStr);

                    TValue value = default(TValue);
                    // When the type resolves, the value element's content is deserialized with it;
                    // when it does not, that content is skipped and the key is still added with
                    // default(TValue).
                    if (targetType != null)
                    {
                        XmlSerializer valueSerializer = new XmlSerializer(targetType);
                        value = (TValue)valueSerializer.Deserialize(reader);
                    }
                    else
                    {
                        while (reader.NodeType != System.Xml.XmlNodeType.EndElement) reader.Skip();
                    }
                    reader.ReadEndElement();
                    this.Add(key, value);
                }
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public override void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));

            foreach (TKey key in Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue val = this[key];
                // Each non-null value is serialized using its runtime type; a null value leaves the
                // element empty. The reader recovers that type from the key.
                if (val != null)
                {
                    XmlSerializer valueSerializer = new XmlSerializer(val.GetType());
                    valueSerializer.Serialize(writer, val);
                }
                // A full end tag keeps the value element as a start/end pair even when it is
                // empty, which ReadXml's ReadStartElement/ReadEndElement pairing expects.
                writer.WriteFullEndElement();


                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Maps the six listed primitive and array names directly, and System.Void yields null with
        /// no report. Any other name is looked up in the assembly that defines TADoubleSet; a miss
        /// is reported with code 4506 and returns null, which makes ReadXml skip the value.
        /// </summary>
        private static Type getTypeByName(String fullName)
        {
            Type type = null;
            //first lets check some basic types( these should be related to what already perfomred in dll proxy)
            if (fullName == "System.Int32") type = typeof(int);
            else if (fullName == "System.Double") type = typeof(double);
            else if (fullName == "System.String") type = typeof(String);
            else if (fullName == "System.Int32[]") type = typeof(int[]);
            else if (fullName == "System.Double[]") type = typeof(double[]);
            else if (fullName == "System.String[]") type = typeof(String[]);
            //then those related to advanced methods

            else if (fullName == "System.Void") { }//do nothing
            else
            {
                System.Reflection.Assembly assem = System.Reflection.Assembly.GetAssembly(typeof(TADoubleSet));
                type = assem.GetType(fullName);
                if (type == null)
                {
                    String str = String.Format("The data type '{0}' has not been handled in function '{1}'.", fullName, "getTypeByName");
                    BrivoTo.NotifyNoDialog(CalroVex.XmlRpc.Notify.NotificationLevel.Error, 4506, str, null);
                }
            }

            return type;
        }
    }
}
