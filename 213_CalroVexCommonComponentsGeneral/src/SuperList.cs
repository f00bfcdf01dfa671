using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Parameterized List.
	/// </summary>
	/// <remarks>
	/// Used SuperClass to prevent Compiler-Warning CS1949 
	/// because SuperList does not implement all methods of T[].
	/// </remarks>
	public class SuperList<
		[SuppressMessage( "Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification = "Required for type safety" )]
		T> :
		List<T>,
		ICloneable,
		IDeepCopyableFrom,
		IVeryFastSerializable,
		IEnumerable<T>,
		System.Collections.IEnumerable
		where T : IVeryFastSerializable, IDeepCopyableFrom, new()
	{
		#region Data members
		/// <summary>
		/// This 'stamp' is the object-type-identification 
		/// that is used in the serialization-process (default: 0x2005).
		/// </summary>
		private short _objectTypeId = 0x2005;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SuperList class.
		/// </summary>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
		public SuperList() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the SuperList class.
		/// </summary>
		/// <param name="objectTypeId"> The ID that is used for serialization purposes </param>
		public SuperList( short objectTypeId )
			: base()
		{
			// This stamp replaces the default 0x2005 and is written in front of every serialized
			// list, so a reader must be built with the same id to accept the data.
			_objectTypeId = objectTypeId;
		}

		/// <summary>
		/// Hand-crafted Copy-Constructor.
		/// </summary>
		/// <param name="source"> a collection whose items are used for initialization </param>
		[SuppressMessage( "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors" )]
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" )]
		public SuperList( SuperList<T> source )
			: base()
		{
			// The copy is deep: every item is cloned into a fresh T, and the source's id replaces
			// the default one.
			CopyFrom( source );
		}

		/// <summary>
		/// Hand-crafted Copy-Constructor.
		/// </summary>
		/// <param name="source"> an enumeration whose items are used for initialization </param>
		public SuperList( IEnumerable<T> source )
			: base()
		{
			CheckParameter.ForNull( source, "source" );
			// The id can only be taken over from another SuperList; any other enumeration leaves
			// the default 0x2005 in place.
			SuperList<T> superSource = source as SuperList<T>;
			if ( superSource != null )
			{
				_objectTypeId = ( superSource as SuperList<T> )._objectTypeId;
			}
			foreach ( T item in source )
			{
				// Each item is cloned through new T() and CopyFrom, so the new list never holds
				// the same item instances as the source.
				T clone = new T();
				clone.CopyFrom( item );
				Add( clone );
			}
		}
		#endregion

		#region Methods and Functions

		#region ICloneable Members

		/// <summary>
		/// Returns a copy
		/// </summary>
		public virtual object Clone()
		{
			// The clone starts with this list's id and holds its own copy of every item, so
			// changing it leaves this list untouched.
			SuperList<T> clone = new SuperList<T>( _objectTypeId );
			clone.CopyFrom( this );
			return clone;
		}

		/// <summary>
		/// Copies the specified object.
		/// </summary>
		/// <remarks>
		/// This method keeps the old id of the source.
		/// </remarks>
		/// <param name="o"> The object to be copied. </param>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "Checked by CheckParameter.ForAsFailure()" )]
		public void CopyFrom( object o )
		{
			CheckParameter.ForNull( o, "o" );
			SuperList<T> temp = o as SuperList<T>;
			CheckParameter.ForAsFailure( temp, "o" );
			if ( temp != null )
			{
				// Existing items are dropped before copying, so the result holds only the source's
				// items, never a merge of old and new.
				Clear();
				foreach ( T item in temp )
				{
					T clone = new T();
					clone.CopyFrom( item );
					Add( clone );
				}
				// The id is taken over only after all items have been copied.
				_objectTypeId = temp._objectTypeId;
			}
		}

		/// <summary>
		/// Copies those items from the specified internal object that match the 
		/// list of indices.
		/// </summary>
		/// <param name="o"> The external object data is to be copied from.</param>
		/// <param name="indices"> The collection of indices that ar to be copied.</param>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "Checked by CheckParameter.ForAsFailure()" )]
		public void CopyFrom( Object o, List<int> indices )
		{
			CheckParameter.ForNull( o, "o" );
			SuperList<T> temp = o as SuperList<T>;
			CheckParameter.ForAsFailure( temp, "o" );
			if ( temp != null )
			{
				Clear();
				// Indices are copied in the given order, and a repeated index yields repeated,
				// separate clones. An index outside the source makes the List indexer throw, and
				// the clones added before it stay in this list.
				foreach ( int i in indices )
				{
					T clone = new T();
					clone.CopyFrom( temp[i] );
					Add( clone );
				}
				_objectTypeId = temp._objectTypeId;
			}
		}

		/// <summary>
		/// Copies those items from the specified internal object that match the 
		/// list of indices.
		/// </summary>
		/// <param name="o"> The external object data is to be copied from.</param>
		/// <param name="indices"> The collection of indices that ar to be copied.</param>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "Checked by CheckParameter.ForAsFailure()" )]
		public void CopyFrom( Object o, List<PointRange> indices )
		{
			CheckParameter.ForNull( o, "o" );
			SuperList<T> temp = o as SuperList<T>;
			CheckParameter.ForAsFailure( temp, "o" );
			if ( temp != null )
			{
				Clear();

				foreach ( PointRange pr in indices )
				{
					// Both ends of a range are inclusive: Start 2, End 4 copies items 2, 3 and 4.
					// A range whose End is below Start copies nothing.
					for ( int i = pr.Start; i <= pr.End; i++ )
					{
						T clone = new T();
						clone.CopyFrom( temp[i] );
						Add( clone );
					}

				}
				// The id is taken over only after every range has been copied.
				_objectTypeId = temp._objectTypeId;
			}
		}
		#endregion ICloneable Members

		#region FastSerialization Procedures

		/// <summary>
		/// Writes this object to the given stream.
		/// </summary>
		/// <param name="writer"> The IO-stream to write to.</param>
		/// <param name="o"> The referenced-object used as context in the process.</param>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "Checked by CheckParameter.ForNull()" )]
		public virtual void FastWrite( BinaryWriter writer, object o )
		{
			CheckParameter.ForNull( writer, "writer" );
			// The helper frames the content with the id and version, and calls FastWriteContent
			// for the item data.
			FastSerializationWriteHelper helper = new FastSerializationWriteHelper( ObjectTypeId, Version, FastWriteContent );
			helper.Write( writer, o );
		}

		/// <summary>
		/// Reads this object from the given stream.
		/// </summary>
		/// <param name="reader">The IO-stream to read from.</param>
		/// <param name="log">The FastSerialization log to report events to, or to read state from.</param>
		/// <param name="o"> The referenced-object used as context in the process.</param>
		/// <returns> 'True' if read-operation did not cause errors.</returns>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "Checked by CheckParameter.ForNull()" )]
		public virtual bool FastRead( BinaryReader reader, IFastSerializationLog log, object o )
		{
			CheckParameter.ForNull( reader, "reader" );
			FastSerializationReadHelper helper =
				new FastSerializationReadHelper( ObjectTypeId, Version, FastReadContent );
			// Items are read into this instance, so its current content is replaced.
			bool result = helper.Read( reader, log, this );
			return result;
		}
		#endregion FastSerialization Procedures
		#endregion

		#region Properties

		private short ObjectTypeId
		{
			get
			{
				return _objectTypeId;
			}
		}

		#endregion

		#region Handlers

		[SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "Checked by CheckParameter.ForNull()" )]
		protected virtual void FastWriteContent( BinaryWriter writer, object o )
		{
			CheckParameter.ForNull( writer, "writer" );
			// Passing the list itself makes the overload below write every item.
			FastWriteContent( writer, o, this );
		}

		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", 
			MessageId="0", Justification = "Checked by CheckParameter.ForNull()" )]
		protected void FastWriteContent( BinaryWriter writer, object o, List<T> items )
		{
			CheckParameter.ForNull( writer, "writer" );
			int LoopLimit = items.Count;
			// The Int32 count comes first so the reader knows how many item records follow. For 3
			// items the output is a 4-byte count followed by three item records.
			writer.Write( LoopLimit );
			for ( int i = 0; i < LoopLimit; ++i )
				items[i].FastWrite( writer, o );
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
			MessageId = "0", Justification = "Checked by CheckParameter.ForNull()" )]
		private bool FastReadContent( BinaryReader reader, IFastSerializationLog log, byte thisVersion,
			int thisByteCount, object o )
		{
			CheckParameter.ForNull( reader, "reader" );
			bool result = true;									//	One for all
			// Clearing first means a failed or partial read never leaves old items mixed with new
			// ones.
			Clear();
			int LoopLimit = reader.ReadInt32();
			// A negative count ends the read at once and leaves the list empty.
			if ( LoopLimit < 0 )
			{
				return false;
			}
			Stream stream = reader.BaseStream;
			// Capacity is only reserved when the stream can report its length. On other streams
			// the list grows as items are added.
			if ( stream != null && stream.CanSeek )
			{
				// The reserved capacity never exceeds the bytes left in the stream, so a large
				// count cannot force a large allocation. A count of 1,000,000 with 200 bytes left
				// reserves 200 slots.
				long remaining = Math.Max( 0L, stream.Length - stream.Position );
				this.Capacity = (int)Math.Min( (long)LoopLimit, remaining );
			}
			for ( int i = 0; i < LoopLimit; ++i )
			{
				T item = new T();
				// An item that fails to read is dropped, but the loop goes on through all items.
				// The list can then hold fewer items than the count, and the result is false.
				if ( item.FastRead( reader, log, o ) == true )
				{
					Add( item );
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the version number of this object for use with FastSerialization (always 1).
		/// </summary>
		private byte Version
		{
			// The writer stamps this version and the reader checks against it, so both sides must
			// change together.
			get { return 1; }
		}
		#endregion

		#region IEnumerable<T> Members

		System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
		{
			// This forwards to List<T>'s public enumerator, so both interfaces enumerate the same
			// items in the same order.
			return this.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
