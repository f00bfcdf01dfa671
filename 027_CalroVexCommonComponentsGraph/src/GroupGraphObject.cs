using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Collections;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;


namespace CalroVex.CommonComponents.Graph
{
    public class GroupGraphObject : GraphBaseObject, IGroupGraphObject, CommonComponents.General.FastSerialization.IVersionable
    {
        #region Constructors
        public GroupGraphObject()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Groups can be selected, moved and deleted but get no other actions.
        /// </summary>
        public GroupGraphObject(Guid groupId)
            : base(GraphObjectActions.Select | GraphObjectActions.SelectMultiple | GraphObjectActions.Move | GraphObjectActions.Delete)
        {
            _objects = new GraphBaseObjectCollection();
            Id = groupId;
        }
        #endregion Constructors

        #region IGroupGraphObject Members
        public ICollection<IGraphBaseObject> Objects
        {
            get
            {
                return _objects;
            }
        }

        /// <summary>
        /// Adds an 'IGraphBaseObject' to Group
        /// </summary>
        /// <param name="objectToAdd">A 'IGraphBaseObject' to be added</param>
        /// <returns>True after a successful add</returns>
        public bool Add(IGraphBaseObject objectToAdd)
        {
            if (objectToAdd == null)
            {
                throw new ArgumentNullException("objectToAdd", MakeGroupFailureString("A null object cannot be added to a group."));
            }
            if (objectToAdd == this)
            {
                throw new ArgumentException(string.Format(Properties.Resources.GroupFailure, "The group object cannot be added to the group."), "objectToAdd");
            }
            // CanGroup is checked before the duplicate test, so a child already in this group may
            // throw instead of returning false.
            if (!objectToAdd.CanGroup)
            {
                throw new ArgumentException(string.Format(Properties.Resources.GroupFailure, "You cannot add an object which is already part of a group to another group."), "objectToAdd");
            }
            if (_objects.Contains(objectToAdd))
            {
                // Adding an object already present returns false without change.
                return false;
            }
            if (objectToAdd.Group != null)
            {
                throw new ArgumentException(string.Format(Properties.Resources.GroupFailure, "Invalid X relative position."), "objectToAdd");
            }
            _objects.Add(objectToAdd);
            // The object is linked back to this group so later Add calls on other groups reject
            // it.
            objectToAdd.Group = this;
            return true;
        }

        /// <summary>
        /// Removes an 'IGraphBaseObject' from a Group
        /// </summary>
        /// <param name="objectToRemove">A 'IGraphBaseObject' to be removed</param>
        public void Remove(IGraphBaseObject objectToRemove)
        {
            if (objectToRemove == null)
            {
                throw new ArgumentNullException("objectToRemove", MakeGroupFailureString("A null object cannot be removed from a group."));
            }
            // Removing an object not in the group is silently ignored.
            if (_objects.Contains(objectToRemove))
            {
                objectToRemove.Group = null;
                _objects.Remove(objectToRemove);
            }
        }

        #endregion Public Methods

        #region Drawing Methods
        /// <summary>
        /// Returns the size required to draw a group object and its contents
        /// </summary>
        /// <param name="graphics">the device context used for drawing.</param>
        /// <param name="whatToDraw">only include enabled objects</param>
        /// <returns>Size of the group object</returns>
        public override System.Drawing.SizeF GetRequiredSize(System.Drawing.Graphics graphics, CalroVex.CommonComponents.Graph.Interfaces.IGraphObjectsEnabled whatToDraw)
        {
            return System.Drawing.SizeF.Empty;
        }
        #endregion Drawing Methods
        #region Integration with the GraphObjectCollection

        /// <summary>
        /// The type of this object - used as an aggregate key and user interface display.
        /// </summary>
        public override GraphObjectType ObjectType
        {
            get
            {
                return GraphObjectType.Group;
            }
        }

        /// <summary>
        /// Tells the platen code where to put raw data for this type
        /// </summary>
        public override DrawingPart ObjectDrawingPart
        {
            get
            {
                return DrawingPart.Groups;
            }
        }
        #endregion Integration with the GraphObjectCollection

        #region General Commands

        public override string ToString()
        {
            return "GroupGraphObject";
        }

        /// <summary>
        /// Adds children not already selected and marks every child selected; the group redraws
        /// only if something was added.
        /// </summary>
        public bool AddObjectsToSelection(List<IGraphObject> selectedObjects)
        {
            bool added = false;
            // Each child is cast to GraphBaseObject, so any other kind of child throws here.
            foreach (GraphBaseObject child in _objects)
            {
                if (!selectedObjects.Contains(child))
                {
                    selectedObjects.Add(child);
                    added = true;
                    child.Redraw(ForceUpdate.No);
                }
                child.IsSelected = true;
            }
            if (added)
            {
                Redraw(ForceUpdate.No);
            }

            return added;
        }
        #region Fast Serialize
        public short ObjectTypeId => 8740;

        /// <summary>
        /// The count is read only to advance the stream; children are not loaded here.
        /// </summary>
        private bool FastReadContent(BinaryReader reader)
        {
            // Read the count.  This was used by the legacy GraphBaseObjectCollection class
            int arrayCount = reader.ReadInt32();
            return true;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Unclear if you really need to write 0 to the legacy format but that was what was
            // done for GraphBaseObjectCollection containing no actual children.  
            writer.WriteLegacyFormatOnly(0);
            // Base content is written inside this object's entity.
            base.Write(writer, context, entityId);
        }

        [Browsable(false)]
        public byte Version => SerializationVersion;

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Read the size & obj id
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, this.Version, reader, log, this);
            bool ret = helper.PreRead(out byte thisVersion, out int dataSize);
            if (ret)
            {
                ret = FastReadContent(reader) && base.Read(reader, log, o);
                helper.PostRead();
            }

            return ret;
        }

        public override EntityId? Write(IWriter writer, object context,
            EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
                ObjectTypeId, Version,
                new WriteContentHandler(FastWriteContent));
        }
        #endregion Fast Serialize

        /// <summary>
        /// Resets the group object to the default properties
        /// </summary>
        public override void ResetToDefaults()
        {
            GraphObjectResetEventArgs e = new GraphObjectResetEventArgs(this);

            OnBeforeResetToDefaults(e, GraphAction.TextSettingsChanged, "Group_Reset");

            base.ResetToDefaults();
            SetGroupObjectDefaults();

            OnAfterResetToDefaults(e);
        }
        #endregion General Commands

        #region Miscellaneous General Private methods
        private void SetGroupObjectDefaults()
        {
        }

        /// <summary>
        /// Prepends the prefix "Group object failure" to the input parameter.
        /// </summary>
        /// <param name="message">Message to append to the prefix.</param>
        /// <returns>String containing the formatted message.</returns>
        private string MakeGroupFailureString(string message)
        {
            return string.Format(Properties.Resources.GroupFailure, message);
        }
        #endregion Miscellaneous General Private methods

        #region Data Variables
        private const int SerializationVersion = 1;

        private readonly GraphBaseObjectCollection _objects;
        #endregion Data Variables
    }
}
