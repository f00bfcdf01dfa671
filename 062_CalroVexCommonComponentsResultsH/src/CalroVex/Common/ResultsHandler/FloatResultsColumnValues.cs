/*
 * Stores one results column as a growable list of floats and reads and writes it through typed
 * accessors. Numeric, bool and DateTime inputs are converted to float, while Guid and string
 * inputs throw InvalidOperationException. Read takes an Int32 count followed by that many singles,
 * and uses a bulk path when the stream is a seekable FileStream. Write emits a count field and an
 * external data block holding the values. Copy, append, backup and compare operations cast their
 * argument to this class, so passing another column type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.Common.ResultsHandler
{
	internal sealed class FloatResultsColumnValues :
		IResultsColumnValues,
		ILegacyFormatReadable,
		IWritable
	{
		#region Constructors

		public FloatResultsColumnValues()
		{
			_values = new ListWithBulkOperations<float>();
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

			// Null is rejected above, so this cast fails only when o is a different column type;
			// the list copy then replaces this column's contents.
			FloatResultsColumnValues data = (FloatResultsColumnValues)o;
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

			FloatResultsColumnValues data = (FloatResultsColumnValues)o;
			var values = this._values;
			// Clearing first leaves only the picked values, in the order indices lists them; a
			// repeated index is copied once for each time it appears.
			values.Clear();

			foreach ( int i in indices )
			{
				values.Add( data.GetFloat( i ) );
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

			FloatResultsColumnValues data = (FloatResultsColumnValues)o;
			var values = this._values;
			values.Clear();

			foreach ( PointRange range in indices )
			{
				// Each range includes both ends, so a range from 2 to 4 copies source values 2, 3
				// and 4.
				for ( int i = range.Start ; i <= range.End ; i++ )
				{
					values.Add( data.GetFloat( i ) );
				}
			}
		}

		public bool GetBool(
			int index
			)
		{
			// Any nonzero float, NaN included, reads as true.
			return _values[index] != 0;
		}

		public DateTime GetDateTime(
			int index
			)
		{
			// The float is truncated to a long and used as a tick count; a negative count makes
			// DateTime throw ArgumentOutOfRangeException.
			return new DateTime( (long)_values[index] );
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
			ListWithBulkOperations<float> values = this._values;
			double[] result = new double[count];

			// Copies positions index to index + count - 1, widening each float to double without
			// loss; a count of zero returns an empty array.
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
			// Truncates toward zero: 2.7f gives 2 and -2.7f gives -2; GetLong and GetShort convert
			// the same way.
			return (int)_values[index];
		}

		public long GetLong(
			int index
			)
		{
			return (long)_values[index];
		}

		public short GetShort(
			int index
			)
		{
			return (short)_values[index];
		}

		public string GetString(
			int index
			)
		{
			// Formatting follows float.ToString, so the text depends on the current culture.
			return _values[index].ToString();
		}

		public void Insert(
			int index,
			double value
			)
		{
			// Narrowing to float keeps about seven significant digits, so 0.1 is stored as the
			// nearest float rather than exactly.
			Insert( index, (float)value );
		}
		public void Insert(
			int index,
			float value
			)
		{
			_values.Insert( index, value );
		}

		public void Insert(
			int index,
			int value
			)
		{
			Insert( index, (float)value );
		}

		public void Insert(
			int index,
			long value
			)
		{
			// Longs above 2^24 in magnitude can round: 16777217 is stored as 16777216.
			Insert( index, (float)value );
		}

		public void Insert(
			int index,
			short value
			)
		{
			Insert( index, (float)value );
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
			// The tick count passes through float, so GetDateTime returns the nearest tick value a
			// float can hold, not necessarily the exact instant.
			Insert( index, (float)value.Ticks );
		}

		public void Insert(
			int index,
			bool value
			)
		{
			// Stored as 1 or 0, which matches GetBool's rule that any nonzero value is true.
			Insert( index, value ? 1f : 0f );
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
			// Rejects a negative count, and on a seekable stream a count whose bytes exceed what
			// is left: 1000 values need 4000 bytes, so 3000 remaining bytes throw
			// InvalidDataException.
			CheckValueCount( reader, numberOfValues, sizeof( float ) );
			ListWithBulkOperations<float> values = this._values;
			values.Clear();
			if ( reader.BaseStream.CanSeek )
			{
				// Capacity is preset only on seekable streams, where the check above has bounded
				// the count by the bytes left.
				values.Capacity = numberOfValues;
			}
			FileStream fs = reader.BaseStream as FileStream;
			// A seekable FileStream takes the bulk load; any other stream reads one 4-byte single
			// per value.
			if ( fs != null && fs.CanSeek )
			{
				ListWithBulkOperations.UnsafeBulkLoadDataFromFile( this._values, fs, numberOfValues );
			}
			else
			{
				for ( int i = 0 ; i < numberOfValues ; i++ )
				{
					values.Add( reader.ReadSingle() );
				}
			}

			// Always true; malformed input surfaces as an exception instead.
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
			SetValue( index, (float)value );
		}

		public void SetValue(
			int index,
			float value
			)
		{
			this._values[index] = value;
		}

		public void SetValue(
			int index,
			int value
			)
		{
			SetValue( index, (float)value );
		}

		public void SetValue(
			int index,
			long value
			)
		{
			SetValue( index, (float)value );
		}

		public void SetValue(
			int index,
			short value
			)
		{
			SetValue( index, (float)value );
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
			SetValue( index, (float)value.Ticks );
		}

		public void SetValue(
			int index,
			bool value
			)
		{
			SetValue( index, value ? 1f : 0f );
		}

		public void SetValues(
			int index,
			int count,
			double[] values
			)
		{
			ListWithBulkOperations<float> v = this._values;
			for ( int i = 0, j = index ; i < count ; i++, j++ )
			{
				// Overwrites positions index to index + count - 1 in place, narrowing each double
				// to float; the list never grows here.
				v[j] = (float)values[i];
			}
		}

		public EntityId? Write(
			IWriter writer,
			object context,
			EntityId? entityIdToUse = null,
			Keyword elementKeyword = null
			)
		{
			// The same entity id tags the count field and the value block, and it is returned to
			// the caller.
			EntityId entityId = writer.GetNextEntityId( entityIdToUse );

			writer.WriteField(
				entityId,
				Fields.CountInt32,
				this.Count,
				TargetFormatFlags.Mirror | TargetFormatFlags.BackupOriginal
				);

			// Each call names its external block with a new GUID in "n" format, which is 32 hex
			// digits without hyphens.
			writer.WriteExternalDataField(
				entityId,
				Fields.SingleValueList,
				externalDataName: Guid.NewGuid().ToString("n"),
				state: _values,
				writeData: ( v, w ) =>
				{
					FileStream fs = w.BaseStream as FileStream;
					// A FileStream target gets the bulk write; any other target receives the
					// floats one at a time in index order.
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

		public const float ZeroValue = 0.0f;
		#endregion

		/// <summary>
		/// Guards Read; on a non-seekable stream only the sign of the count can be checked. The
		/// long cast keeps the product from overflowing int.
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
		/// Created once in the constructor; every operation changes only the list's contents, never
		/// the list object.
		/// </summary>
		private readonly ListWithBulkOperations<float> _values;
		#endregion

		#region IResultsColumnValues Members



		public void AddAllValuesFrom(
			IResultsColumnValues other
			)
		{
			// The cast means only another float column can be appended; any other column type
			// throws InvalidCastException.
			FloatResultsColumnValues otherValues = (FloatResultsColumnValues)other;

			_values.AddAllValuesFrom(otherValues._values);
		}

		public void ReinstateBackupFrom(
			IResultsColumnValues source
			)
		{
			FloatResultsColumnValues values = (FloatResultsColumnValues)source;

			this._values.ReinstateBackupFrom(values._values);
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
			// Only this float overload fills the column; every other InitializeWithDefaultValues
			// overload here, double included, throws InvalidOperationException.
			this._values.InitializeWithDefaultValues( value, count );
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
			// The argument is passed as the source and this column as the backup.
			return ListWithBulkOperations.CheckIfSourceAndBackupValuesAreEqual(
				((FloatResultsColumnValues)sourceColumn)._values,
				this._values );
		}

		#endregion
	}
}
