/*
 * Holds one named value or list of values (through the SuperValue base), together with the Guids
 * that tie it to a scalar definition, a variable and a range, and flags for fixed type,
 * visibility, editability, fixed variable and displayability. Every lock-guarded member locks on
 * Key, which the base provides and which a ScalarBucket replaces with its own key through SetKey,
 * so a scalar in a bucket shares the bucket's lock. Visibility and editability changes raise
 * ScalarVisibilityChanged, and ScalarBucket relays that event to its own listeners. Reading and
 * writing go through the fast-serialization helpers with type id 8194 and version 4. Older streams
 * load with defaults for fields they lack. Displayable names and units are looked up in
 * ScalarManager2 by _id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.Common.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    public class Scalar
        : SuperValue, ICloneable, IDeepCopyableFrom, IReadOnlyScalar
    {
        #region Private Data

        /// <summary>
        /// Key into ScalarManager2 for this scalar's definition, and the key a ScalarBucket files
        /// the scalar under.
        /// </summary>
        private Guid _id;
        /// <summary>
        /// Guid.Empty means no variable is attached, which HasVariable reports as false.
        /// </summary>
        private Guid _variableId;
        /// <summary>
        /// Guid.Empty means no range is attached, which HasRange reports as false.
        /// </summary>
        private Guid _rangeId;
        /// <summary>
        /// When true, the guarded ChangeType throws InvalidOperationException, so the storage type
        /// and list/value shape stay as built.
        /// </summary>
        private bool _isFixedType;
        private bool _visible;
        private bool _editable;
        /// <summary>
        /// When true, the VariableId setter leaves _variableId unchanged and gives no error.
        /// </summary>
        private bool _isFixedVariable;
        /// <summary>
        /// Read without taking the lock. Set only by constructors, CopyFrom and FastReadContent.
        /// </summary>
        private bool _isDisplayable;
///////////////////////////////// Fast Writable Information /////////////////////////////////

        private const Int16 ObjectTypeId = 8194;
        /// <summary>
        /// Streams of versions 1 to 3 are still read by FastReadContent, which fills the fields
        /// those versions lack with defaults.
        /// </summary>
        private const byte Version = 4;

        #endregion

        /// <summary>
        /// Raised from inside the Visible and Editable setters while Key is held, and only when the
        /// value actually changes. Handlers therefore run under the lock.
        /// </summary>
        public event EventHandler<ScalarVisibilityChangedEventArgs> ScalarVisibilityChanged;

        #region Property Methods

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
                    // A fixed variable silently ignores the assignment, so callers cannot tell
                    // from the setter whether the change took effect.
                    if (!_isFixedVariable)
                        _variableId = value;
                }
            }
        }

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
        /// The only way to change the range after construction, because RangeId has no setter. It
        /// skips the fixed checks that guard type and variable.
        /// </summary>
        public void ReplaceRangeId(Guid value)
        {
            lock (Key)
            {
                _rangeId = value;
            }
        }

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

        public bool HasRange
        {
            get
            {
                lock (Key)
                {
                    return (_rangeId != Guid.Empty);
                }
            }
        }

        public bool HasVariable
        {
            get
            {
                lock (Key)
                {
                    return (_variableId != Guid.Empty);
                }
            }
        }

        public bool Visible
        {
            get
            {
                lock (Key)
                {
                    return _visible;
                }
            }
            set
            {
                lock (Key)
                {
                    // ef is true only for a real change. Setting Visible to true when it is
                    // already true raises nothing.
                    bool ef = !(_visible == value);
                    _visible = value;
                    // The event reports the new visibility and its negation as the old value.
                    // Editable is passed as both new and old because it did not change.
                    if (ef && ScalarVisibilityChanged != null)
                        ScalarVisibilityChanged(this, new ScalarVisibilityChangedEventArgs(_visible, !_visible, _editable, _editable));
                }
            }
        }

        public bool Editable
        {
            get
            {
                lock (Key)
                {
                    return _editable;
                }
            }
            set
            {
                lock (Key)
                {
                    bool ef = !(_editable == value);
                    _editable = value;
                    // Mirrors the Visible setter: the old editability is the negation of the new
                    // one, and visibility is passed unchanged as both values.
                    if (ef && ScalarVisibilityChanged != null)
                        ScalarVisibilityChanged(this, new ScalarVisibilityChangedEventArgs(_visible, _visible, _editable, !_editable));
                }
            }
        }

        public bool IsDisplayable
        {
            get
            {
                return _isDisplayable;
            }
        }

        public string DisplayableName
        {
            get
            {
                // The definition is fetched from ScalarManager2 on each call. A scalar that is not
                // displayable returns an empty string without any lookup.
                if (IsDisplayable)
                {
                    ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(_id);
                    return scalarDef.DisplayableName;
                }
                return String.Empty;
            }
        }

        public string DisplayableUnits
        {
            get
            {
                if (IsDisplayable)
                {
                    ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(_id);
                    return scalarDef.DisplayableUnits;
                }
                return String.Empty;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves all Guids empty and all flags false. Clone, CopyFrom and FastRead then fill the
        /// fields in.
        /// </summary>
        public Scalar()
        {
        }

        /// <summary>
        /// An isList argument selects SuperValueType.List, and otherwise SuperValueType.Value. A
        /// null defaultValue leaves the value exactly as the base constructor made it.
        /// </summary>
        public Scalar(Guid id, Guid variableId, Guid rangeId, ValueStorageType storageType, bool isList,
            bool isFixedType, string defaultValue, bool visible, bool editable, bool isFixedVariable,
            bool isDisplayable) : base(storageType, (isList ? SuperValueType.List : SuperValueType.Value))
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
                // For a list, AddDefaultValue runs before SetValue is applied.
                if (isList)
                {
                    AddDefaultValue();
                }
                // Any exception from SetValue is swallowed. A default string that cannot be
                // applied leaves the value as the base built it, and construction still succeeds.
                try
                {
                    SetValue(defaultValue);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Copies every field and the value from the template that ScalarManager2 creates for this
        /// id.
        /// </summary>
        public Scalar(Guid id)
        {
            CopyFrom(ScalarManager2.Instance.Create(id));
        }

        public Scalar(Guid id, ValueStorageType type)
            : this(id)
        {
            // The copied template may be fixed-type, in which case the guarded ChangeType throws
            // InvalidOperationException and construction fails.
            ChangeType(type);
        }

        public Scalar(Guid id, ValueStorageType storageType, SuperValueType superValueType)
            : this(id)
        {
            ChangeType(storageType, superValueType);
        }

        public Scalar(Scalar source)
        {
            CopyFrom(source);
        }

        /// <summary>
        /// The variable and range stay Guid.Empty, visible, editable, fixed-variable and
        /// displayable stay false, and no default value is set.
        /// </summary>
        public Scalar(Guid id, ValueStorageType storageType, SuperValueType superValueType, bool isFixedType)
            : base(storageType, superValueType)
        {
            _id = id;
            _isFixedType = isFixedType;
        }

        public Scalar(Guid id, ValueStorageType storageType, SuperValueType superValueType, bool isFixedType, bool isVisible)
            : base(storageType, superValueType)
        {
            _id = id;
            _isFixedType = isFixedType;
            // Goes through the Visible setter. No handler can be attached during construction, so
            // no event reaches anyone.
            Visible = isVisible;
        }
  

        #endregion

        #region ISuperValueSettable Methods
       
        /// <summary>
        /// Sealed so that every type change, including both single-argument overloads below, passes
        /// this fixed-type check before reaching the base.
        /// </summary>
        public sealed override void ChangeType(ValueStorageType storageType, SuperValueType type)
        {
            lock (Key)
            {
                if (_isFixedType)
                    throw new InvalidOperationException();

                base.ChangeType(storageType, type);
            }
        }

        #endregion

        #region Public Methods

        public void ChangeType(ValueStorageType storageType)
        {
            lock (Key)
            {
                // Changes only the storage type and keeps the current list or value shape.
                ChangeType(storageType, (IsList ? SuperValueType.List : SuperValueType.Value));
            }
        }

        public void ChangeType(SuperValueType type)
        {
            lock (Key)
            {
                // Changes only the list/value shape and keeps the current storage type.
                ChangeType(StorageType, type);
            }
        }

        /// <summary>
        /// Copies the base value plus visibility and editability, but keeps this scalar's id,
        /// variable, range and fixed/displayable flags. ScalarBucket.FastReadContent uses it to
        /// move a deserialized value onto a scalar built from the manager's definition. No
        /// ScalarVisibilityChanged is raised, because the fields are assigned directly.
        /// </summary>
        public void CopyValueFrom(Scalar source)
        {
            lock (Key)
            {
                _visible = source._visible;
                _editable = source._editable;
                base.CopyFrom(source);
            }
        }

        /// <summary>
        /// Use this to see if something you possess has a key that is the same as our
        /// key.  It is a way of checking for ownership/locking.
        /// </summary>
        /// <param name="testKey"></param>
        /// <returns></returns>
        public bool CheckLockObjects(object testKey)
        {
            lock (Key)
            {
                // Reference comparison: true only when testKey is the very object this scalar
                // currently locks on.
                if (!(testKey == Key))
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Overrideable Methods

        /// <summary>
        /// Produces "name, value", with list elements joined by "; ". For example, a double list
        /// holding 1.5 and 2 under an en-US culture gives "Name, 1.5; 2". Numbers use the current
        /// culture, so the text varies between cultures. The value is read without taking Key.
        /// </summary>
        public override String ToString()
        {
            String value;
            if (!IsList)
            {
                if (StorageType == ValueStorageType.String)
                {
                    value = GetString();
                }
                else if (StorageType == ValueStorageType.Guid)
                {
                    value = GetGuid().ToString();
                }
                else
                {
                    // Every storage type other than String and Guid is read and formatted as a
                    // double.
                    value = (GetDouble()).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                int count = Count;
                for (int index = 0; index < count; index++)
                {
                    if (index != 0)
                    {
                        sb.Append("; ");
                    }
                    if (StorageType == ValueStorageType.String)
                    {
                        sb.Append(GetString(index));
                    }
                    else if (StorageType == ValueStorageType.Guid)
                    {
                        sb.Append(GetGuid(index).ToString());
                    }
                    else
                    {
                        sb.Append(GetDouble(index).ToString(System.Globalization.CultureInfo.CurrentCulture));
                    }
                }
                value = sb.ToString();
            }
            // The name is left empty when no definition exists for _id.
            ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(_id);
            return String.Format("{0}, {1}", definition != null ? definition.Name : String.Empty, value);
        }

        #endregion

        #region ICloneable Target

         public virtual Object Clone()
         {
             lock (Key)
             {
                 // The clone starts from the parameterless constructor, so all of its state comes
                 // from CopyFrom.
                 Scalar scalar = new Scalar();
                 scalar.CopyFrom(this);
                 return scalar;
             }
         }

        #endregion

        #region IDeepCopyableFrom Target

         /// <summary>
         /// A null argument is rejected by CheckParameter.ForNull, and a non-Scalar by
         /// CheckParameter.ForAsFailure. All eight fields are copied before the base value. Only
         /// this scalar's Key is locked, not the source's.
         /// </summary>
         public void CopyFrom(object o)
         {
             lock (Key)
             {
                 CheckParameter.ForNull(o);
                 Scalar source = o as Scalar;
                 CheckParameter.ForAsFailure(source);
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

        #endregion

/////////////////////////////// IFastWritable Target /////////////////////////////////

        public override EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null,
                                       Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Reserves the entity id (or uses entityIdToUse), and the helper writes the
                // envelope with this type id and version around FastWriteContent.
                EntityId myWriterId = writer.GetNextEntityId(entityIdToUse);
                FastSerializationWriteHelperV2.Write(writer
                    , myWriterId, ObjectTypeId, Version
                    , FastWriteContent, context
                    );
                return myWriterId;
            }
        }

        #region FastReadable Target

        public override bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {

                // The helper is given the type id, the version and FastReadContent as the callback
                // that reads the fields.
                FastSerializationReadHelper q = new FastSerializationReadHelper(ObjectTypeId, Version, FastReadContent);
                bool ret = q.Read(reader, log, this);
                return ret;
            }
        }

        #endregion

        #region FastWrite/Read Helpers

        /// <summary>
        /// FastReadContent reads these fields back in this same order. Moving a write, or inserting
        /// one without bumping Version, would misalign every later read.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {

            //      Version1    ---    Everything
            //
            //      Version2    ---    Added visible and editable
            //
            //      Version3    ---    Added IsFixedVariable
            //
            //      Version4    ---    Added IsDisplayable and used the name
            //                         rather than the Guid

            writer.WriteField(entityId, Fields.ScalarId, _id, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.VariableId, _variableId, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.RangeId, _rangeId, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.IsFixedType, _isFixedType, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            // The base value sits between IsFixedType and Visible, matching where FastReadContent
            // calls base.FastRead.
            base.Write(writer, o, entityId);
            writer.WriteField(entityId, Fields.Visible, _visible, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.Editable, _editable, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.IsFixedVariable, _isFixedVariable, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.Displayable, _isDisplayable, TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            // The name is written only for displayable scalars, and is empty when ScalarManager2
            // has no definition for _id.
            if (_isDisplayable)
            {
                ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(_id);
                writer.WriteField(entityId, Fields.Name, ((null == scalarDef) ? (string.Empty) : (scalarDef.Name)), TargetFormatFlags.Current | TargetFormatFlags.Legacy);
            }
        }

        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {

            // Each Guid is read as its raw 16 bytes.
            _id = new Guid(reader.ReadBytes(16));
            _variableId = new Guid(reader.ReadBytes(16));
            _rangeId = new Guid(reader.ReadBytes(16));
            _isFixedType = reader.ReadBoolean();
            bool ret = base.FastRead(reader, log, o);
            // Version 1 streams lack these two flags, so they keep their prior values, which are
            // false on a freshly constructed Scalar.
            if (thisVersion > 1)
            {
                _visible = reader.ReadBoolean();
                _editable = reader.ReadBoolean();
            }

            // Streams older than version 3 load with the variable treated as fixed.
            _isFixedVariable = true;
            if (thisVersion > 2)
            {
                _isFixedVariable = reader.ReadBoolean();
            }
            // Streams older than version 4 always load as not displayable.
            _isDisplayable = false;
            if (thisVersion > 3)
            {
                _isDisplayable = reader.ReadBoolean();
                if (_isDisplayable)
                {
                    string name = reader.ReadString();
                    // A known displayable name is resolved to this process's definition, and _id
                    // is replaced with the id FindOrAppendDisplayable returns. An unknown name, or
                    // a failed lookup, keeps the stream's _id but clears _isDisplayable. The error
                    // message is discarded.
                    if (ScalarManager2.Instance.IsDisplayable(name))
                    {
                        string newName = ScalarManager2.Instance.DisplayableName(name);
                        string displayableUnits = ScalarManager2.Instance.DisplayableUnits(name);
                        Guid id;
                        string errorMessage;
                        if (!ScalarManager2.Instance.FindOrAppendDisplayable(newName, displayableUnits, StorageType,
                             	_id, out id, out errorMessage))
                        {
                            _isDisplayable = false;
                        }
                        else
                        {
                            _id = id;
                        }
                    }
                    else
                    {
                        _isDisplayable = false;
                    }
                }
            }
            // The result reflects only the base value read, not the scalar's own fields.
            return ret;
        }

        #endregion

    }

    /// <summary>
    /// Carries the new and previous visibility and editability of one scalar. ScalarBucket copies
    /// all four into its own bucket-level event.
    /// </summary>
    public class ScalarVisibilityChangedEventArgs
       : SingleEventArgs
   {
       #region Private Data

       private readonly bool _visible;
       private readonly bool _oldVisible;
       private readonly bool _editable;
       private readonly bool _oldEditable;

       #endregion

       #region Property Methods

       public bool Visible
       {
           get
           {
               return _visible;
           }
       }

       public bool OldVisible
       {
           get
           {
               return _oldVisible;
           }
       }

       public bool Editable
       {
           get
           {
               return _editable;
           }
       }

       public bool OldEditable
       {
           get
           {
               return _oldEditable;
           }
       }

       #endregion

       #region Constructors

       public ScalarVisibilityChangedEventArgs(
           bool visible,
           bool oldVisible,
           bool editable,
           bool oldEditable
           ) : base((int)ScalarEventType.ScalarVisibilityChanged)
       {
           _visible = visible;
           _oldVisible = oldVisible;
           _editable = editable;
           _oldEditable = oldEditable;
        }

         #endregion

    }
}
