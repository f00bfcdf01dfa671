using System;
using System.IO;
using System.Globalization;
using System.Text;

using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// A single unit of data, defined by ScalarData.xml.
	/// </summary>
	public class Scalar : SuperValue, ICloneable, IDeepCopyableFrom
	{
		#region Public Methods
		/// <summary>
		/// Properly constructs a Scalar given its parameters, which are generally
		/// pulled from ScalarData.xml - use ScalarManager.Instance.Create(guid)
		/// to create a normal Scalar.
		/// </summary>
		internal Scalar(Guid id, Guid variableId, Guid rangeId, ValueStorageType storageType, bool isList,
			bool isFixedType, string defaultValue, bool visible, bool editable, bool isFixedVariable, bool isDisplayable)
			: base(storageType, isList ? SuperValueType.List : SuperValueType.Value)
		{
			_id = id;
			_variableId = variableId;
			_rangeId = rangeId;
			_isFixedType = isFixedType;
			_visible = visible;
			_editable = editable;
			_isFixedVariable = isFixedVariable;
			_isDisplayable = isDisplayable;

			if (defaultValue != null)
			{
				if (isList)
				{
					// List scalars get one default element first, so that SetValue has an entry to
					// write.
					AddDefaultValue();
				}

				// A default value that cannot be parsed is ignored, and the scalar keeps the base
				// value.
				try
				{
					SetValue(defaultValue);
				}
				catch
				{
					//don't want to have to catch this everywhere we make scalars, don't really care if the default value doesn't work.
				}
			}
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		public Guid Id
		{
			get
			{
				lock (Key)
				{
					return _id;
				}
			}
		}

		/// <summary>
		/// Gets or sets the VariableId.
		/// </summary>
		public Guid VariableId
		{
			get
			{
				lock (Key)
				{
					return _variableId;
				}
			}
			set
			{
				lock (Key)
				{
					// When the variable is fixed, writes are silently ignored and nothing is
					// thrown.
					if (!_isFixedVariable)
					{
						_variableId = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets the RangeId.
		/// </summary>
		public Guid RangeId
		{
			get
			{
				lock (Key)
				{
					return _rangeId;
				}
			}
		}

		/// <summary>
		/// Gets the FixedType setting.
		/// </summary>
		public bool IsFixedType
		{
			get
			{
				lock (Key)
				{
					return _isFixedType;
				}
			}
		}

		/// <summary>
		/// Gets true when this scalar has a range
		/// </summary>
		public bool HasRange
		{
			get { lock (Key) return (_rangeId != Guid.Empty); }
		}
		/// <summary>
		/// Gets true when this scalar has a variable
		/// </summary>
		public bool HasVariable
		{
			get { lock (Key) return (_variableId != Guid.Empty); }
		}

		/// <summary>
		/// Gets or sets visibility.
		/// </summary>
		public bool Visible
		{
			get { lock (Key) return _visible; }
			set 
			{ 
				lock(Key)
				{
					// The event fires only on a real change. Setting the same value raises
					// nothing.
					bool changed = !(_visible == value);
					_visible = value;
					if (changed)
					{
						if (ScalarVisibilityChanged != null)
						{
							// The handler runs while Key is held, so handlers that block or take
							// other locks can stall other threads.
							ScalarVisibilityChanged(this, new ScalarVisibilityChangedEventArgs(_visible, !_visible, _editable, _editable));
						}
					}
				}
			}
		}

		public event EventHandler<ScalarVisibilityChangedEventArgs> ScalarVisibilityChanged;

		/// <summary>
		/// Gets or sets editable.
		/// </summary>
		public bool Editable
		{
			get{lock(Key) return _editable;}
			set
			{ 
				lock(Key)
				{
					bool changed = !(_editable == value);
					_editable = value;
					if (changed)
					{
						if (ScalarVisibilityChanged != null)
						{
							// The old editable value is recovered by inverting, which holds only
							// because the event is raised only when the value actually changed.
							ScalarVisibilityChanged(this, new ScalarVisibilityChangedEventArgs(_visible, _visible, _editable, !_editable));
						}
					}
				}
			}
		}

		/// <summary>
		/// True if the scalar is stored in the Scalar Definitions Data file.
		/// </summary>
		public bool IsDisplayable
		{
			get { return _isDisplayable; }
		}

		/// <summary>
		/// Returns the Displayable Name is this is a displayable Scalar or Empty if it isn't.
		/// </summary>
		/// <returns></returns>
		public string DisplayableName
		{
			get
			{
				if (IsDisplayable)
				{
					// GetScalarDefinition can return null; the write path checks for that, but
					// this property and DisplayableUnits do not.
					ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(_id);
					return definition.DisplayableName;
				}
				else
					return String.Empty;
			}
		}

		/// <summary>
		/// Returns the Displayable Units is this is a displayable Scalar or Empty if it isn't.
		/// </summary>
		/// <returns></returns>
		public string DisplayableUnits
		{
			get
			{
				if (IsDisplayable)
				{
					ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(_id);
					return definition.DisplayableUnits;
				}
				else
					return String.Empty;
			}
		}
	
		/// <summary>
		/// Constructs a blank scalar.  You will want to restore an already existing
		/// one from a FastSerializationLog.
		/// </summary>
		public Scalar()
		{
		}

		/// <summary>
		/// Constructor for a Scalar that has only an ID. Creates a fully defined Scalar from ScalarManager, does not create a new object.
		/// </summary>
		public Scalar(Guid id)
		{
			// The object returned by the manager is copied in, so this instance is separate from
			// it.
			CopyFrom(ScalarManager2.Instance.Create(id));
		}

		/// <summary>
		/// Constructor for a Scalar that has only an ID and a new type. Creates a fully defined Scalar from ScalarManager, does not create a new object.
		/// </summary>
		public Scalar(Guid id, ValueStorageType type) : this(id)
		{
			ChangeType(type);
		}

		/// <summary>
		/// Constructor for a Scalar that has only an ID and a new type. Creates a fully defined Scalar from ScalarManager, does not create a new object.
		/// </summary>
		public Scalar(Guid id, ValueStorageType storageType, SuperValueType superValueType ) : this(id)
		{
			ChangeType(storageType, superValueType);
		}

		/// <summary>
		/// Constructor based on copy constructor by reference.  Fills this scalar
		/// with the contents of source.
		/// </summary>
		public Scalar(Scalar source)
		{
			CopyFrom(source);
		}

		/// <summary>
		/// Constructor with fixed type - does not allow ChangeType - called from ScalarManager.Create
		/// </summary>
		public Scalar(Guid id, ValueStorageType storageType, SuperValueType superValueType, bool isFixedType) : base(storageType, superValueType)
		{
			_id = id;
			_isFixedType = isFixedType;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Scalar(Guid id, ValueStorageType storageType, SuperValueType superValueType, bool isFixedType, bool isVisible) : base(storageType, superValueType)
		{
			_id = id;
			_isFixedType = isFixedType;
			// The setter is used here, so the visibility event can fire during construction,
			// although no handler can be attached yet.
			Visible = isVisible;
		}

		/// <summary>
		/// Allows value types (Floating,Double,Long,String) and Type(Value,List)
		/// to be changed.  Changes are not persistent. Use this to force the type.
		/// </summary>
		public sealed override void ChangeType(ValueStorageType storageType, SuperValueType type)
		{
			lock (Key)
			{
				if (_isFixedType)
				{
					// A fixed-type scalar refuses every type change, including the overloads below
					// that route through this method.
					throw new InvalidOperationException();
				}
				base.ChangeType(storageType, type);
			}
		}

		/// <summary>
		/// ChangeType.
		/// </summary>
		public void ChangeType(ValueStorageType storageType)
		{
			lock (Key)
			{
				ChangeType(storageType, IsList?SuperValueType.List:SuperValueType.Value);
			}
		}

		/// <summary>
		/// ChangeType.
		/// </summary>
		public void ChangeType(SuperValueType type)
		{
			lock (Key)
			{
				ChangeType(StorageType, type);
			}
		}

		/// <summary>
		/// Copies just the value from the target, not the whole definition - respects the original scalar's type.
		/// </summary>
		public void CopyValueFrom(Scalar source)
		{
			lock (Key)
			{
				// Visibility and editability are copied, but identity fields such as _id and
				// _isFixedType are kept.
				_visible = source._visible;
				_editable = source._editable;
				base.CopyFrom(source);
			}
		}

		/// <summary>
		/// Checks to ensure that we have been passed the current locking object or not
		/// </summary>
		public bool CheckLockObjects(Object testKey)
		{
			lock (Key)
			{
				if (testKey != Key)
					return false;

			return true;
			}

		}

		/// <summary>
		/// ToString().
		/// </summary>
		public override string ToString()
		{
			string values;
			if (!IsList)
			{
				if (this.StorageType == ValueStorageType.String)
					values = GetString();
				else if (this.StorageType == ValueStorageType.Guid)
					values = GetGuid().ToString();
				else 
					values = GetDouble().ToString(CultureInfo.CurrentCulture);
			}
			else
			{
				StringBuilder sb = new StringBuilder();

				for (int i = 0, count = Count; i < count; i++)
				{
					if (i != 0)
						sb.Append("; ");

					if (this.StorageType == ValueStorageType.String)
						sb.Append(GetString(i));
					else if (this.StorageType == ValueStorageType.Guid)
						sb.Append(GetGuid(i).ToString());
					else
						sb.Append(GetDouble(i).ToString(CultureInfo.CurrentCulture));
				}
				values = sb.ToString();
			}

			// The name is left empty when no definition exists for _id.
			ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(_id);
			return string.Format("{0}, {1}", definition != null ? definition.Name : String.Empty, values);
		}

		/// <summary>
		/// Clone() calls the copy constructor and returns an object Scalar.  Not
		/// as fast as ICopyable.CopyFrom, but serviceable.  This (the target) will 
		/// be completely destroyed and overwritten.
		/// </summary>
		public virtual object Clone()
		{
			lock (Key)
			{
				// The parameterless constructor is used so that CopyFrom fills every field from
				// this scalar.
				Scalar retval = new Scalar();
				retval.CopyFrom(this);
				return retval;
			}
		}

		/// <summary>
		/// Performs a deep copy of the specified object.
		/// New copies will be made of all members except the reference to the Scalar Manager, which will use the existing member.
		/// </summary>
		public void CopyFrom(object o)
		{
			lock (Key)
			{
				//does not allow null or different types
				CheckParameter.ForNull(o, null);
				Scalar source = o as Scalar;
				CheckParameter.ForAsFailure<Scalar>(source, null);

				// Reached only when the checks above did not throw, so source is a Scalar here.
				if (source != null)
				{
					_id = source._id;
					_variableId = source._variableId;
					_rangeId = source._rangeId;
					_isFixedType = source._isFixedType;
					_visible = source._visible;
					_editable = source._editable;
					_isFixedVariable = source._isFixedVariable;
					_isDisplayable = source._isDisplayable;
					base.CopyFrom(source);
				}
			}
		}

		/// <summary>
		/// Converts the conents of the object to binary and writes them to the BinaryWriter.
		/// </summary>
		public override void FastWrite(BinaryWriter writer, object o)
		{
			lock (Key)
			{
				// The helper wraps the content with ObjectTypeId and Version; FastRead expects the
				// same pair.
				FastSerializationWriteHelper helper = new FastSerializationWriteHelper(
					ObjectTypeId, Version, FastWriteContent);

				helper.Write(writer, o);
			}
		}

		/// <summary>
		/// Reads a binary stream and loads the data into the object.
		/// </summary>
		public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				FastSerializationReadHelper helper = new FastSerializationReadHelper(
					ObjectTypeId, Version, FastReadContent);

				bool thisFastRead = helper.Read(reader, log, this);

				return thisFastRead;
			}
		}
		#endregion //Public Methods

		#region Private Methods
		/// <summary>
		/// Writer.
		/// </summary>
		private void FastWriteContent(BinaryWriter writer, object o)
		{
			// Field order here must match FastReadContent exactly: ids, fixed type, base value,
			// then the flags added in later versions.
			writer.Write(_id.ToByteArray());
			writer.Write(_variableId.ToByteArray());
			writer.Write(_rangeId.ToByteArray());
			writer.Write(_isFixedType);

			base.FastWrite(writer, o);

			writer.Write(_visible);
			writer.Write(_editable);

			writer.Write(_isFixedVariable);

			writer.Write(_isDisplayable);
			if(_isDisplayable)
			{
				ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(_id);
				// Writing the name instead of relying on the id lets the reader locate or add the
				// definition by name.
				writer.Write(definition != null ? definition.Name : String.Empty);
			}
		}

		/// <summary>
		/// Converts the binary stream to values.
		/// </summary>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			_id = new Guid(reader.ReadBytes(16));
			_variableId = new Guid(reader.ReadBytes(16));
			_rangeId = new Guid(reader.ReadBytes(16));
			_isFixedType = reader.ReadBoolean();
			bool thisFastRead = base.FastRead(reader, log, o);

			// Version 1 streams do not contain these flags, so visible and editable keep their
			// current values.
			if (thisVersion > 1)
			{
				_visible = reader.ReadBoolean();
				_editable = reader.ReadBoolean();
			}

			// Streams before version 3 carry no flag, so the variable id is treated as fixed.
			_isFixedVariable = true;
			if (thisVersion > 2)
			{
				_isFixedVariable = reader.ReadBoolean();
			}

			_isDisplayable = false;
			if (thisVersion > 3)
			{
				_isDisplayable = reader.ReadBoolean();
				if(_isDisplayable)
				{
					String name = reader.ReadString();
					// A name the manager does not recognise clears the displayable flag instead of
					// failing the read.
					if (ScalarManager2.Instance.IsDisplayable(name))
					{
						String sName = ScalarManager2.Instance.DisplayableName(name);
						String sUnits = ScalarManager2.Instance.DisplayableUnits(name);
						string error;
						Guid id;
						// this id is expected to be created in the process calling this method
						// so no need to look it up it the scalar definition xml file.
						if (!ScalarManager2.Instance.FindOrAppendDisplayable(sName, sUnits, StorageType, _id, out id, out error))
						{
							_isDisplayable = false;
						}
						else
						{
							// The id is replaced with the one the manager found or created, so the
							// stored id may change on load.
							_id = id;
						}
					}
					else
					{
						_isDisplayable = false;
					}
				}
			}

			return thisFastRead;
		}

		#endregion

		#region Constants
		/// <summary>
		/// Identifies the object as this type within a FastSerialization context.
		/// </summary>
		private short ObjectTypeId
		{
			get { return 0x2002; }
		}

		/// <summary>
		/// Identifies the revision (configuration) of this object within a FastSerialization context.
		/// </summary>
		private byte Version
		{
			// Raise this when adding fields to FastWriteContent, and add a matching version check
			// in FastReadContent.
			get { return 0x04; }
		}

		#endregion 
		#region unyped fields (visibility)
		/// <summary>
		/// Id of this scalar, which identifies its definition.
		/// </summary>
		private Guid _id;

		/// <summary>
		/// Holds ids of all variables that refer to this scalar. Instances of this scalar that correspond to specific variables should not store the variable id 
		/// in this scalar. Can't see any usage for it.
		/// </summary>
		private Guid _variableId;

		/// <summary>
		/// Id of the range that holds default value and min and max limits for this scalar. Can be used to reset the scalar and by the UI to validate user input.
		/// </summary>
		private Guid _rangeId;

		/// <summary>
		/// Defines whether client can change the type of this scalar. Alist of client cannot to a scalar and vice versa.
		/// </summary>
		private bool _isFixedType;

		/// <summary>
		/// Defines whether to display this scalar in the crapper UI (and other UIs). May also be used by storage code to determine whether to write 
		/// the value to permanent storage. Scalars being not visible still serve calculations.
		/// </summary>
		private bool _visible;

		/// <summary>
		/// Defines whether UI should allow client to update the value of this scalar.
		/// </summary>
		private bool _editable;

		/// <summary>
		/// When false, the variable ID of this scalar can be changed. A number of factory methods in different assemblies can update the variable id 
		/// after they fetch a new fresh copy of a scalar from the scalar manager. This is redundant and confusing. When setting to true, 
		/// certain outside classes are prevented to change the variable id.
		/// </summary>
		private bool _isFixedVariable;

		/// <summary>
		/// The definition is in the XML and has a unique name from the other matching storage types.  FastSerialization
		/// copies the name, preventing multiple definitions in the workspace, unlike just the ID or guid.
		/// </summary>
		private bool _isDisplayable;
		#endregion
	}

	/// <summary>
	/// ScalarVisibilityChangedEventArgs constructor
	/// </summary>
	public class ScalarVisibilityChangedEventArgs : SingleEventArgs
	{
		private readonly bool _visible;
		private readonly bool _oldVisible;
		private readonly bool _editable;
		private readonly bool _oldEditable;

		public bool Visible
		{
			get { return _visible; }
		}

		public bool OldVisible
		{
			get { return _oldVisible; }
		}

		public bool Editable
		{
			get { return _editable; }
		}

		public bool OldEditable
		{
			get { return _oldEditable; }
		}
		/// <summary>
		/// ScalarVisibilityChangedEventArgs constructor
		/// </summary>
		/// <param name="visible"></param>
		/// <param name="oldVisible"></param>
		/// <param name="editable"></param>
		/// <param name="oldEditable"></param>
		public ScalarVisibilityChangedEventArgs(bool visible, bool oldVisible, bool editable, bool oldEditable)
			: base(8)
		{
			_visible = visible;
			_oldVisible = oldVisible;
			_editable = editable;
			_oldEditable = oldEditable;
		}
	}
}
