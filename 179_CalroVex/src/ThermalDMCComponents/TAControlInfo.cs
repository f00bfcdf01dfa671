/*
 * Holds what a control is linked to over RPC: the reflected method and field, the last result of
 * the method, a dataset type name and two validation switches, all exposed as plain get/set
 * properties with no checks.
 */
using System.Reflection;

namespace CalroVex.ThermalDMCComponents
{
    /// <summary>
    /// Summary description for TAControlInfo.
    /// </summary>
    internal class TAControlInfo
    {
        /// <summary>
        /// Stored untyped, so readers must cast it.
        /// </summary>
        private object rpcMehtodResult;
        private string datasetType;
        private MethodInfo linkedMethodInfo;
        private FieldInfo linkedFieldInfo;
        private bool validateServerData = false;
        /// <summary>
        /// Client-side validation starts on and server-side validation starts off until a caller
        /// sets them.
        /// </summary>
        private bool validateClientData = true;

        public object RpcMethodResult
        {
            set { rpcMehtodResult = value; }
            get { return rpcMehtodResult; }
        }

        public string DatasetType
        {
            set { datasetType = value; }
            get { return datasetType; }
        }

        public MethodInfo LinkedMethodInfo
        {
            set { linkedMethodInfo = value; }
            get { return linkedMethodInfo; }
        }

        public FieldInfo LinkedFieldInfo
        {
            set { linkedFieldInfo = value; }
            get { return linkedFieldInfo; }
        }

        /// <summary>
        /// Reads the name straight from LinkedMethodInfo, so it throws NullReferenceException while
        /// no method is linked.
        /// </summary>
        public string MethodName
        {
            get { return linkedMethodInfo.Name; }
        }

        public bool ValidateServerData
        {
            set { validateServerData = value; }
            get { return validateServerData; }
        }

        public bool ValidateClientData
        {
            set { validateClientData = value; }
            get { return validateClientData; }
        }
    }
}
