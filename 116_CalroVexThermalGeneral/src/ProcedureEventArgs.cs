using System;
using System.ComponentModel;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Event args for GUIDChangedEventHandler.
    /// </summary>
    public class GUIDChangedEventArgs
    {
        /// <summary>
        /// Previous GUID.
        /// </summary>
        public string prevGuid;

        /// <summary>
        ///  Current GUID.
        /// </summary>
        [Localizable(false)]
        public string currentGuid;

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="prev">Previous GUID.</param>
        /// <param name="current">Current GUID.</param>
        public GUIDChangedEventArgs(string prev,
            string current)
        {
            // Both values are stored as given; either may be null.
            prevGuid = prev;
            currentGuid = current;
        }
    }
    /// <summary>
    /// Event args for ProcedureListChangedEventHandler.
    /// </summary>
    public class ProcedureListEventArgs
    {
        /// <summary>
        /// Gets or sets PrevList.
        /// </summary>
        public string[] PrevList { get; set; }

        /// <summary>
        /// Gets or sets CurrentList.
        /// </summary>
        public string[] CurrentList { get; set; }

        /// <summary>
        /// Gets or sets SeqGUID.
        /// </summary>
        public string SeqGUID { get; set; }

        /// <summary>
        /// Procedure List Event Args.
        /// </summary>
        /// <param name="seqGUID">Seq. guid.</param>
        /// <param name="prev">Prev. list.</param>
        /// <param name="current">Current list.</param>
        public ProcedureListEventArgs(
            string seqGUID,
            string[] prev,
            string[] current)
        {
            // The arrays are stored by reference, so later changes by the sender show through
            // these properties.
            SeqGUID = seqGUID;
            PrevList = prev;
            CurrentList = current;
        }
    }

    /// <summary>
    ///  DataLink Control Updatated EventArgs.
    /// </summary>
    public class DataLinkControlUpdatatedEventArgs
    {
        /// <summary>
        /// Control of System.Windows.Forms.Control.
        /// </summary>
        public System.Windows.Forms.Control Ctrl { get; set; }

        /// <summary>
        /// Dataset of Object.
        /// </summary>
        public Object DataSet { get; set; }

        /// <summary>
        /// DataLinkControlUpdatatedEventArgs.
        /// </summary>
        /// <param name="ctrl">Control of System.Windows.Forms.Control.</param>
        /// <param name="data">Dataset of Object.</param>
        public DataLinkControlUpdatatedEventArgs(System.Windows.Forms.Control ctrl, Object data)
        {
            // Stores the control and its data object as given, with no null check.
            Ctrl = ctrl;
            DataSet = data;
        }
    }

    /// <summary>
    /// Event args for <see cref="ProcedureContentChangedEventHandler"/>.
    /// </summary>
    public class ProcedureContentChangedEventArgs
    {
        /// <summary>
        /// Holds the name of the method calling the eventhandler.
        /// </summary>
        private readonly string methodName;
        /// <summary> 
        /// Holds the guid of the sequence containing the procedure.
        /// </summary>
        private readonly string seqGuid;
        /// <summary>
        /// Holds the guid of the procedure.
        /// </summary>
        private readonly string procGuid;

        /// <summary>
        /// Holds the changed content as an untyped object; receivers must cast it to the type the
        /// sender uses.
        /// </summary>
        private readonly object newData;

        /// <summary>
        /// Gets the name of the method calling the eventhandler.
        /// </summary>
        public string MethodName
        {
            // Read-only after construction, so one args instance can be shared by all handlers of
            // the event.
            get
            {
                return this.methodName;
            }
        }

        /// <summary> 
        /// Gets the guid of the sequence containing the procedure.
        /// </summary>
        public string SeqGuid
        {
            // Identifies the sequence that owns the procedure; may be null if the sender passes
            // none.
            get
            {
                return this.seqGuid;
            }
        }

        /// <summary>
        /// Gets the guid of the procedure.
        /// </summary>
        public string ProcGuid
        {
            // Identifies the procedure itself; together with SeqGuid it locates the changed item.
            get
            {
                return this.procGuid;
            }
        }

        /// <summary>
        /// Gets the new content passed by the sender; it may be null.
        /// </summary>
        public object NewData
        {
            // No copy is made, so the returned object is the same instance the sender passed in.
            get  
            {
                return this.newData;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureContentChangedEventArgs"/> class.
        /// </summary>
        /// <param name="methodName">The name of the method calling the eventhandler.</param>
        /// <param name="seqGuid">the guid of the sequence containing the procedure.</param>
        /// <param name="procGuid">The guid of the procedure.</param>
        public ProcedureContentChangedEventArgs([Localizable(false)] string methodName, string seqGuid, string procGuid, Object newData)
        {
            // All four values are stored without checks, so null or empty strings pass through to
            // handlers unchanged.
            this.methodName = methodName;
            this.seqGuid = seqGuid;
            this.procGuid = procGuid;
            this.newData = newData;
        }
    }
}
