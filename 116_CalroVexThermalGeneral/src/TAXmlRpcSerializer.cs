using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// The purpose of this class is to serialize/dserialize xmlstring  <-> TAXmlRpc object.
    /// </summary>
    public class TAXmlRpcSerializer
    {
        /// <summary>
        /// Deserialize the xmlstring to the specified TAXmlRpc's object.
        /// </summary>
        /// <param name="type"> The type of object created after deserialized.</param>
        /// <param name="xmlString">The TAXmlRpc string.</param>
        /// <returns>TAXmlRpc object.</returns>
        public static object ExpDeSerialize(Type type, String xmlString)
        {
            MemoryStream ms = null;
            XmlTextReader xmlReader = null;
            object obj = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(type);
                ms = new MemoryStream(new System.Text.UTF8Encoding().GetBytes(xmlString));
                xmlReader = new XmlTextReader(ms);
                // A null resolver stops the reader from fetching external entities or DTDs named
                // in the input.
                xmlReader.XmlResolver = null;

                obj = ser.Deserialize(xmlReader);

                ///Once complete object has rehydrated, invoke PostDeserialize() if available.
                if ((obj != null) && (obj.GetType().GetMethod("PostDeserialize") != null))
                    iiAccessor.CallObjectMethod("PostDeserialize", obj, new object[] { obj });
            }
            catch (Exception ex)
            {
                // Failures whose inner message mentions "<GDMType" are swallowed and the method
                // returns null; all others are logged and rethrown.
                if (ex.InnerException == null ||
                    ex.InnerException.Message.IndexOf("<GDMType", StringComparison.Ordinal) < 0)
                {
                    string errorMessage = string.Format(Resources.TAXmlRpcSerializer_ExpDeSerialize_Cannot_de_serialize_the_XML_string_to__0__typed_object___1_, type, ex.Message);
                    
                    MainAppNotify.NotifyNoDialog(NotificationLevel.FatalError, 1155,
                        errorMessage, ex, false);

                    throw;
                }
            }
            finally
            {
                // Reader and stream are closed on every path, including the rethrow.
                if (xmlReader != null)
                    xmlReader.Close();
                if (ms != null)
                    ms.Close();
            }
            return obj;
        }


        /// <summary>
        /// Serialize the specified TAXmlRpc's object to xml string.
        /// </summary>
        /// <param name="objTobeSerialized">specified TAXmlRpc object to be serialized to string</param>
        /// <returns>XMLString</returns>
        public static string ExpSerialize(object objTobeSerialized)
        {
            CheckArgument.EnsureNotNull(objTobeSerialized);

            if (objTobeSerialized != null)
            {
                ///Invoke PreSerialize() if available and it's a public method.
                if (objTobeSerialized.GetType().GetMethod("PreSerialize") != null)
                    iiAccessor.CallObjectMethod("PreSerialize", objTobeSerialized, new object[] { objTobeSerialized });

                XmlSerializer ser = new XmlSerializer(objTobeSerialized.GetType());
                MemoryStream memStream = new MemoryStream();
                // Closing the writer before ToArray flushes buffered output, otherwise the string
                // could be cut short.
                XmlTextWriter xmlWriter = new XmlTextWriter(memStream, new System.Text.UTF8Encoding(false));
                ser.Serialize(xmlWriter, objTobeSerialized);
                xmlWriter.Close();
                // The writer's encoding emits no UTF-8 byte order mark, so the string starts with
                // the XML itself.
                string xmlString = new System.Text.UTF8Encoding().GetString(memStream.ToArray());
                return xmlString;
            }
            else
                return string.Empty;
        }
    }
}
