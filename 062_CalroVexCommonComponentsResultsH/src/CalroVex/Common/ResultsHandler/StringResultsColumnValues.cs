/*
 * Stores one results column as a growable list of strings. Only string reads, writes, inserts and
 * default filling work; every numeric, bool, Guid and DateTime accessor throws
 * InvalidOperationException, and IsNumeric reports false. Read takes an Int32 count followed by
 * that many length-prefixed strings, and Write emits a count field and an external block with the
 * strings written one by one. Copy, append and backup operations cast their argument to this
 * class, and comparing a backup with its source throws NotSupportedException.
 */
namespace CalroVex.Common.ResultsHandler
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Immutable2;
	using CalroVex.CommonComponents.General;
	using CalroVex.Common.LegacyTriFileFormat;
	using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

	internal sealed class StringResultsColumnValues :
		IResultsColumnValues, 
		ILegacyFormatReadable,
		IWritable
	{
		#region Constructors

		public StringResultsColumnValues()
		{
			_values = new ListWithBulkOperations<string>();
		}
		#endregion

		#region Properties
		public int Count
		{
			get { return _values.Count; }
		}

		public int Capacity
		{
			get { return _values.Capacity; }
			set { _values.Capacity = value; }
		}

		public bool IsNumeric
		{
			get { return false; }
		}
		#endregion

		#region Public Methods
		public void CopyFrom(
			object o
			)
		{
			if ( o == null )
			{
				throw new ArgumentNullException();
			}

			// The cast throws InvalidCastException when o is not a string column; otherwise the
			// list copy replaces this column's contents.
			StringResultsColumnValues data = (StringResultsColumnValues)o;
			this._values.CopyFrom( data._values );
		}

		public void CopyFrom(
			object o,
			List<int> indices
			)
		{
			if ( o == null )
			{
				throw new ArgumentNullException();
			}

			StringResultsColumnValues data = (StringResultsColumnValues)o;
			ListWithBulkOperations<string> values = this._values;
			// Clearing first leaves only the picked strings, ordered as in indices; a repeated
			// index is copied once per occurrence.
			values.Clear();

			foreach ( int i in indices )
			{
				// Strings are immutable, so sharing the source's references is enough and no text
				// is duplicated.
				values.Add( data.GetString( i ) );
			}
		}

		public void CopyFrom(
			object o,
			PointRangeCollection indices
			)
		{
			if ( o == null )
			{
				throw new ArgumentNullException();
			}

			StringResultsColumnValues data = (StringResultsColumnValues)o;
			ListWithBulkOperations<string> values = this._values;
			values.Clear();

			foreach ( PointRange range in indices )
			{
				// Ranges include both ends: a range from 0 to 2 copies three strings.
				for ( int i = range.Start ; i <= range.End ; i++ )
				{
					values.Add( data.GetString( i ) );
				}
			}
		}

		public bool GetBool(
			int index
			)
		{
			// None of the non-string getters parse the text; each throws
			// InvalidOperationException.
			throw new InvalidOperationException();
		}

		public DateTime GetDateTime(
			int index
			)
		{
			throw new InvalidOperationException();
		}

		public double GetDouble(
			int index
			)
		{
			throw new InvalidOperationException();
		}

		public double[] GetDoubles(
			int index,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public float GetFloat(
			int index
			)
		{
			throw new InvalidOperationException();
		}

		public Guid GetGuid(
			int index
			)
		{
			throw new InvalidOperationException();
		}

		public int GetInt(
			int index
			)
		{
			throw new InvalidOperationException();
		}

		public long GetLong(
			int index
			)
		{
			throw new InvalidOperationException();
		}

		public short GetShort(
			int index
			)
		{
			throw new InvalidOperationException();
		}

		public string GetString(
			int index
			)
		{
			return _values[index];
		}

		public void Insert(
			int index,
			double value
			)
		{
			throw new InvalidOperationException();
		}
		public void Insert(
			int index,
			float value
			)
		{
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			int value
			)
		{
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			long value
			)
		{
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			short value
			)
		{
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			Guid value
			)
		{
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			string value
			)
		{
			// Inserting a string is the only Insert overload that does not throw.
			_values.Insert( index, value );
		}

		public void Insert(
			int index,
			DateTime value
			)
		{
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			bool value
			)
		{
			throw new InvalidOperationException();
		}

		public void MakeValueZero(
			int index
			)
		{
			// A zeroed slot holds the empty string, not null.
			_values[index] = ZeroValue;
		}

		public bool Read(
			BinaryReader reader,
			IFastSerializationLog log,
			object context
			)
		{
			CheckParameter.ForNull( reader, "reader" );

			int numberOfValues = reader.ReadInt32();
			// ReadString needs at least one length-prefix byte per string, so one byte per value
			// is the lower bound: 10 values with 5 bytes left throw InvalidDataException.
			CheckValueCount( reader, numberOfValues, 1 );

			_values.Clear();
			if ( reader.BaseStream.CanSeek )
			{
				// Capacity is preset only when the count has been bounded by the remaining stream
				// length.
				_values.Capacity = numberOfValues;
			}

			// There is no bulk path: strings vary in length, so each is read in turn with its own
			// prefix.
			for ( int i = 0 ; i < numberOfValues ; i++ )
			{
				_values.Add( reader.ReadString() );
			}

			// Always true; failures come through as exceptions.
			return true;
		}

		public void RemoveRange(
			int index,
			int numberToRemove
			)
		{
			_values.RemoveRange( index, numberToRemove );
		}

		public void SetValue(
			int index,
			double value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValue(
			int index,
			float value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValue(
			int index,
			int value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValue(
			int index,
			long value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValue(
			int index,
			short value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValue(
			int index,
			Guid value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValue(
			int index,
			string value
			)
		{
			// Setting a string is the only SetValue overload that does not throw.
			_values[index] = value;
		}

		public void SetValue(
			int index,
			DateTime value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValue(
			int index,
			bool value
			)
		{
			throw new InvalidOperationException();
		}

		public void SetValues(
			int index,
			int count,
			double[] values
			)
		{
			// Bulk numeric writes are not accepted into a string column.
			throw new InvalidOperationException();
		}

		public EntityId? Write(
			IWriter writer,
			object context,
			EntityId? entityIdToUse = null,
			Keyword elementKeyword = null
			)
		{
			// The same entity id tags both fields and is returned to the caller.
			EntityId entityId = writer.GetNextEntityId( entityIdToUse );

			writer.WriteField(
				entityId,
				Fields.CountInt32,
				this.Count,
				TargetFormatFlags.Mirror | TargetFormatFlags.BackupOriginal
				);

			// A new GUID in "n" format names the external block on each call.
			writer.WriteExternalDataField(
				entityId,
				Fields.StringValueList,
				externalDataName: Guid.NewGuid().ToString("n"),
				state: _values,
				writeData: ( v, w ) =>
				{
					// Every string is written individually in index order, even to a FileStream.
					for ( int i = 0, sentinel = v.Count ; i < sentinel ; i++ )
					{
						w.Write( v[i] );
					}
				},
				targetFormat: TargetFormatFlags.Mirror | TargetFormatFlags.BackupOriginal
				);

			return entityId;
		}

		public static readonly string ZeroValue = string.Empty;
		#endregion

		/// <summary>
		/// Guards Read with a minimum size per value; the long cast stops the product from
		/// overflowing, and a non-seekable stream only gets the sign check.
		/// </summary>
		private static void CheckValueCount(
			BinaryReader reader,
			int numberOfValues,
			int minimumBytesPerValue
			)
		{
			Stream stream = reader.BaseStream;
			if ( numberOfValues < 0 ||
				( stream.CanSeek && (long)numberOfValues * minimumBytesPerValue > stream.Length - stream.Position ) )
			{
				throw new InvalidDataException( "The number of values does not match the data." );
			}
		}

		#region Private Fields

		/// <summary>
		/// Created once in the constructor; operations change only the list's contents.
		/// </summary>
		private readonly ListWithBulkOperations<string> _values;
		#endregion

		#region IResultsColumnValues Members


		public void AddAllValuesFrom(
			IResultsColumnValues other
			)
		{
			StringResultsColumnValues otherValues = (StringResultsColumnValues)other;

			// Only another string column can be appended; any other type fails the cast.
			_values.AddAllValuesFrom(otherValues._values);
		}


		public void ReinstateBackupFrom(
			IResultsColumnValues source
			)
		{
			StringResultsColumnValues sourceValues = (StringResultsColumnValues)source;

			_values.ReinstateBackupFrom(sourceValues._values);
		}

		public void InitializeWithDefaultValues(
			double value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public void InitializeWithDefaultValues(
			float value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public void InitializeWithDefaultValues(
			int value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public void InitializeWithDefaultValues(
			long value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public void InitializeWithDefaultValues(
			short value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public void InitializeWithDefaultValues(
			Guid value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public void InitializeWithDefaultValues(
			string value,
			int count
			)
		{
			// Only this string overload fills the column; every other InitializeWithDefaultValues
			// overload here throws InvalidOperationException.
			_values.InitializeWithDefaultValues( value, count );
		}

		public void InitializeWithDefaultValues(
			DateTime value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public void InitializeWithDefaultValues(
			bool value,
			int count
			)
		{
			throw new InvalidOperationException();
		}

		public bool CheckIfBackupValuesEqualSource(
			IResultsColumnValues sourceColumn
			)
		{
			// Backup comparison is not available for string columns, so any caller receives
			// NotSupportedException.
			throw new NotSupportedException( "String values cannot be compared using this function" );
		}
		#endregion
	}
}
