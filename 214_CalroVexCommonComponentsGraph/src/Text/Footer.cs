using System;
using System.ComponentModel;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General.FastSerialization;
using System.IO;



namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// This class implements the footer object that is drawn on our graphs.
    /// </summary>
    internal class Footer : BorderedGraphObject, IVersionable
    {
        // Generation 1.
        private const int SerializationVersion = 1;

        #region Properties

        /// <summary>
        /// Returns the type of object.  Used to for DrawObjects on the Main Graph
        /// </summary>
        [Browsable(false)]
        public override GraphObjectType ObjectType
        {
            get
            {
                return GraphObjectType.Footer;
            }
        }

        /// <summary>
        /// Returns the DrawingPart of the object.  Used to control drawing the object on the Main Graph
        /// </summary>
        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart
        {
            get
            {
                return DrawingPart.Footer;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor 
        /// </summary>        
        public Footer(MainGraph mainGraph)
            : base(mainGraph, GraphObjectActions.Select)
        {

        }

       
        protected Footer()
            : base(GraphObjectActions.Select)
        {

        }
        #endregion

        #region Size

        /// <summary>
        /// Not used since we are setting size directly.
        /// </summary>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // Returns zero so layout reserves no space for the footer; its rectangle is assigned
            // directly.
            return SizeF.Empty;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Description of the object
        /// </summary>
        public override String ToString()
        {
            return "Footer";
        }


        #endregion

        #region FastSerialization

        #region IFastSerializable Members

        //unique 16 bit # for this class
        public Int16 ObjectTypeId 
        {
            // Must stay unique among serializable types and unchanged, or previously saved files
            // will no longer be recognised.
            get { return 8730; }
        }
        
        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Calls the base FastRead directly, which reads the base framing nested inside this
            // object's own block.
            bool result = base.FastRead(reader, log, o);

            return result;
        }

        void FastWriteContent(BinaryWriter writer, object o) 
        {
            base.FastWrite(writer, o);
        }

        #endregion

        #region IVersionable Members

        [Browsable(false)]
        public byte Version
        {
            // Raise SerializationVersion when the written content changes so older data can still
            // be told apart on read.
            get { return SerializationVersion; }
        }

        public override bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper writes and checks the type id and version framing; content is read only
            // when PreRead accepts it, so a foreign or newer block is rejected before any field is
            // consumed.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte version;
            int dataLength;
            bool result = helper.PreRead(out version, out dataLength);
            if (result)
            {
                // now read the varying content whihc we wrote in our FastSerialize method
                result = FastReadContent(reader, log, o);

                // PostRead runs only after a successful PreRead and must follow the content read
                // so the stream ends up past this object's block.
                helper.PostRead();
            }

            return result;
        }

        public override void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            // PreWrite and PostWrite bracket the content so readers get the type id, version and
            // data length; keep FastWriteContent between them.
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);       // Serialize your data

            helper.PostWrite();
        }

        #endregion

        #endregion

        #region Reset to Defaults

        /// <summary>
        /// Sets this object to its default settings 
        /// </summary>

        public override void ResetToDefaults()
        {
            GraphObjectResetEventArgs args = new GraphObjectResetEventArgs(this);
            // Opens the undoable reset before any value changes, so the state captured for undo is
            // the pre-reset one.
            OnBeforeResetToDefaults(args, GraphAction.TextSettingsChanged, "Footer_Reset");

            base.ResetToDefaults();

            // Footer defaults are applied after the base defaults so they can override them.
            SetFooterDefaults();

            // Must pair with OnBeforeResetToDefaults using the same args object.
            OnAfterResetToDefaults(args);

        }

        /// <summary>
        /// Sets the footer defaults
        /// </summary>

        private void SetFooterDefaults()
        {

        }

        #endregion
    }
}
