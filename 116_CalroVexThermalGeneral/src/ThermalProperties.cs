/*
 * Builds a version report for the connected instrument and its devices, plus a lookup for a local
 * touch-screen program. SoftwareVersions makes a fixed series of remote calls for whole-instrument
 * version and serial strings. It then fetches an XML device list and, for each Device element,
 * decodes its hex version, asks the instrument for that device's serial number and connection
 * state, and adds one entry. Everything goes into one dictionary: fixed resource-string keys for
 * the first group, and "name:1" or "name:0" keys for devices, whose values take the form
 * "major.minor;serial".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using CalroVex.ThermalCommon;
using System.IO;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Thermal.Common;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
    public static class ThermalProperties
    {
        /// <summary>
        /// Get if there is a Touch Screen path available in the PC.
        /// </summary>
        public static String TouchScreenAirPath
        {
            get
            {
                String tAssemblyPath = "TouchScreen\\NGinstrument.exe";

                if (!File.Exists(tAssemblyPath))
                    tAssemblyPath = String.Empty;
                return tAssemblyPath;
            }
        }


        /// <summary>
        /// Each remote result is added only when it has the expected type, so any entry can be
        /// missing from the dictionary. Device names from the XML also form the remote method paths
        /// used for their serial and connection queries.
        /// </summary>
        public static Dictionary<string, string> SoftwareVersions(InstStartupInfo startup)
        {
            Dictionary<string, string> outputDictionary = new Dictionary<string, string>();
            {
                #region RPC call to get dictionary of versions
                object resultValue = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.SoftwareVersionNumber",
                                                                typeof(TAStringSet),
                                                                startup,
                                                                TACommandType.None);
                if (resultValue is TAStringSet)
                {
                    outputDictionary.Add(Resources.ThermalProperties_SoftwareVersions_Instrument, (resultValue as TAStringSet).value);
                }

                resultValue = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.CabinetSerialNumber",
                                    typeof(TAStringSet),
                                    startup,
                                    TACommandType.None);
                if (resultValue is TAStringSet)
                {
                    // The leading semicolon puts the cabinet value after a ';', where device
                    // entries keep their serial number.
                    outputDictionary.Add(Resources.ThermalProperties_SoftwareVersions_Common_Cabinet, ";" + (resultValue as TAStringSet).value);
                }

                resultValue =  TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.BootScriptVersion",
                                                                 typeof(TAStringSet),
                                                                 startup,
                                                                 TACommandType.None);
                if (resultValue is TAStringSet)
                {
                    outputDictionary.Add(Resources.ThermalProperties_SoftwareVersions_Bootscript, (resultValue as TAStringSet).value);
                }

                resultValue = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Configuration.UsbServerLibVersion",
                                                                typeof(TAStringSet),
                                                                startup,
                                                                TACommandType.None);
                if (resultValue is TAStringSet)
                {
                    outputDictionary.Add(Resources.ThermalProperties_SoftwareVersions_USB_server, (resultValue as TAStringSet).value);
                }

                #endregion
                    resultValue = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.FirmwareInfo.Devices.xml",
                                                                typeof(string),
                                                                startup,
                                                                TACommandType.None);
                    if (resultValue is string)
                    {
                        // An empty reply adds no device entries; the dictionary then holds only
                        // the instrument-level values gathered above.
                        if (!string.IsNullOrEmpty(resultValue as string))
                        {
                            StringReader sr = new StringReader(resultValue as string);
                            XmlDocument doc = new XmlDocument();
                            doc.Load(sr);

                            XmlNodeList nodes = doc.GetElementsByTagName("Device");
                            foreach (XmlNode nd in nodes)
                            {
                                string name = string.Empty;
                                string MajorVersion = string.Empty;
                                string MinorVersion = string.Empty;
                                // Scans the children of one Device and stops as soon as a name and
                                // both versions are filled; any child not seen leaves its value
                                // empty.
                                foreach (XmlNode tNode in nd.ChildNodes)
                                {
                                    switch (tNode.Name)
                                    {
                                        case "DeviceName":
                                            name = GetStringValueFromXMLNode(tNode);
                                            break;
                                        case "MajorVersion":
                                            // Versions arrive as hex text: MajorVersion "0A" and
                                            // MinorVersion "3" become "10" and "3", so the value
                                            // starts "10.3".
                                            MajorVersion = Convert.ToInt32(GetStringValueFromXMLNode(tNode), 16).ToString();
                                            break;
                                        case "MinorVersion":
                                            MinorVersion = Convert.ToInt32(GetStringValueFromXMLNode(tNode), 16).ToString();
                                            break;
                                    }
                                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(MajorVersion) &&
                                        !string.IsNullOrEmpty(MinorVersion))
                                        break;
                                }
                                // These renames map XML device names onto the names used in the
                                // remote method paths below and in the dictionary keys.
                                if (!string.IsNullOrEmpty(name) && name.ToLower() == "power")
                                {
                                    name = "PowerSupply";
                                }
                                else if (!string.IsNullOrEmpty(name) && name.ToLower() == "tgafurnace")
                                {
                                    name = "Transducer";
                                }
                                else if (!string.IsNullOrEmpty(name) && name.ToLower() == "tgaautosampler")
                                {
                                    name = "AutoSampler";
                                }

                                string serialNo = string.Empty;
                                // If the serial query throws, the catch below only posts a
                                // warning. The device is then still listed, with an empty serial
                                // and marked connected.
                                bool isConnected = true;
                                try
                                {
                                    var resultString = (TAStringSet)TAXmlRpcProxyBase.CallRemoteMethod("Instrument." + name + ".SerialNumber",
                                                                        typeof(TAStringSet),
                                                                        startup,
                                                                        TACommandType.None);
                                    if (resultString != null)
                                    {
                                        serialNo = resultString.value;
                                        // The connection state is queried only when a
                                        // serial-number result came back; otherwise isConnected
                                        // stays true.
                                        var resultBool = (TABoolSet)TAXmlRpcProxyBase.CallRemoteMethod("Instrument." + name + ".DeviceConnected",
                                                                        typeof(TABoolSet),
                                                                        startup,
                                                                        TACommandType.None);
                                        isConnected = resultBool.value;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.ModalWarning, (ushort)SHMErrID.GUIFWPerfectStormException,
                                       Resources.ThermalProperties_SoftwareVersions_Error_getting_Versions__ + ex.Message, ex, false);
                                }

                                // A Cell device yields two entries. The first, keyed "Cell",
                                // carries the cell serial from the USB setting. Renaming to "FEP
                                // Board" afterwards sends the serial and connection state fetched
                                // under the Cell name into the second, general entry below.
                                if (!string.IsNullOrEmpty(name) && name.ToLower() == "cell")
                                {
                                    var resultString = (TAStringSet)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Cell.USBSetting.CellSerialNumber",
                                                                        typeof(TAStringSet),
                                                                        startup,
                                                                        TACommandType.None);

                                    outputDictionary.Add(name + ":" + (isConnected ? "1" : "0"), MajorVersion + "." + MinorVersion + ";" + resultString.value);
                                    name = "FEP Board";
                                }

                                // The suffix records connection state, for example "PowerSupply:1"
                                // for a connected power supply.
                                string deviceKey = name + ":" + (isConnected ? "1" : "0");
                                if (!outputDictionary.ContainsKey(deviceKey))
                                {

                                    outputDictionary.Add(deviceKey, MajorVersion + "." + MinorVersion + ";" + serialNo);
                                }
                                else
                                {
                                    // A repeated name gets a fresh GUID between the name and the
                                    // colon, for example "Transducer<guid>:1". This keeps the
                                    // entry and its ":1"/":0" ending instead of throwing on a
                                    // duplicate key.
                                    deviceKey = name + System.Guid.NewGuid().ToString() + ":" + (isConnected ? "1" : "0");
                                    outputDictionary.Add(deviceKey, MajorVersion + "." + MinorVersion + ";" + serialNo);
                                }
                            }
                        }
                    }

                return outputDictionary;
            }


        }

        /// <summary>
        /// Returns the inner text of the first direct child named "value", or an empty string when
        /// there is none.
        /// </summary>
        private static string GetStringValueFromXMLNode(XmlNode nodeParent)
        {
            string returnval = string.Empty;
            foreach (XmlNode nd in nodeParent.ChildNodes)
            {
                if (nd.Name == "value")
                {
                    returnval = nd.InnerText;
                    break;
                }
            }

            return returnval;
        }
    }

    /// <summary>
    /// Exception that only carries a message, passed straight to the base Exception.
    /// </summary>
    public class TriosInvalidDataException : Exception
    {
        public TriosInvalidDataException(String message) : base(message)  { }
    }
}
