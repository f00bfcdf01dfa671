/*
 * Base for handlers that react to procedure scalar, list and geometry changes. Its helpers keep a
 * derived scalar list in a ScalarBucket in step with a source list. ScalarValueChanged and
 * ScalarListValueChanged resize the target to the source count and write converted values through
 * CopyScalarListValues. ListIndexOf and the ContainsScalars overloads search GuidPair lists and
 * check membership in the bucket.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	public abstract class ProcedureScalarHandlerGeneral
	{
		public abstract void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex);
		public abstract void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId);
		public abstract void ProcedureGeometryChanged(IProcedure procedure);
		public abstract void ProcedureCreated(IProcedure procedure);

		/// <summary>
		/// Maps a source value to the value stored in the target list.
		/// </summary>
		protected delegate double ValueConverter(double value);

		/// <summary>
		/// Returns the index of the first pair holding id in any position, or -1.
		/// </summary>
		public static int ListIndexOf<T>(List<T> list, Guid id) where T : GuidPair
		{
			for (int index = 0; index < list.Count; index++)
			{
				GuidPair pair = (GuidPair)list[index];
				if (pair.Contains(id))
				{
					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// An empty id list gives true.
		/// </summary>
		public static bool ContainsScalars(List<Guid> scalarIds, ScalarBucket scalarBucket)
		{
			bool contains = true;
			foreach (Guid scalarId in scalarIds)
			{
				if (!scalarBucket.Contains(scalarId))
				{
					contains = false;
					break;
				}
			}

			return contains;
		}

		/// <summary>
		/// True only when every id of every pair is in the bucket. The inner break leaves only the
		/// inner loop; the outer condition then stops the scan.
		/// </summary>
		protected bool ContainsScalars<T>(List<T> list, ScalarBucket scalarBucket) where T : GuidPair
		{
			bool contains = true;
			for (int listItem = 0; listItem < list.Count && contains; listItem++)
			{
				GuidPair pair = (GuidPair)list[listItem];
				for (int item = 0; item < pair.Count; item++)
				{
					if (!scalarBucket.Contains(pair[item]))
					{
						contains = false;
						break;
					}
				}
			}

			return contains;
		}

		/// <summary>
		/// When the counts differ, the target is resized and entries are copied only from the old
		/// target count onward. For example, source 5 and target 3 converts entries 3 and 4. When
		/// the target shrinks from 7 to 5 nothing is copied. With equal counts only scalarIndex is
		/// converted, and only if it is in range.
		/// </summary>
		protected void ScalarValueChanged(Guid idSource, Guid idUpdate, ValueConverter convert, ScalarBucket scalarBucket, int scalarIndex)
		{
			int sourceCount = scalarBucket[idSource].Count;

			if (scalarBucket[idUpdate].Count != sourceCount)
			{
				int updateCount = scalarBucket[idUpdate].Count;
				scalarBucket[idUpdate].Count = sourceCount;

				CopyScalarListValues(ref idSource, ref idUpdate, convert, scalarBucket, updateCount, sourceCount - 1);
			}
			else
			{
				if (scalarIndex < scalarBucket[idSource].Count)
				{
					double value = convert(scalarBucket[idSource].GetDouble(scalarIndex));
					scalarBucket[idUpdate].SetValue(scalarIndex, value);
				}
			}
		}

		protected void MatchScalarListCount(Guid idSource, Guid idUpdate, ScalarBucket scalarBucket)
		{
			scalarBucket[idUpdate].Count = scalarBucket[idSource].Count;
		}

		/// <summary>
		/// Unlike ScalarValueChanged, this reconverts every entry from 0 to the last.
		/// </summary>
		protected void ScalarListValueChanged(Guid idSource, Guid idUpdate, ValueConverter convert, ScalarBucket scalarBucket)
		{
			int sourceCount = scalarBucket[idSource].Count;

			if (scalarBucket[idUpdate].Count != sourceCount)
			{
				scalarBucket[idUpdate].Count = sourceCount;
			}

			CopyScalarListValues(ref idSource, ref idUpdate, convert, scalarBucket, 0, sourceCount - 1);
		}

		private static void CopyScalarListValues(ref Guid idSource, ref Guid idUpdate, ValueConverter convert, ScalarBucket scalarBucket, int startEntry, int lastEntry)
		{
			for (int entry = startEntry; entry <= lastEntry; entry++)
			{
				double value = convert(scalarBucket[idSource].GetDouble(entry));
				scalarBucket[idUpdate].SetValue(entry, value);
			}
		}
	}
}
