/*
 * Lazily fetches the instrument's control panel over XML-RPC and exposes it, with two status
 * readings, as untyped values, so callers need no reference to the NGTGA control-panel types. The
 * panel arrives as serialized XML from a get command. It is deserialized into the type that the
 * instrument instance names "ControlPanel", stored into that instance's own field, and cached in a
 * static field for later reads. The two status properties read the accessor's status block on
 * every call. They return fixed fallback values when the field is missing or of another type.
 */
using System;
using System.Linq;
using CalroVex.ThermalGeneral;
using CalroVex.ElsaFen.NGTGA.ControlPanels;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
    public static class CalibrationInstrumentHelper
    {
        #region Private Members
        /// <summary>
        /// Shared by every caller in the process; it stays null until a fetch returns non-empty
        /// XML.
        /// </summary>
        private static object instControlPanel = null;
        #endregion

        #region Public Members
        /// <summary>
        /// Create a control panel object from the connected instrument system. Return object in base type. The the generator
        /// of the calibration object is responsible for casting to the appropriate type, while this class maintains the NGTGA
        /// namespace dependencies
        /// </summary>
        public static object InstControlPanel
        {
          // A null result is not cached, so the next read contacts the instrument again.
          get {  return instControlPanel ?? (instControlPanel = GetControlPanelFromInstrument(iiAccessor.GetInstAccessor()));}
        }

        private static object GetControlPanelFromInstrument(iiAccessor accessor)
        {
            Type NGTGAControlPanel = null;
            string xmlSerializedData = XmlRpc.TAXmlRpcProxyBase.CallRemoteMethod("Instrument.ControlPanel.xml",
                                                                                typeof(string),
                                                                                accessor.Startup,
                                                                                TACommandType.TAGET_VALUE,
                                                                                null) as string;


            if (String.IsNullOrEmpty(xmlSerializedData))
                return null;

            NGTGAControlPanel = iiAccessor.GetInstObjecTypeByName("ControlPanel", accessor.Instance);

            object newControlPanel = iiAccessor.DeserializeXmlStringToObject(NGTGAControlPanel,
                                                                             xmlSerializedData,
                                                                             accessor.Startup.InstType,
                                                                             accessor.IsDataFileAccessor());

            // The new object is written into the instance's own field and read back from it, so
            // the caller gets whatever that field holds after the write.
            iiAccessor.SetObjectField("instControlPanel", accessor.Instance, newControlPanel);
            return iiAccessor.GetObjectField("instControlPanel", accessor.Instance);
        }

        public static string InstrumentState
        {
            get
            {
                if (iiAccessor.GetObjectField("InstrumentState",  iiAccessor.StatusBlockParameters) is TAStringSet instState)
                  return instState.value;
                return "Unknown";
            }
        }


        public static int CurrentPanLoaded
        {
            get
            {
                if (iiAccessor.GetObjectField("SamplePanNumber",  iiAccessor.StatusBlockParameters) is TAIntSet panNum)
                    return panNum.value - 1;
                return -1;
            }
        }

        #endregion

    }
}
