using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using System.Collections;

namespace CalroVex.CommonComponents.Graph
{
    #region GroupGraphObject class

	/// <summary>
	/// The GroupGraphObject class is used to store a grouping of objects, such as text objects,
	/// image objects, table objects, curves, and other groups.
	/// </summary>
	/// <remarks>
	/// GroupGraphObject objects are unique in that they cannot
	/// be user or code selected independently of other GraphObjects:
	/// they exist solely to identify other GraphObject objects
	/// in logical groups.
	/// </remarks>
	/// <see cref="Graph.MainGraph"/>
	/// <seealso cref="IText"/>
	/// <seealso cref="IImage"/>
	/// <seealso cref="ITable"/>
	/// <seealso cref="ICurve"/>
	/// <seealso cref="IGroupGraphObject"/>
	internal class GroupGraphObject : GraphBaseObject, IGroupGraphObject
	{
		/// <summary>
		/// Version number of this object.
		/// </summary>
		private const int SerializationVersion = 1;

		/// <summary>
		/// Members of the group. Add and Remove keep each member's Group reference in step with
		/// this collection.
		/// </summary>
		private readonly GraphBaseObjectCollection _objects;

		#region constructors/destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupGraphObject"/> class with
		/// a new group id.
		/// </summary>
		public GroupGraphObject():this(Guid.NewGuid())
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupGraphObject"/> class with
		/// the specified group id.
		/// </summary>
		/// <param name="groupId">The group id for this object.</param>
		public GroupGraphObject(Guid groupId)
			: base(GraphObjectActions.Select | GraphObjectActions.SelectMultiple | GraphObjectActions.Move | GraphObjectActions.Delete)

		{
			_objects = new GraphBaseObjectCollection();
			// Id is set to the group id, so a group restored with a known Guid keeps its identity.
			Id = groupId;
		}
		#endregion constructors/destructors

		#region properties
		public ICollection<IGraphBaseObject> Objects
		{
			get { return _objects; }
		}
		#endregion properties

		#region public methods

