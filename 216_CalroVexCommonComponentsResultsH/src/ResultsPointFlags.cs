/*
 * Packs a results point's flags into one BitVector32 that is split into stored, unstored and user
 * sections, with the section layouts taken from ResultsPointFlagsSections. The boolean properties
 * and the enum-typed GetFlag, SetFlag and ClearFlag overloads work on the stored or unstored
 * section, and the int overloads work on the user section. Equality, copying and cloning all use
 * the whole 32-bit value. FastWrite zeroes the unstored and user sections on a copy before
 * writing, so after a FastWrite/FastRead round trip those two sections read back as zero.
 */
using System;
using System.Collections.Specialized;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    // A structure that contains the forms of flags for a ResultsPoint. Bit flags in ResultsPoint are stored in the following
    // sections:
    // -StoredFlags:
    //    Only those are saved by the binary serialization.
    // -UnstoredFlags:
    //    Transient information such as point selection; not saved.
    // -UserFlags:
    //    User flags; not saved.
    /// <summary>
    /// Summary description for ResultsPointFlags.
    /// Maintains standard (or "semantic" and custom flags.
    /// </summary>
    public struct ResultsPointFlags : ICloneable, IDeepCopyableFrom, IVeryFastSerializable
    {
        //
        // bit flags...
        //

        public int StoredFlags
        {
            get { return _vector[storedFlagsSection]; }
            // The BitVector32 section indexer shifts the value into place and masks it to the
            // section's width, so higher bits are dropped and the other sections are left
            // untouched.
            set { _vector[storedFlagsSection] = value; }
        }
        /// <summary>
        /// Looked up on every access, and every stored-flag read and write in this struct goes
        /// through it.
        /// </summary>
        private BitVector32.Section storedFlagsSection { get { return ResultsPointFlagsSections.StoredFlags; } }

        // Invalid
        // Valid
        // Bookmarked
        // Hidden
        public bool Invalid
        {
            get
            {
                return GetFlag( ResultsPointStoredFlags.MarkedInvalid );
            }
            set 
            {
                if( value ) SetFlag( ResultsPointStoredFlags.MarkedInvalid ); else ClearFlag( ResultsPointStoredFlags.MarkedInvalid ); 
            }
        }

        /// <summary>
        /// Valid and Invalid are two views of the same MarkedInvalid bit. Setting Valid to false
        /// sets that bit, so the two properties can never disagree.
        /// </summary>
        public bool Valid
        {
            get
            {
                return ! GetFlag( ResultsPointStoredFlags.MarkedInvalid );
            }
            set 
            {
                if( value ) ClearFlag( ResultsPointStoredFlags.MarkedInvalid ); else SetFlag( ResultsPointStoredFlags.MarkedInvalid ); 
            }
        }

        public bool Bookmarked
        {
            get
            {
                return GetFlag( ResultsPointStoredFlags.Bookmarked );
            }
            set 
            {
                if( value ) SetFlag( ResultsPointStoredFlags.Bookmarked ); else ClearFlag( ResultsPointStoredFlags.Bookmarked );
            }
        }

        public bool Hidden
        {
            get
            {
                return GetFlag( ResultsPointStoredFlags.MarkedHidden );
            }
            set 
            {
                if( value ) SetFlag( ResultsPointStoredFlags.MarkedHidden ); else ClearFlag( ResultsPointStoredFlags.MarkedHidden );
            }
        }

        public bool ModifiedSinceCreation
        {
            get
            {
                return GetFlag( ResultsPointStoredFlags.ModifiedSinceCreation );
            }
            set
            {
                if( value ) SetFlag( ResultsPointStoredFlags.ModifiedSinceCreation ); else ClearFlag( ResultsPointStoredFlags.ModifiedSinceCreation );
            }
        }

        public bool HasComments
        {
            get
            {
                return GetFlag( ResultsPointStoredFlags.HasComments );
            }
            set
            {
                if( value ) SetFlag( ResultsPointStoredFlags.HasComments ); else ClearFlag( ResultsPointStoredFlags.HasComments );
            }
        }

        public bool HasAttachments
        {
            get
            {
                return GetFlag( ResultsPointStoredFlags.HasAttachments );
            }
            set
            {
                if( value ) SetFlag( ResultsPointStoredFlags.HasAttachments ); else ClearFlag( ResultsPointStoredFlags.HasAttachments );
            }
        }

        /// <summary>
        /// Holds transient bits such as selection. FastWrite clears this section, so these bits are
        /// never persisted.
        /// </summary>
        public int UnstoredFlags
        {
            get { return _vector[unstoredFlagsSection]; }
            set { _vector[unstoredFlagsSection] = value; }
        }
        private BitVector32.Section unstoredFlagsSection { get { return ResultsPointFlagsSections.UnstoredFlags; } }

        /// <summary>
        /// A section for caller-defined bits, which only the int overloads of GetFlag, SetFlag and
        /// ClearFlag address.
        /// </summary>
        public int UserFlags
        {
            get { return _vector[userFlagsSection]; }
            set { _vector[userFlagsSection] = value; }
        }
        private BitVector32.Section userFlagsSection { get { return ResultsPointFlagsSections.UserFlags; } }

        /// <summary>
        /// This is the only field, so assigning the struct copies every flag, and a default
        /// instance has all sections at zero.
        /// </summary>
        private BitVector32 _vector;

        //
        // 1. flag stuff...
        //

        // Only copy by value...
        internal ResultsPointFlags( ResultsPointFlags source )
        {
            // Gives _vector a definite value before the instance method CopyFrom runs, and
            // CopyFrom then overwrites it with the source's data.
            _vector = new BitVector32( 0 );
            CopyFrom( source );
        }

        public bool GetFlag( ResultsPointStoredFlags flag )
        {
            // The flag is a bit mask tested within the stored section. For example, if the section
            // holds 5 and the flag is 4, then 5 & 4 = 4, so the result is true.
            bool shifted = ( ( _vector[ storedFlagsSection ] & ( int ) flag ) != 0 );
            
            return shifted;
        }
        public void SetFlag( ResultsPointStoredFlags flag )
        {
            _vector[ storedFlagsSection ] |= ( int ) flag;
        }
        public void ClearFlag( ResultsPointStoredFlags flag )
        {
            // ANDing with the complement clears only the given bits and leaves the rest of the
            // section alone. Clearing a flag that is already clear changes nothing.
            _vector[ storedFlagsSection ] &= ~( int ) flag;
        }

        public bool GetFlag( ResultsPointUnstoredFlags flag )
        {
            bool shifted = ( ( _vector[ unstoredFlagsSection ] & ( int ) flag ) != 0 );
            
            return shifted;
        }
        public void SetFlag( ResultsPointUnstoredFlags flag )
        {
            _vector[ unstoredFlagsSection ] |= ( int ) flag;
        }
        public void ClearFlag( ResultsPointUnstoredFlags flag )
        {
            _vector[ unstoredFlagsSection ] &= ~( int ) flag;
        }

        /// <summary>
        /// The int is used as a raw mask on the user section. A mask with several bits returns true
        /// if any one of them is set.
        /// </summary>
        public bool GetFlag( int flag )
        {
            bool shifted = ( ( _vector[ userFlagsSection ] & flag ) != 0 );
            
            return shifted;
        }
        public void SetFlag( int flag )
        {
            _vector[ userFlagsSection ] |= flag;
        }
        public void ClearFlag( int flag )
        {
            _vector[ userFlagsSection ] &= ~flag;
        }
        
        // Checks if any flags set on 'other' are also set (regardless if set in this flags).
        public bool AnySet( ResultsPointFlags other )
        {
            // Returns true when the two instances share at least one set bit in any section. For
            // example, stored 6 and 2 give 6 & 2 = 2, so the result is true.
            return ( UnstoredFlags & other.UnstoredFlags ) != 0
                   || ( StoredFlags & other.StoredFlags ) != 0
                   || ( UserFlags & other.UserFlags ) != 0;

        }
        
        // Checks if any flags set in this flags instance are not set on 'other'.
        public bool AnyUnset( ResultsPointFlags other )
        {
            // The trailing AND with the same value is redundant, so each term reduces to this &
            // ~other. For example, 6 & ~2 = 4, which is non-zero, so the result is true.
            return ( UnstoredFlags & ~other.UnstoredFlags & UnstoredFlags ) != 0
                            || ( StoredFlags & ~other.StoredFlags & StoredFlags ) != 0
                            || ( UserFlags & ~other.UserFlags & UserFlags ) != 0;

        }

        public static bool operator == ( ResultsPointFlags a, ResultsPointFlags b ) 
        {
            // Compares the raw 32-bit data, so differences in the unstored or user sections also
            // make two instances unequal.
            return a._vector.Data == b._vector.Data;
        }

        public static bool operator != ( ResultsPointFlags a, ResultsPointFlags b ) 
        {
            return ! ( a == b );
        }

        #region Implementation of IDeepCopyable

        /// <summary>
        /// This method will override everything about this ResultsPointFlags instance in order to
        /// make an 'exact' copy of the specified ResultsPointFlags.
        /// NOTE: use == struct instead of this method!
        /// </summary>
        /// <param name="o">The o.</param>
        public void CopyFrom( object o )
        {
            // Unboxing throws InvalidCastException if o is another type, and
            // NullReferenceException if o is null.
            ResultsPointFlags source = ( ResultsPointFlags ) o;
            _vector = source._vector;
        }

        #endregion

        public void FastWrite(BinaryWriter writer, object o)
        {
            // The sections are cleared on a copy so this instance keeps its transient and user
            // bits. The o argument is not used.
            ResultsPointFlags localCopy = new ResultsPointFlags(this);
            localCopy.UnstoredFlags = 0;
            localCopy.UserFlags = 0;
            writer.Write(localCopy._vector.Data);
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o) 
        {
            // Replaces the whole vector with the four bytes read, and reports success for any
            // value that was read.
            _vector = new BitVector32(reader.ReadInt32());
            return true;
        }

        #region ICloneable

        public object Clone()
        {
            // The copy is returned boxed as object, so callers must unbox it to use it as
            // ResultsPointFlags.
            ResultsPointFlags result = new ResultsPointFlags( this );
            return result;
        }

        #endregion

        #region Overrides of Object methods

        public override bool Equals( object o )
        {
            bool isEqual;
            // The is test is already false for null, and equality uses the same raw-data
            // comparison as ==.
            if( o != null && o is ResultsPointFlags )
            {
                ResultsPointFlags other = ( ResultsPointFlags ) o;
                isEqual = other._vector.Data == _vector.Data;
            }
            else
            {
                isEqual = false;
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

    } // public struct ResultsPointFlags ...

}
