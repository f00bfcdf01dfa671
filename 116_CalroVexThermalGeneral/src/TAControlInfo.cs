/*
 * Holds what a control is linked to: the method and field found by reflection, the dataset type,
 * the last RPC result and two validation switches, with no logic of its own.
 */
using System;
using System.Reflection;

namespace CalroVex.ThermalGeneral
{
    [Serializable]
    public class TAControlInfo
    {
        private object       rpcMehtodResult;       //rpc calling result
        private string       datasetType;           //dataset type
        private MethodInfo   linkedMethodInfo;      //methodinfo
        private FieldInfo    linkedFieldInfo;       //fieldinfo
        private bool         validateServerData;     //true if server data needs to be vaidated
        /// <summary>
        /// Defaults to true, so client values are range-checked unless this is turned off.
        /// </summary>
        private bool validateClientData = true;      //if false, control's value can be out-of-range of current mode.

        public object RpcMethodResult
        {
            get { return rpcMehtodResult;}
            set { rpcMehtodResult = value;}
        }
        public string DatasetType
        {
            get { return datasetType;}
            set { datasetType = value;}
        }
        public MethodInfo LinkedMethodInfo
        {
            get { return linkedMethodInfo;}
            set { linkedMethodInfo = value;}
        }
        public FieldInfo LinkedFieldInfo
        {
            get { return linkedFieldInfo;}
            set { linkedFieldInfo = value;}
        }

        /// <summary>
        /// Reads the name from the linked method, so LinkedMethodInfo must be set first or a
        /// NullReferenceException follows.
        /// </summary>
        public string MethodName
        {
            get { return linkedMethodInfo.Name; }
        }

        public bool ValidateServerData
        {
            get { return validateServerData;}
            set { validateServerData = value;}
        }

        public bool ValidateClientData
        {
            get { return validateClientData; }
            set { validateClientData = value; }
        }
    }
}
