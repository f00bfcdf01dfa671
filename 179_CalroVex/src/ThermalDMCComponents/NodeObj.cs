namespace CalroVex.ThermalDMCComponents
{
    using System;

    /// <summary>
    /// Node Object
    /// </summary>
    public class NodeObj
    {
        private object _nodeData;
        private string _nodeType = "";
        
        /// <summary>
        /// Dispens Data
        /// </summary>
        /// <remarks>Dispens the Node Data.</remarks>
        public object nodeData
        {
            get { return this._nodeData; }
            set { this._nodeData = value; }
        }
        
        /// <summary>
        /// Dispens the Node's Type.
        /// </summary>
        public string nodeType
        {
            set { this._nodeType = value; }
            get { return this._nodeType; }
        }

        public NodeObj( string NodeType )
        {
            this._nodeType = NodeType;
        }

        public NodeObj( string NodeType, object NodeData )
        {
            this.nodeType = NodeType;
            this.nodeData = NodeData;
        }
    }
}
