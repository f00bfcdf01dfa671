/*
 * A generic dictionary that can write itself to XML and read itself back, with each entry stored
 * as an item element holding a key element and a value element. Static helpers save any object to
 * a UTF-8 file and load it again, and a named mutex makes them wait for each other when they use
 * the same name. Failures are reported through BrivoTo.NotifyNoDialog and are not rethrown.
 * Dispose only clears the entries.
 */
namespace CalroVex.XmlRpc.BaseInterface
{
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Collections.Generic;
    using System;
    using System.Xml;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using System.Threading;

    /// <summary>
    /// Customized dictionary to support XmlSerializable interface.
    /// </summary>
    [XmlRoot("dictionary")]
    public class DictionarySr<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable, IDisposable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The reader is expected to sit on the wrapper element. Entries are added to what the
        /// dictionary already holds, and Add throws if the XML repeats a key.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // IsEmptyElement has to be read before Read moves past the element. An empty wrapper
            // has no end tag, so the method returns early instead of trying to consume one.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // MoveToContent skips whitespace, so each check sees either the next item or the
            // wrapper's end tag.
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
            // Consumes the wrapper's end tag, which leaves the reader just after the dictionary
            // for the caller.
            reader.ReadEndElement();
        }
        
        /// <summary>
        /// No wrapper element is written here, because the caller writes it. For example, the pair
        /// "a"→1 becomes
        /// &lt;item&gt;&lt;key&gt;&lt;string&gt;a&lt;/string&gt;&lt;/key&gt;&lt;value&gt;&lt;int&gt;1&lt;/int&gt;&lt;/value&gt;&lt;/item&gt;.
        /// </summary>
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

        /// <param name="filePath">full path including file name</param>
        public static void SerializeObjectToXmlFile<T>(string filePath,
                                                        T obj,
                                                        [Localizable(false)] string mutexName)
        {
            bool createNew;
            // Every writer and reader of the same file must pass the same mutex name for this lock
            // to keep them apart.
            Mutex mutex = new Mutex(false, mutexName, out createNew);
            mutex.WaitOne();

            try
            {
                // The runtime type is used, so the fields of a derived type are written too.
                Type type = obj.GetType();
                XmlSerializer xmlSerializer = new XmlSerializer(type);

                using (StreamWriter streamWriter =
                    new StreamWriter(path: filePath, append: false, encoding: Encoding.UTF8))
                {
                    xmlSerializer.Serialize(streamWriter, obj);

                    //close the file stream
                    streamWriter.Close();
                }
            }

            catch (Exception ex)
            {
                // The error is reported with the file path and message and then swallowed, so the
                // caller is not told that the write failed.
                string failMsg =
                    string.Format(Properties.Resources.FailedToSerializeToFile,
                                  filePath,
                                  ex.Message);

                BrivoTo.NotifyNoDialog(NotificationLevel.Error,
                                            4504,
                                            failMsg,
                                            ex,
                                            false);
            }

            finally
            {
                // The mutex is released in finally, so it is freed even when serialization fails.
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }

        public static T DeserializeXmlDocToObject<T>(string fPath, string multexName)
        {
            // T needs a public parameterless constructor. This fresh instance is what the caller
            // gets when the file is missing or reading fails.
            T t = Activator.CreateInstance<T>();

            if (File.Exists(fPath) == false)
                return t;

            bool createNew;
            Mutex mutex = new Mutex(false, multexName, out createNew);
           
            XmlSerializer x = new XmlSerializer(typeof(T));
            StreamReader sr = null;

            try
            {
                mutex.WaitOne();

                sr = new StreamReader(path: fPath, encoding: Encoding.UTF8);
                t = (T)x.Deserialize(sr);
            }

            catch (Exception ex)
            {
                string failMsg =
                    string.Format(Properties.Resources.FailedToDeserializeFromXmlFile,
                                            fPath,
                                            ex.Message);

                BrivoTo.NotifyNoDialog(NotificationLevel.Error,
                                            4505,
                                            failMsg,
                                            ex,
                                            false);
            }                        

            finally
            {
                if (sr != null)
                    sr.Close();

                mutex.ReleaseMutex();
                mutex.Close();
            }


            // A null result from deserialization is replaced with a new instance, so the caller
            // never receives null from this path.
            if (t == null)
                t = Activator.CreateInstance<T>(); 

            return t;
        }

        public void Dispose()
        {
            // Only the entries are removed, because the dictionary holds no other resources.
            Clear();
        }
    }
}