		/// <summary>
		/// Adds an IGraphObject to the group
		/// </summary>
		/// <param name="objectToAdd">The object to add to the group.</param>
		public bool Add(IGraphBaseObject objectToAdd)
		{
			if (objectToAdd == null)
			{
				throw new ArgumentNullException("objectToAdd", 
					MakeGroupFailureString("A null object cannot be added to a group."));
			}

			if (objectToAdd == this)
			{
                throw new ArgumentException(
					String.Format(
						Resources.GroupFailure,
						"The group object cannot be added to the group."), "objectToAdd");
			}

			// CanGroup must be true for the object to be added. The exception message treats an
			// object that is already in a group as not groupable.
			if (!objectToAdd.CanGroup)
			{
				throw new ArgumentException(
					String.Format(
						Resources.GroupFailure,
						"You cannot add an object which is already part of a group to another group."), "objectToAdd");
            }

			// Adding an existing member returns false instead of throwing.
			if (!_objects.Contains(objectToAdd))
			{
				//This should not be possible
				if (objectToAdd.Group != null)
				{
					throw new ArgumentException(
						String.Format(
						Resources.GroupFailure,
						"Invalid X relative position."), "objectToAdd");
				}

				_objects.Add(objectToAdd);
				// Back-reference set after insertion. Remove clears it again.
				objectToAdd.Group = this;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes an IGraphObject from the group.
		/// </summary>
		/// <param name="objectToRemove">The object to remove from the group.</param>
		public void Remove(IGraphBaseObject objectToRemove)
		{
			if (objectToRemove == null)
			{
				throw new ArgumentNullException("objectToRemove", 
					MakeGroupFailureString("A null object cannot be removed from a group."));
			}

			if (_objects.Contains(objectToRemove))
			{
				// Cleared before removal so the object no longer reports this group.
				objectToRemove.Group = null;
				_objects.Remove(objectToRemove);
			}
		}
		#endregion public methods

		#region size/draw methods
		/// <summary>
		/// Determines how big a group needs to be to draw, unclipped.
		/// </summary>
		/// <param name="graphics">GDI+ graphics object to use for measurements.</param>
		/// <param name="whatToDraw">Which elemtns to render.</param>
		/// <returns>
		/// A SizeF equalling the physical size, in pixels, that the
		/// group needs.
		/// </returns>
		public override SizeF GetRequiredSize(
			Graphics graphics,
			IGraphObjectsEnabled whatToDraw)
		{
			return SizeF.Empty;
		}

        #endregion size/draw methods

        #region printing methods

	    /// <summary>
        /// Returns the name of this type.
        /// </summary>
		/// <returns>
		/// A String representing this  group 
		/// </returns>
		public override string ToString()
		{
			return "GroupGraphObject";
		}

		#endregion printing methods
		#region IGraphObject

		/// <summary>
		/// Gets the type of the object.
		/// </summary>
		/// <value></value>
		public override GraphObjectType ObjectType
		{
			get { return GraphObjectType.Group; }
		}

		/// <summary>
		/// Gets the drawing part corresponding to the object.
		/// </summary>
		/// <value></value>
		public override DrawingPart ObjectDrawingPart
		{
			get { return DrawingPart.Groups; }
		}
		#endregion IGraphObject

		/// <summary>
		/// Adds all objects in this group to the specified selected objects list.
		/// </summary>
		public bool AddObjectsToSelection(List<IGraphObject> selectedObjects)
		{
			bool bAdded = false;
			// Every member is cast to GraphBaseObject. A member of another IGraphBaseObject type
			// throws InvalidCastException here.
			foreach (GraphBaseObject item in _objects)
			{
				if (!selectedObjects.Contains(item))
				{
					selectedObjects.Add(item);
					bAdded = true;
					item.Redraw(ForceUpdate.No);
				}
				// Members already in the list are still marked selected, but only newly added ones
				// are redrawn.
				item.IsSelected = true;
			}

			if (bAdded)
			{
				Redraw(ForceUpdate.No);
			}

			return bAdded;

		}

		#region IVeryFastSerializable
		/// <summary>
		/// Gets the object type identifier that is used during serialization.
		/// </summary>
		/// <value></value>
		public short ObjectTypeId
		{
			get { return 0x2224; }
		}

		#region private read/write methods
		/// <summary>
		/// Reads the content.
		/// </summary>
		/// <param name="reader">The reader.</param>
		private bool FastReadContent(BinaryReader reader)
		{
			// The stored count is always 0 and is read only to keep the stream position aligned.
			// Members are not restored from the stream.
			reader.ReadInt32();	//	GroupList Count
			return true;
		}


		/// <summary>
		/// Writes the content.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="o">The object.</param>
		private void FastWriteContent(BinaryWriter writer, object o)
		{
			writer.Write(0);	//	GroupList Count
			// Base data is written after the count, inside this object's own header and footer.
			base.FastWrite(writer, o);
		}

		#region IFastSerializationVersion

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public byte Version
		{
			get { return SerializationVersion; }
		}
		#endregion IFastSerializationVersion
		#endregion private read/write methods

		/// <summary>
		/// Reads the object data from the reader.
		/// </summary>
		/// <param name="reader">The reader to be used to read the object data.</param>
		/// <param name="log">The optional log.</param>
		/// <param name="o">optional user data</param>
		/// <returns></returns>
		public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 helper =
				new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

			byte thisVersion;
			int bytesRead;
			bool success = helper.PreRead(out thisVersion, out bytesRead);
			if (success)
			{
				success = FastReadContent(reader) && base.FastRead(reader, log, o);
				helper.PostRead();
			}

			return success;
		}

		/// <summary>
		/// Writes the object data to the writer.
		/// </summary>
		/// <param name="writer">The writer to be used to write the object data.</param>
		/// <param name="o">optional user data</param>
		public override void FastWrite(BinaryWriter writer, object o)
		{
			FastSerializationWriteHelper2 helper =
				new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);

			helper.PreWrite();
			FastWriteContent(writer, o);
			helper.PostWrite();
		}

		#region IResetToDefaults

		/// <summary>
		/// set just those values for this object type back to their proper defaults.
		/// </summary>
		public override void ResetToDefaults()
		{
			GraphObjectResetEventArgs args = new GraphObjectResetEventArgs(this);

			//Start undoable event
			OnBeforeResetToDefaults(args, GraphAction.TextSettingsChanged, @"Group_Reset");

			base.ResetToDefaults();
			SetGroupObjectDefaults();

			//Finish the event - will store storage memento
			OnAfterResetToDefaults(args);
		}

		/// <summary>
		/// Initialize the group object.  
		/// </summary>
		private void SetGroupObjectDefaults()
		{
		}
		#endregion IResetToDefaults

		#endregion IVeryFastSerialize

		#region Private
		private string MakeGroupFailureString(string message)
		{
			return String.Format(Resources.GroupFailure, message);
		}

		#endregion Private
	}
	#endregion GroupGraphObject class
}
