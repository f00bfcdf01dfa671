/*
 * Keeps decorator objects of type T keyed by point number, in two parallel lists where entry i of
 * the number list belongs to entry i of the decorator list. A second pair of lists holds a
 * snapshot of selected entries. Callers add, look up and remove by point number with a linear
 * search, and renumber entries as points are inserted, deleted or remapped. RestoreAll copies the
 * snapshot back over the live lists. Write and Read handle the live pair or, when the context is
 * the string "BACKUP", the snapshot pair; in the snapshot form, decorators also present in the
 * live list are stored as indexes into it, so the live list must be read before the snapshot.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using Immutable2;
using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// The number and decorator lists of each pair are kept index-aligned: additions, removals and
	/// restores touch both lists at the same position.
	/// </summary>
	public abstract class ResultsPointDecorators<T> :
		IDeepCopyableFrom,
		IWritable,
		ILegacyFormatReadable
		where T : IDeepCopyableFrom, IWritable, ILegacyFormatReadable, new()
	{
		private readonly List<int> _pointNumbers = new List<int>();
		private readonly SuperList<T> _decorators = new SuperList<T>(() => new T());
		private readonly List<int> _pointNumbersBackup = new List<int>();
		private readonly SuperList<T> _decoratorsBackup = new SuperList<T>(() => new T());

		protected ResultsPointDecorators()
		{
		}

		public T this[int pointNumber]
		{
			// A missing point yields a fresh default T that is not stored, so changes made to it
			// are not kept unless it is assigned back through the setter.
			get
			{
				int index = Find(pointNumber);
				return index == -1 ? new T() : _decorators[index];
			}
			set
			{
				// Null values are rejected before the lookup; an existing entry is replaced in
				// place, keeping its position, otherwise the pair is appended.
				value.ForNull(null);
				int index = Find(pointNumber);
				if (index != -1)
				{
					_decorators[index] = value;
				}
				else
				{
					Add(pointNumber, value);
				}
			}
		}

		public int Count => _pointNumbers.Count;

		public void Add(int pointNumber, T decorator)
		{
			// Point numbers must be unique; a duplicate throws and leaves both lists unchanged.
			if (Contains(pointNumber))
			{
				throw new ArgumentException(ExceptionResources.DuplicatePointNumberError);
			}
			_pointNumbers.Add(pointNumber);
			_decorators.Add(decorator);
		}

		public void RemoveIfPresent(int pointNumber)
		{
			int index = Find(pointNumber);
			if (index != -1)
			{
				_pointNumbers.RemoveAt(index);
				_decorators.RemoveAt(index);
			}
		}

		public void Backup(int pointNumber)
		{
			// Appends the entry's number and decorator to the snapshot without checking what the
			// snapshot already holds; an unknown point number does nothing.
			int index = Find(pointNumber);
			if (index != -1)
			{
				_pointNumbersBackup.Add(_pointNumbers[index]);
				_decoratorsBackup.Add(_decorators[index]);
			}
		}

		internal void BackupIfNotDone()
		{
			// Takes a full snapshot only when the snapshot holds no decorators and the live list
			// is not empty, so a second call, or a call after Backup, adds nothing.
			if (_decoratorsBackup.Count == 0 && _decorators.Count > 0)
			{
				_pointNumbersBackup.AddRange(_pointNumbers);
				_decoratorsBackup.AddRange(_decorators);
			}
		}

		internal void ClearBackups()
		{
			_decoratorsBackup.Clear();
			_pointNumbersBackup.Clear();
		}

		public List<int> RestoreAll()
		{
			// With an empty snapshot the live lists stay as they are. The snapshot is not cleared
			// afterwards. The returned list is the live number list itself, so later changes show
			// through it.
			if (_decoratorsBackup.Count > 0)
			{
				_pointNumbers.Clear();
				_decorators.Clear();
				// needed because of the legacy C0 file format lack of point numbers information
				_pointNumbers.AddRange(_pointNumbersBackup);
				_decorators.AddRange(_decoratorsBackup);
			}
			return _pointNumbers;
		}

		public void PointInserted(int pointNumber, int numberOfPoints)
		{
			// Shifts every entry at or after the insertion point up by the count; numbers 2, 5, 9
			// with 3 points inserted at 5 become 2, 8, 12. The snapshot numbers are not shifted.
			CheckParameter.ForMinimum(pointNumber, 0, null);
			CheckParameter.ForMinimum(numberOfPoints, 1, null);
			for (int index = 0; index < _pointNumbers.Count; index++)
			{
				int oldPointNumber = _pointNumbers[index];
				if (oldPointNumber >= pointNumber)
				{
					_pointNumbers[index] = oldPointNumber + numberOfPoints;
				}
			}
		}

		public void PointDeleted(int pointNumber, int numberOfPoints)
		{
			// Entries after the deleted range pointNumber to pointNumber + numberOfPoints - 1 move
			// down by the count; deleting 3 points at 4 (points 4 to 6) turns 9 into 6, while 2
			// and 5 keep their numbers. Entries inside the range are neither removed nor
			// renumbered here.
			CheckParameter.ForMinimum(pointNumber, 0, null);
			CheckParameter.ForMinimum(numberOfPoints, 1, null);
			for (int index = 0; index < _pointNumbers.Count; index++)
			{
				int oldPointNumber = _pointNumbers[index];
				if (oldPointNumber > pointNumber + numberOfPoints - 1)
				{
					_pointNumbers[index] = oldPointNumber - numberOfPoints;
				}
			}
		}

		protected int Find(int pointNumber)
		{
			// Negative point numbers are rejected; the loop stops at the first match and returns
			// its position, or -1 when there is none.
			CheckParameter.ForMinimum(pointNumber, 0, null);
			bool found = false;
			int index = -1;
			for (int ii = 0; (ii < Count) && !found; ii++)
			{
				if (_pointNumbers[ii] == pointNumber)
				{
					found = true;
					index = ii;
				}
			}
			return index;
		}

		public bool Contains(int pointNumber)
		{
			return Find(pointNumber) != -1;
		}

		public void Clear()
		{
			_pointNumbers.Clear();
			_decorators.Clear();
		}

		public void GetAt(int index, out int pointNumber, out T decorator)
		{
			// Index is a list position from 0 to Count - 1, not a point number.
			CheckParameter.ForOutOfRange(index, 0, Count - 1, null);
			pointNumber = _pointNumbers[index];
			decorator = _decorators[index];
		}

		public void UpdatePointNumbers(Dictionary<int, int> fromTo)
		{
			// Each entry is looked up once by its current value, so mappings do not chain: with 1
			// to 2 and 2 to 3, entries 1 and 2 become 2 and 3. Numbers with no key stay as they
			// are.
			for (int ii = 0; ii < _pointNumbers.Count; ii++)
			{
				if (fromTo.ContainsKey(_pointNumbers[ii]))
				{
					_pointNumbers[ii] = fromTo[_pointNumbers[ii]];
				}
			}
		}

		public virtual void CopyFrom(object o)
		{
			// Replaces both the live pair and the snapshot pair with those of the source, which
			// must be a ResultsPointDecorators<T>; the decorator lists go through
			// SuperList.CopyFrom.
			o.ForNull(null);
			ResultsPointDecorators<T> asResultsPointDecorators = o as ResultsPointDecorators<T>;
			asResultsPointDecorators.ForAsFailure(null);
			_pointNumbers.Clear();
			_pointNumbers.AddRange(asResultsPointDecorators._pointNumbers);
			_decorators.CopyFrom(asResultsPointDecorators._decorators);
			_pointNumbersBackup.Clear();
			_pointNumbersBackup.AddRange(asResultsPointDecorators._pointNumbersBackup);
			_decoratorsBackup.CopyFrom(asResultsPointDecorators._decoratorsBackup);
		}

		#region IWritable Members

		public virtual EntityId? Write(
			IWriter writer,
			object context,
			EntityId? entityIdToUse = default,
			Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			// The context string "BACKUP" selects the snapshot pair, and any other context writes
			// the live pair. Each external field gets a fresh random name from a new Guid.
			if (context is string && (string)context == "BACKUP")
			{
				int count = _pointNumbersBackup.Count;
				// The count goes only to the legacy format, where Read expects it just before the
				// numbers.
				writer.WriteLegacyFormatOnly(count);
				writer.WriteExternalDataField(
					entityId,
					CalroVex.Common.LegacyTriFileFormat.Fields.PointNumbersBackup,
					Guid.NewGuid().ToString("n"),
					_pointNumbersBackup,
					(s, w) =>
					{
						for (int ii = 0; ii < count; ii++)
						{
							w.Write(s[ii]);
						}
					},
					TargetFormatFlags.Visionware17Legacy | TargetFormatFlags.Visionware30FastFile);
				T empty = new T();
				int backupCount = _decoratorsBackup.Count;
				List<int> indexIntoMainOfEmpties = new List<int>(backupCount);
				for (int ii = 0; ii < backupCount; ii++)
				{
					// A snapshot decorator found in the live list is swapped for an empty T while
					// the snapshot is written, and its live index is recorded instead; -1 marks
					// one with no match, which is written in full.
					int index = _decorators.IndexOf(_decoratorsBackup[ii]);
					indexIntoMainOfEmpties.Add(index);
					if (index != -1)
					{
						_decoratorsBackup[ii] = empty;
					}
				}
				// Save the backup decorators even if they are null (used to be skipped if count == 0), 
				// so on restore all is done through PointDecorators
				_decoratorsBackup.Write(writer, null, entityId, CalroVex.Common.LegacyTriFileFormat.Fields.DecoratorsBackup.GetKeyInstanceAs<Keyword>());
				// The blanked snapshot slots are put back from the live list inside this delegate,
				// so they are restored only when the writer runs it.
				writer.WriteExternalDataField(
					entityId,
					CalroVex.Common.LegacyTriFileFormat.Fields.IndexIntoMainOfEmpties,
					Guid.NewGuid().ToString("n"),
					indexIntoMainOfEmpties,
					(s, w) =>
					{
						for (int ii = 0; ii < backupCount; ii++)
						{
							int index = s[ii];
							w.Write(index);
							if (index != -1)
							{
								_decoratorsBackup[ii] = _decorators[index];
							}
						}
					},
					TargetFormatFlags.Visionware17Legacy | TargetFormatFlags.Visionware30FastFile
				);
			}
			else
			{
				// Live pair order: the count for the legacy format, then the numbers, then the
				// decorators, matching what Read consumes.
				writer.WriteLegacyFormatOnly(Count);
				writer.WriteExternalDataField(
					entityId,
					CalroVex.Common.LegacyTriFileFormat.Fields.PointNumbers,
					Guid.NewGuid().ToString("n"),
					_pointNumbers,
					(s, w) =>
					{
						for (int ii = 0; ii < Count; ii++)
						{
							w.Write(s[ii]);
						}
					},
					TargetFormatFlags.Visionware17Legacy | TargetFormatFlags.Visionware30FastFile
				);
				_decorators.Write(writer, null, entityId, CalroVex.Common.LegacyTriFileFormat.Fields.Decorators.GetKeyInstanceAs<Keyword>());
			}
			return entityId;
		}

		#endregion

		#region ILegacyFormatReadable Members

		public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			reader.ForNull(null);
			bool result = false;
			// Mirrors Write: the count, the point numbers and the decorators, then, for the
			// snapshot, one live index per entry.
			if (o is string && (string)o == "BACKUP")
			{
				_pointNumbersBackup.Clear();
				int count = reader.ReadInt32();
				for (int ii = 0; ii < count; ii++)
				{
					_pointNumbersBackup.Add(reader.ReadInt32());
				}
				result = _decoratorsBackup.Read(reader, log, o);
				for (int ii = 0; ii < count; ii++)
				{
					// A non-negative index points into the live decorators, which must already
					// have been read; the slot then refers to the live decorator instead of the
					// empty one read from the stream.
					int index = reader.ReadInt32();
					if (index != -1)
					{
						_decoratorsBackup[ii] = _decorators[index];
					}
				}
			}
			else
			{
				_pointNumbers.Clear();
				int count = reader.ReadInt32();
				for (int ii = 0; ii < count; ii++)
				{
					_pointNumbers.Add(reader.ReadInt32());
				}
				result = _decorators.Read(reader, log, o);
			}
			return result;
		}
		#endregion
	}
}
