/*
 * Stores one results column as a growable list of ints and serves typed reads and writes over it.
 * Numeric and bool inputs are converted to int, while Guid, string and DateTime inputs throw
 * InvalidOperationException. Read takes an Int32 count followed by that many Int32 values, using a
 * bulk path for a seekable FileStream. Write emits a count field and an external block of the
 * values. Copy, append, backup and compare operations cast their argument to this class, so
 * another column type throws InvalidCastException.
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

	internal sealed class IntResultsColumnValues :
		IResultsColumnValues,
		ILegacyFormatReadable,
		IWritable
	{
		#region Constructors

		public IntResultsColumnValues()
		{
			_values = new ListWithBulkOperations<int>();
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
			get { return true; }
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

			// The cast throws InvalidCastException when o is not an int column; otherwise the list
			// copy replaces this column's contents.
			IntResultsColumnValues data = (IntResultsColumnValues)o;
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

			IntResultsColumnValues data = (IntResultsColumnValues)o;
			ListWithBulkOperations<int> values = this._values;
			// Clearing first keeps only the selected values, ordered as in indices; a repeated
			// index is copied once per occurrence.
			values.Clear();
			foreach ( int i in indices )
			{
				values.Add(data.GetInt( i ) );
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

			IntResultsColumnValues data = (IntResultsColumnValues)o;
			ListWithBulkOperations<int> values = this._values;
			values.Clear();

			foreach ( PointRange range in indices )
			{
				// Ranges include both ends: a range from 5 to 7 copies three values.
				for ( int i = range.Start ; i <= range.End ; i++ )
				{
					values.Add(data.GetInt( i ) );
				}
			}
		}

		public bool GetBool(
			int index
			)
		{
			return _values[index] != 0;
		}

		public DateTime GetDateTime(
			int index
			)
		{
			// The int widens exactly to a long tick count, so stored values reach at most
			// int.MaxValue ticks, about 214.7 seconds; a negative value makes DateTime throw
			// ArgumentOutOfRangeException.
			return new DateTime( _values[index] );
		}

		public double GetDouble(
			int index
			)
		{
			return _values[index];
		}

		public double[] GetDoubles(
			int index,
			int count
			)
		{
			ListWithBulkOperations<int> values = this._values;
			double[] result = new double[count];

			for ( int i = 0 ; i < count ; i++ )
			{
				result[i] = values[index + i];
			}

			return result;
		}

		public float GetFloat(
			int index
			)
		{
			// Ints beyond 2^24 in magnitude may round when widened to float: 16777217 becomes
			// 16777216.
			return _values[index];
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
			return _values[index];
		}

		public long GetLong(
			int index
			)
		{
			return _values[index];
		}

		public short GetShort(
			int index
			)
		{
			// In an unchecked context the cast keeps the low 16 bits, so 70000 comes back as 4464.
			return (short)_values[index];
		}

		public string GetString(
			int index
			)
		{
			// The text follows int.ToString and so the current culture.
			return _values[index].ToString();
		}

		public void Insert(
			int index,
			double value
			)
		{
			// Truncates toward zero: 2.9 is stored as 2 and -2.9 as -2.
			Insert( index, (int)value );
		}
		public void Insert(
			int index,
			float value
			)
		{
			Insert( index, (int)value );
		}

		public void Insert(
			int index,
			int value
			)
		{
			_values.Insert( index, value );
		}

		public void Insert(
			int index,
			long value
			)
		{
			// In an unchecked context the high 32 bits are dropped, so 4294967297 is stored as 1.
			Insert( index, (int)value );
		}

		public void Insert(
			int index,
			short value
			)
		{
			Insert( index, (int)value );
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
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			DateTime value
			)
		{
			// This column accepts no DateTime values, although GetDateTime still reads an int as
			// ticks.
			throw new InvalidOperationException();
		}

		public void Insert(
			int index,
			bool value
			)
		{
			// True is stored as 1 and false as 0; GetBool treats any nonzero value as true.
			Insert( index, value ? 1 : 0 );
		}

		public void MakeValueZero(
			int index
			)
		{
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
			// Rejects a negative count, or on a seekable stream a count needing more bytes than
			// remain: 100 values need 400 bytes, so 399 remaining bytes throw
			// InvalidDataException.
			CheckValueCount( reader, numberOfValues, sizeof( int ) );
			ListWithBulkOperations<int> values = this._values;
			values.Clear();
			if ( reader.BaseStream.CanSeek )
			{
				// Capacity is preset only where the count has been checked against the stream
				// length.
				values.Capacity = numberOfValues;
			}
			FileStream fs = reader.BaseStream as FileStream;
			// A seekable FileStream is bulk loaded; other streams read one Int32 per value.
			if ( fs != null && fs.CanSeek )
			{
				ListWithBulkOperations.UnsafeBulkLoadDataFromFile( this._values, fs, numberOfValues );
			}
			else
			{
				for ( int i = 0 ; i < numberOfValues ; i++ )
				{
					values.Add( reader.ReadInt32() );
				}
			}

			// Always true; bad input is reported by exceptions.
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
			SetValue( index, (int)value );
		}

		public void SetValue(
			int index,
			float value
			)
		{
			SetValue( index, (int)value );
		}

		public void SetValue(
			int index,
			int value
			)
		{
			_values[index] = value;
		}

		public void SetValue(
			int index,
			long value
			)
		{
			SetValue( index, (int)value );
		}

		public void SetValue(
			int index,
			short value
			)
		{
			SetValue( index, (int)value );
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
			throw new InvalidOperationException();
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
			SetValue( index, value ? 1 : 0 );
		}

		public void SetValues(
			int index,
			int count,
			double[] values
			)
		{
			ListWithBulkOperations<int> v = this._values;
			for ( int i = 0, j = index ; i < count ; i++, j++ )
			{
				// Overwrites positions index to index + count - 1 in place, truncating each double
				// toward zero; the list never grows.
				v[j] = (int)values[i];
			}
		}

		public EntityId? Write(
			IWriter writer,
			object context,
			EntityId? entityIdToUse = null,
			Keyword elementKeyword = null
			)
		{
			// One entity id covers both the count field and the value block, and is returned.
			EntityId entityId = writer.GetNextEntityId( entityIdToUse );

			writer.WriteField(
				entityId,
				Fields.CountInt32,
				this.Count,
				TargetFormatFlags.Mirror | TargetFormatFlags.BackupOriginal
				);

			// A fresh GUID in "n" format, 32 hex digits without hyphens, names the external block
			// on each call.
			writer.WriteExternalDataField(
				entityId,
				Fields.Int32ValueList,
				externalDataName: Guid.NewGuid().ToString("n"),
				state: _values,
				writeData: ( v, w ) =>
				{
					FileStream fs = w.BaseStream as FileStream;
					// A FileStream target gets the bulk write; any other target receives the ints
					// one by one in index order.
					if ( fs != null )
					{
						ListWithBulkOperations.UnsafeBulkWriteDataToFile( v, fs );
					}
					else
					{
						for ( int i = 0, sentinel = v.Count ; i < sentinel ; i++ )
						{
							w.Write( v[i] );
						}
					}
				},
				targetFormat: TargetFormatFlags.Mirror | TargetFormatFlags.BackupOriginal
				);

			return entityId;
		}

		public const int ZeroValue = 0;
		#endregion

		/// <summary>
		/// Guards Read; the long cast keeps numberOfValues * bytesPerValue from overflowing, and
		/// non-seekable streams only get the sign check.
		/// </summary>
		private static void CheckValueCount(
			BinaryReader reader,
			int numberOfValues,
			int bytesPerValue
			)
		{
			Stream stream = reader.BaseStream;
			if ( numberOfValues < 0 ||
				( stream.CanSeek && (long)numberOfValues * bytesPerValue > stream.Length - stream.Position ) )
			{
				throw new InvalidDataException( "The number of values does not match the data." );
			}
		}

		#region Private Fields

		/// <summary>
		/// Assigned once in the constructor; all operations change only the list's contents.
		/// </summary>
		private readonly ListWithBulkOperations<int> _values;
		#endregion

		#region IResultsColumnValues Members

		public void AddAllValuesFrom(
			IResultsColumnValues other
			)
		{
			IntResultsColumnValues otherValues = (IntResultsColumnValues)other;

			// Only another int column can be appended; any other type fails the cast.
			_values.AddAllValuesFrom(otherValues._values);
		}

		public void ReinstateBackupFrom(
			IResultsColumnValues source
			)
		{
			IntResultsColumnValues sourceValues = (IntResultsColumnValues)source;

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
			// Only this int overload fills the column; every other InitializeWithDefaultValues
			// overload here throws InvalidOperationException.
			_values.InitializeWithDefaultValues( value, count );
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
			throw new InvalidOperationException();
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
			// The argument is the source and this column is the backup in the comparison.
			return ListWithBulkOperations.CheckIfSourceAndBackupValuesAreEqual(
				((IntResultsColumnValues)sourceColumn)._values,
				this._values );
		}
		#endregion
	}
}
