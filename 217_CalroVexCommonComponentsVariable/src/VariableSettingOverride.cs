/*
 * Holds one override on a variable: which setting it targets, an optional copy of the preference
 * attributes, an index and a value. The property setters reject undefined settings, negative
 * indexes and null values. The serialization constructor, the fast-read path and CopyFrom assign
 * the fields directly and so skip those checks. Two serialization forms are kept: ISerializable,
 * with named entries, and a fast binary form. The fast form's content layout, written by
 * FastWriteContent and read back by FastReadContent, must match field for field.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// An override applied to the setting of a variable.
    /// </summary>
    [Serializable]
    public class VariableSettingOverride : ISerializable, IVeryFastSerializable, IVersionable, IDeepCopyableFrom
    {
        private OverrideSetting _variableSetting;
        private int _index;
        /// <summary>
        /// Null until a value is set. VariableOverride.FindSetting returns this value and treats
        /// null as "not found".
        /// </summary>
        private object _overrideValue;

        /// <summary>
        /// Serialized verstion number.
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>Create a new empty VariableOverrideSetting</summary>
        public VariableSettingOverride()
        {
        }

        /// <summary>
        /// Create a new Variable Setting Override.
        /// </summary>
        public VariableSettingOverride(OverrideSetting setting, IVariablePreferences attributes, int index, object value)
        {
            // The setting is assigned first, so an undefined setting throws before any other state
            // is set. The attributes are cloned, so later changes to the caller's preferences do
            // not reach this override.
            VariableSetting = setting;
            if (attributes != null)
            {
                Attributes = attributes.Clone();
            }
            OverrideValue = value;
            Index = index;
        }

        /// <summary>
        /// Copy an existing Variable Setting Override to create a new one.
        /// </summary>
        public VariableSettingOverride(VariableSettingOverride source)
        {
            // Goes through the same validating setters as the other constructor. A source built
            // with the empty constructor has a null value, so copying it throws at OverrideValue.
            VariableSetting = source.VariableSetting;
            if (source.Attributes != null)
            {
                Attributes = source.Attributes.Clone();
            }
            OverrideValue = source.OverrideValue;
            Index = source.Index;
        }

        #region Serialization
        // If you make any changes in this section, be sure to update SerializationVersion.

        /// <summary>
        /// Support ISerializable.
        /// </summary>
        protected VariableSettingOverride(SerializationInfo info, StreamingContext context)
        {
            // Fields are assigned here without the setter range checks. The entry names must stay
            // the same as those written in GetObjectData.
            _variableSetting = (OverrideSetting)info.GetInt32("variableSetting");
            // The "attributes" entry is only written when attributes exist, so this flag decides
            // whether to ask for it. Asking for an absent entry would throw.
            bool hasAttributes = info.GetBoolean("hasAttributes");
            if (hasAttributes)
            {
                Attributes = (VariablePreferences)info.GetValue("attributes", typeof(VariablePreferences));
            }
            else
            {
                Attributes = null;
            }
            _index = info.GetInt32("index");
            // Read back as whatever type was stored, typically a string, int or double.
            _overrideValue = info.GetValue("overrideValue", typeof(object));
        }

        /// <summary>
        /// Serialization.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", SerializationVersion);

            info.AddValue("variableSetting", _variableSetting);
            // The flag and the optional entry are written together, as the constructor above
            // expects.
            if (Attributes != null)
            {
                info.AddValue("hasAttributes", true);
                info.AddValue("attributes", Attributes);
            }
            else
            {
                info.AddValue("hasAttributes", false);
            }
            info.AddValue("index", _index);
            info.AddValue("overrideValue", _overrideValue);
        }

        #endregion

        /// <summary>
        /// Gets or sets the override setting for the variable.
        /// </summary>
        public OverrideSetting VariableSetting
        {
            get { return _variableSetting; }
            set
            {
                // The setting is accepted in two inclusive ranges, 0 through Rounding and
                // ForceBaseID through SectionParameter. Any value outside both ranges throws.
                if (((value >= 0) && (value <= OverrideSetting.Rounding)) || ((value >= OverrideSetting.ForceBaseID) && (value <= OverrideSetting.SectionParameter)))
                {
                    _variableSetting = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "Undefined override setting."));
                }
            }
        }

        /// <summary>
        /// Gets or sets the index to be applied to the setting override, if required.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                // A negative incoming value is refused.
                if (value < 0)
                {
                    // Zero is allowed and is the value used for settings that take no index, as in
                    // VariableOverride.AddSetting with attributes.
                    throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "The index must be >= 0."));
                }

                _index = value;
            }
        }

        /// <summary>
        /// Gets the attributes to apply to the override setting, if required.
        /// </summary>
        public IVariablePreferences Attributes { get; private set; }

        /// <summary>
        /// Gets or sets the override setting value.
        /// </summary>
        public object OverrideValue
        {
            get { return _overrideValue; }
            set
            {
                if (value == null)
                {
                    // Null is refused, so a stored override always has a value, which lets the
                    // VariableOverride lookups use null to mean "absent".
                    throw new ArgumentNullException("value", string.Format(VariablesResources.VariableFailure, "Override value cannot be null."));
                }
                _overrideValue = value;
            }
        }

        /// <summary>
        /// Override of ToString.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            string s = string.Format(CultureInfo.CurrentCulture, "Setting={0},Value={1}", _variableSetting.ToString(), _overrideValue);
            return s;
        }

        /// <summary>
        /// Clone an existing setting override.
        /// </summary>
        public virtual VariableSettingOverride Clone()
        {
            // The attributes are deep-copied through the copy constructor, but the same value
            // object is referenced by both instances.
            return new VariableSettingOverride(this);
        }

        #region IVeryFastSerializable
        /// <summary>
        /// Gets the object type ID.
        /// </summary>
        public short ObjectTypeId
        {
            // Written into the fast-serialization header by the helpers and checked on read, so it
            // must stay unique among the fast-serializable types.
            get { return 10242; }
        }

        /// <summary>
        /// Fast Read implementation.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool retVal = true;

            // Assigned without the setter's range check, so an undefined setting read from a
            // stream is kept as is.
            _variableSetting = (OverrideSetting)reader.ReadInt32();

            bool hasAttribute = reader.ReadBoolean();
            if (hasAttribute)
            {
                VariablePreferences attribs = new VariablePreferences();
                // If the attributes block fails to read, retVal turns false and the index and
                // value below are not read.
                retVal = attribs.FastRead(reader, log, o);

                if (retVal)
                {
                    Attributes = attribs;
                }
            }
            else
            {
                Attributes = null;
            }

            if (retVal)
            {
                _index = reader.ReadInt32();
                ValueStorageType t = (ValueStorageType)reader.ReadInt32();
                // An Unknown tag, or any other tag, reads no payload, so _overrideValue keeps its
                // earlier value, which is null on a new object.
                switch (t)
                {
                    case ValueStorageType.String:
                        _overrideValue = reader.ReadString();
                        break;
                    case ValueStorageType.Int:
                        _overrideValue = reader.ReadInt32();
                        break;
                    case ValueStorageType.Double:
                        _overrideValue = reader.ReadDouble();
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Fast write implementation.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // The write order is setting, attributes flag, optional attributes block, index, type
            // tag, then value. This must mirror FastReadContent.
            writer.Write((int)_variableSetting);
            writer.Write(Attributes != null);
            if (Attributes != null)
            {
                IVeryFastSerializable v = Attributes as IVeryFastSerializable;
                CheckParameter.ForNull(v, null);
                if (v != null)
                {
                    v.FastWrite(writer, o);
                }
            }
            writer.Write(_index);
            // Only string, int and double payloads are written. For example, a boxed bool writes
            // only the Unknown tag and comes back without a value.
            if (_overrideValue is string)
            {
                writer.Write((int)ValueStorageType.String);
                writer.Write(_overrideValue as string);
            }
            else if (_overrideValue is Int32)
            {
                writer.Write((int)ValueStorageType.Int);
                writer.Write((int)_overrideValue);
            }
            else if (_overrideValue is Double)
            {
                writer.Write((int)ValueStorageType.Double);
                writer.Write((double)_overrideValue);
            }
            else
            {
                writer.Write((int)ValueStorageType.Unknown);
            }
        }
        #endregion

        #region IVersionable
        /// <summary>
        /// Gets the version of this object as it is to be Serialized.
        /// </summary>
        public byte Version
        {
            get { return 1; }
        }
        #endregion

        #region IFastSerializable

        /// <summary>
        /// Fast Read.
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte contentVersion;
            int contentLength;
            // The content is read only when the header check passes. PostRead still runs after a
            // failed content read, and false is returned.
            bool retVal = helper.PreRead(out contentVersion, out contentLength);
            if (retVal)
            {
                retVal = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return retVal;
        }

        /// <summary>
        /// Fast write.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);

            // The header must come before the content and PostWrite after it, matching the
            // PreRead/PostRead pair in FastRead.
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        #endregion

        #region IDeepCopyable
        /// <summary>
        /// Copy this object from another object of the same type.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            CheckParameter.ForMismatchedType(o, this, null);
            VariableSettingOverride source = (VariableSettingOverride)o;

            // Fields are copied directly, bypassing the setters, so a source with a null value
            // copies without error, unlike the copy constructor.
            _variableSetting = source._variableSetting;
            // The attributes are cloned so the two objects never share a preferences instance,
            // while the value on the next lines is shared by reference.
            Attributes = source.Attributes == null ? null : source.Attributes.Clone();
            _index = source._index;
            _overrideValue = source._overrideValue;
        }
        #endregion
    }
}
