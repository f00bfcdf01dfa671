using System;
using System.Collections.Specialized;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    // Bit flags of a ResultsValue are kept in the following sections:
    // -StoredFlags:
    //    Close to machine limits, requested value not attained, insufficient
    //    data to calculate, error during calculation, modified since creation
    //    and hidden.
    // -SpecialValue:
    //    Whether the value is defined or undefined.
    // -UnstoredFlags:
    //    The dirty flag.
    // -UserFlags:
    //    User flags.

    public struct ResultsValueFlags : ICloneable, IDeepCopyableFrom, IVeryFastSerializable
    {
        //
        // bit flags...
        //

        // BitVector32 struct doesn't seem to support a copy constructor, therefore...
        internal BitVector32 Vector;


        // 1. stored flags...

        public int StoredFlags
        {
            get { return Vector[ storedFlagsSection ]; }
            set { Vector[ storedFlagsSection ] = value; }
        }
        /// <summary>
        /// StoredFlags, SpecialValue, UnstoredFlags and UserFlags all come from the single 32-bit
        /// Vector. FastWrite saves that word raw, so the layout in ResultsValueFlagsSections is
        /// part of the saved format.
        /// </summary>
        private BitVector32.Section storedFlagsSection 
        { 
            get 
            {
                return ResultsValueFlagsSections.StoredFlags;
            } 
        }


        public ResultsValueSpecialValue SpecialValue
        {
            // Every ResultsValueSpecialValue member must fit in the section's width. The setter
            // silently drops higher bits, and the getter would then return a different member.
            get { return ( ResultsValueSpecialValue ) Vector[ specialValueSection ]; }
            set { Vector[ specialValueSection ] = ( int ) value; }
        }
        private BitVector32.Section specialValueSection { get { return ResultsValueFlagsSections.SpecialValue; } }


        // 2. unstored flags...

        public int UnstoredFlags
        {
            get { return Vector[ unstoredFlagsSection ]; }
            set { Vector[ unstoredFlagsSection ] = value; }
        }
        private BitVector32.Section unstoredFlagsSection { get { return ResultsValueFlagsSections.UnstoredFlags; } }

        private BitVector32.Section userFlagsSection { get { return ResultsValueFlagsSections.UserFlags; } }

        // 1. ResultsValue flag stuff...

        // Undefined
        // Defined
        // Invalid
        // Valid
        // ModifiedSinceCreation
        // Hidden
        // Dirty
        public bool Undefined
        {
            get
            {
                // Undefined and Defined both read SpecialValue. If it holds any member other than
                // Undefined or None, both return false.
                return ( ResultsValueSpecialValue.Undefined == SpecialValue );
            }
            set 
            {
                // Setting false writes None, which replaces whatever special value was there, not
                // only Undefined.
                SpecialValue = ( value == true ? ResultsValueSpecialValue.Undefined : ResultsValueSpecialValue.None );
            }
        }
        
        public bool Defined
        {
            get
            {
                return ( ResultsValueSpecialValue.None == SpecialValue );
            }
            set 
            {
                // Setting false writes Undefined, which replaces any other special value.
                SpecialValue = ( value == true ? ResultsValueSpecialValue.None : ResultsValueSpecialValue.Undefined );
            }
        }
        
        public bool Invalid 
        {
            // Invalid is read-only and derived from the two calculation-failure flags.
            // CloseToMachineLimits and RequestedValueNotAttained do not make a value invalid. To
            // mark a value invalid, set InsufficientDataToCalculate or ErrorDuringCalculation.
            get
            {
                return ( ( GetFlag( ResultsValueStoredFlags.InsufficientDataToCalculate ) ) 
                         || ( GetFlag( ResultsValueStoredFlags.ErrorDuringCalculation ) ) );
            }
        }
        
		public bool Valid
		{ 
			get
			{ 
				// This is always the negation of Invalid and is built from the same two flags.
				return ! ( ( GetFlag( ResultsValueStoredFlags.InsufficientDataToCalculate ) ) 
						   || ( GetFlag( ResultsValueStoredFlags.ErrorDuringCalculation ) ) );
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether [modified since creation].
        /// </summary>
        /// <value>
        ///   <c>true</c> if modified since creation; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// Modified since creation means that at some point the value was modified as a whole...
        /// Unmodified since creation means that the value has not been modified.  If one of the fields 
        /// was not recalculated then the value has not changed.
        /// </remarks>
        public bool ModifiedSinceCreation
        {
            get
            {
                return GetFlag( ResultsValueStoredFlags.ModifiedSinceCreation );
            }
            set
            {
                if( value == true )
                {
                    SetFlag( ResultsValueStoredFlags.ModifiedSinceCreation );
                }
                else
                {
                    ClearFlag( ResultsValueStoredFlags.ModifiedSinceCreation );
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [unmodified since creation].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [unmodified since creation]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// Modified since creation means that at some point the value was modified as a whole...
        /// Unmodified since creation means that the value has not been modified.  If one of the fields 
        /// was not recalculated then the value has not changed.
        /// </remarks>
        public bool UnmodifiedSinceCreation
        {
            get
            {
                // This is the inverse view of the ModifiedSinceCreation bit; it has no bit of its
                // own. Setting it to false marks the value as modified.
                return !GetFlag( ResultsValueStoredFlags.ModifiedSinceCreation );
            }
            set
            {
                if( value == true )
                {
                    ClearFlag( ResultsValueStoredFlags.ModifiedSinceCreation );
                }
                else
                {
                    SetFlag( ResultsValueStoredFlags.ModifiedSinceCreation );
                }
            }
        }
        
        public bool Hidden
        {
            get
            {
                return GetFlag( ResultsValueStoredFlags.Hidden );
            }
            set 
            {
                if( value == true )
                {
                    SetFlag( ResultsValueStoredFlags.Hidden );
                } 
                else
                {
                    ClearFlag( ResultsValueStoredFlags.Hidden );
                }
            }
        }
        
        public bool Dirty
        {
            get
            {
                return GetFlag( ResultsValueUnstoredFlags.Dirty );
            }
            set 
            {
                if( value == true )
                {
                    SetFlag( ResultsValueUnstoredFlags.Dirty );
                }
                else
                {
                    ClearFlag( ResultsValueUnstoredFlags.Dirty );
                }
            }
        }
        
		public bool Clean
		{
			get
			{
				// Clean is the inverse of Dirty and shares its single unstored bit, so the two can
				// never disagree.
				return !GetFlag( ResultsValueUnstoredFlags.Dirty );
			}
			set 
			{
				if( value == true )
				{
					ClearFlag( ResultsValueUnstoredFlags.Dirty );
				}
				else
				{
					SetFlag( ResultsValueUnstoredFlags.Dirty );
				}
			}
		}

        public bool CloseToMachineLimits
        {
            get
            {
                return GetFlag( ResultsValueStoredFlags.CloseToMachineLimits );
            }
            set 
            {
                if( value )
                {
                    SetFlag( ResultsValueStoredFlags.CloseToMachineLimits );
                }
                else
                {
                    ClearFlag( ResultsValueStoredFlags.CloseToMachineLimits );
                }
            }
        }
        
        public bool RequestedValueNotAttained
        {
            get
            {
                return GetFlag( ResultsValueStoredFlags.RequestedValueNotAttained );
            }
            set 
            {
                if( value )
				{
					SetFlag( ResultsValueStoredFlags.RequestedValueNotAttained );
				}
				else
				{
					ClearFlag( ResultsValueStoredFlags.RequestedValueNotAttained );
				}
            }
        }
        
        public bool InsufficientDataToCalculate
        {
            get
            {
                return GetFlag( ResultsValueStoredFlags.InsufficientDataToCalculate );
            }
            set 
            {
                if( value )
                {
					SetFlag( ResultsValueStoredFlags.InsufficientDataToCalculate );
				}
				else
				{
					ClearFlag( ResultsValueStoredFlags.InsufficientDataToCalculate );
				}
            }
        }

        public bool ErrorDuringCalculation
        {
            get
            {
                return GetFlag( ResultsValueStoredFlags.ErrorDuringCalculation );
            }
            set 
            {
                if( value )
                {
					SetFlag( ResultsValueStoredFlags.ErrorDuringCalculation );
				}
				else
				{
					ClearFlag( ResultsValueStoredFlags.ErrorDuringCalculation );
				}
            }
        }
        
        //
        // 1. flag stuff...
        //

		// Only copy by value...
        internal ResultsValueFlags( ResultsValueFlags source )
        {
            // A struct constructor must assign every field before it calls an instance method, so
            // Vector is zeroed here before CopyFrom overwrites it.
            Vector = new BitVector32( 0 );
            CopyFrom( source );
        }
        
        /// <summary>
        /// Flag values are relative to the section. A flag of 1 tests the lowest bit of
        /// StoredFlags, not bit 0 of the whole word.
        /// </summary>
        public bool GetFlag( ResultsValueStoredFlags flag )
        {
            bool shifted = ( ( Vector[ storedFlagsSection ] & ( int ) flag ) != 0 );
            
            return shifted;
        }
        public void SetFlag( ResultsValueStoredFlags flag )
        {
            Vector[ storedFlagsSection ] |= ( int ) flag;
        }
        public void ClearFlag( ResultsValueStoredFlags flag )
        {
            Vector[ storedFlagsSection ] &= ~( int ) flag;
        }

        public bool GetFlag( ResultsValueUnstoredFlags flag )
        {
            bool shifted = ( ( Vector[ unstoredFlagsSection ] & ( int ) flag ) != 0 );
            
            return shifted;
        }
        public void SetFlag( ResultsValueUnstoredFlags flag )
        {
            Vector[ unstoredFlagsSection ] |= ( int ) flag;
        }
        public void ClearFlag( ResultsValueUnstoredFlags flag )
        {
            Vector[ unstoredFlagsSection ] &= ~( int ) flag;
        }

        /// <summary>
        /// User flags are section-relative. Bits of flag beyond the user section's width never
        /// match here, and SetFlag drops them.
        /// </summary>
        public bool GetFlag( int flag )
        {
            bool shifted = ( ( Vector[ userFlagsSection ] & flag ) != 0 );
            
            return shifted;
        }
        public void SetFlag( int flag )
        {
            Vector[ userFlagsSection ] |= flag;
        }
        public void ClearFlag( int flag )
        {
            Vector[ userFlagsSection ] &= ~flag;
        }

        public static bool operator == ( ResultsValueFlags a, ResultsValueFlags b ) 
        {
            // The whole word is compared, including SpecialValue, Dirty and user bits. Two copies
            // that differ only in their Dirty state are therefore not equal.
            return a.Vector.Data == b.Vector.Data;
        }

        public static bool operator != ( ResultsValueFlags a, ResultsValueFlags b ) 
        {
            return ! ( a == b );
        }
		
		#region Implementation of IDeepCopyable

		/// <summary>
		/// This method will override everything about this ResultsValueFlags instance in order to
		/// make an 'exact' copy of the specified ResultsValueFlags.
		/// NOTE: use == instead of this!
		/// </summary>
		/// <param name="o">The o.</param>
		public void CopyFrom( object o )
		{
			// Unboxing throws InvalidCastException when o is another type and
			// NullReferenceException when o is null. The BitVector32 assignment copies the bits by
			// value.
			ResultsValueFlags source = ( ResultsValueFlags ) o;
			Vector = source.Vector;
		}

		#endregion

        public void FastWrite(BinaryWriter writer, object o)
        {
            // Nothing is cleared before writing. The whole word goes into the stream, including
            // SpecialValue, the Dirty bit and the user flags.
            ResultsValueFlags localCopy = new ResultsValueFlags(this);
            writer.Write(localCopy.Vector.Data);
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // One Int32 is read and every section is restored as written. This includes Dirty and
            // the user flags from the time of saving.
            Vector = new BitVector32(reader.ReadInt32());
            return true;
        }

        #region ICloneable

        public object Clone()
        {
            // The copy is boxed, so the caller gets its own bits, and changes to the clone do not
            // reach this instance.
            ResultsValueFlags result = new ResultsValueFlags( this );

            return result;
        }

        #endregion

        #region Overrides of Object methods

        public override bool Equals( object o )
        {
            bool isEqual;
            if( o != null && o is ResultsValueFlags )
            {
                ResultsValueFlags other = ( ResultsValueFlags ) o;
                isEqual = other.Vector.Data == Vector.Data;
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
    }
}
