using System;
using System.IO;
using System.Collections.Generic;
using Immutable2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// Mechanism by which results from an intelligent analysis can be brought into the current analysis.
	/// </summary>
	public class AdditionalInputZoneData : IWritable, ILegacyFormatReadable
	{
		/// <summary>
		/// Provides a collection-wide list of non-user data variables that should not see marked
		/// points collections in the MultiPlot, Curve HighlightSelectedVariable or Line Dialog.
		/// Use this to automatically exclude columns that are either not plottable (strings for
		/// example) or would otherwise not be useful to see or use.
		/// One use case for this would be the columns added to a matrix as part of a graph filter.
		/// They are part of the data in the matrix and so are probably useful for analysis,
		/// but they are not generally meaningful to be plotted or referenced in specification
		/// limits or statistics.
		/// </summary>
		public List<Guid> NonDataVariables { get; set; } = new List<Guid>();

		/// <summary>
		/// Reference to the results matrix in the current analysis that will receive the additional data.
		/// </summary>
		public ResultsMatrix Matrix { get; set; }

		/// <summary>
		/// True if the selected input data has been added to the matrix.
		/// </summary>
		public bool Present { get; set; }

		/// <summary>
		/// Sets the values of the selected data in the matrix to null and removes the marker column if all
		/// the rows marked with the property MarkerValue are empty. Does nothing else if the user
		/// has already deleted the column, e.g. by editing the results zone.
		/// </summary>
		public void RemoveData(bool removeVariablesIfUnused)
		{
			if (Matrix != null)
			{
				if (Present)
				{
					// Every change to the matrix below is grouped into one transaction on the
					// matrix.
					using (Transaction t = Transaction.On(Matrix))
					{
						// If the user has already removed either column, nothing is reset, but
						// Present is still cleared.
						if ((Matrix.ContainsVariable(MarkerVariable)) && (Matrix.ContainsVariable(Variable)))
						{
							bool unmarkedValues = false;

							for (int r = 0; r < Matrix.PointCount; r++)
							{
								// Marker value 0 is the column default, so unmarked rows are
								// skipped and do not count as used by another analysis.
								int markerValue = Matrix.GetInt(MarkerVariable, r);

								if (markerValue == MarkerValue)
								{
									// Row was marked by this action so revert to the pre-intelligent analysis state
									Matrix.SetValue(Variable, r, float.NaN, FromExperiment.No);
									// The marker is reset to 0 so FindSpareMarkerValue can reuse
									// this value later.
									Matrix.SetValue(MarkerVariable, r, 0, FromExperiment.Yes);
								}
								else if (markerValue > 0)
								{
									// Row is marked by another analysis (or is otherwise user data)
									unmarkedValues = true; // Don't remove the selected column or the marker column, because some other data includes those variables
								}
							}

							// Non-short-circuit &, but both operands are plain bools, so the
							// result is the same as &&.
							if (!unmarkedValues & removeVariablesIfUnused)
							{
								Matrix.RemoveVariables(new List<Guid> { Variable, MarkerVariable });
							}
						}
						Present = false;
					}
				}
			}
		}

		/// <summary>
		/// A reference to the data variable that has been added to the Matrix.
		/// </summary>
		public Guid Variable { get; set; }

		/// <summary>
		/// A reference to the marker variable that has been added to the Matrix.
		/// </summary>
		public Guid MarkerVariable { get; set; }

		/// <summary>
		/// A flag that has been added to the marker variable, allowing the new rows to be identifiable.
		/// </summary>
		public int MarkerValue { get; set; }

		/// <summary>
		/// As the target matrix may have multiple instances of this class, MarkerValue has to identify this instance.
		/// </summary>
		/// <remarks>
		/// If no spare value is found this function returns 0. This is acceptable to a caller but
		/// should only occur if there are already 99 outstanding operations targeting this matrix.
		/// </remarks>
		private int FindSpareMarkerValue()
		{
			int result = 0;
			// Only marker values 1 to 99 are tracked; values of 100 or more are ignored and may
			// collide with the value chosen here.
			bool[] used = new bool[100];

			// Go through the points and see what marker values are used
			for (int i = 0; i < Matrix.PointCount; i++)
			{
				int value = Matrix.GetInt(MarkerVariable, i);
				if ((value > 0) && (value < 100))
				{
					used[value] = true;
				}
			}

			// Start at 1, as 0 indicates an empty value.
			for (int i = 1; (i < 100) && (result == 0); i += 1)
			{
				if (!used[i])
				{
					result = i;
				}
			}
			return result;
		}
		/// <summary>
		/// Adds the data in an array to the selected name in the target matrix.
		/// </summary>
		/// <param name="variable">The ID of variable to put the incoming values in.</param>
		/// <param name="markerVariable">If variable is new to the matrix, this is used to create a new marker variable.</param>
		/// <param name="pointIndices">The indices of the points to be affected, corresponding to the 
		/// index of the values passed in</param>
		/// <param name="values">The values to be added in to the matrix.</param>
		/// <param name="normalize">Specifies whether the values are used directly or divided by the Result normalising value.</param>
		/// <param name="normalizingValue">The Result normalising value.</param>
		/// <param name="onlyAllowOneCurve">True to remove previously added data before adding the new data.</param>
		public void AddData(Guid variable, Guid markerVariable, int[] pointIndices, double[] values, bool normalize, double normalizingValue, bool onlyAllowOneCurve = true)
		{
			if (Matrix != null)
			{
				using (Transaction t = Transaction.On(Matrix))
				{
					bool already = false;

					if (Present)
					{
						if (onlyAllowOneCurve)
						{
							// Columns are dropped only when switching to a different variable, so
							// re-adding to the same variable keeps its column and marker.
							RemoveData(variable != Variable);
						}
						if (variable == Variable)
						{
							// When re-adding to the same variable, the previous MarkerValue is
							// kept rather than a new one being chosen.
							already = true;
						}
					}

					Variable = variable;
					MarkerVariable = markerVariable;

					// MarkerVariable is assigned before this point, so a new variable can come
					// with a new marker column.
					if (!Matrix.ContainsVariable(Variable))
					{
						Matrix.AddVariable(Variable, ValueStorageType.Double, ResultsColumn.IsCalculated.No, ResultsColumn.DefaultValueType.Unknown, false);
					}

					if (!Matrix.ContainsVariable(MarkerVariable))
					{
						Matrix.AddVariable(MarkerVariable, ValueStorageType.Int, ResultsColumn.IsCalculated.No, ResultsColumn.DefaultValueType.Zero, false);
						// Hidden so the int marker column does not appear as user data.
						Matrix.SetColumnHiddenFromUser(MarkerVariable, true);
					}

					if (!already)
					{
						// Must run after the marker column exists, because FindSpareMarkerValue
						// reads from it.
						MarkerValue = FindSpareMarkerValue();
					}

					// Extra entries in the longer array are ignored, so mismatched lengths
					// silently drop values.
					int count = Math.Min(pointIndices.Length, values.Length);
					for (int i = 0; i < count; i++)
					{
						// With normalize set, the value becomes a percentage of normalizingValue,
						// for example 25 / 200 * 100 = 12.5; a zero normalizingValue yields
						// infinity or NaN.
						double newValue = normalize ? (values[i] / normalizingValue) * 100.0 : values[i];
						Matrix.SetValue(Variable, pointIndices[i], newValue, FromExperiment.No);
						Matrix.SetValue(MarkerVariable, pointIndices[i], MarkerValue, FromExperiment.Yes);
					}

					Present = true;
				}
			}
		}

		/// <summary>
		/// Sets the values on the matrix as specified in the two arrays passed in.
		/// </summary>
		/// <param name="values">The values to use directly or to divide up, as specified.</param>
		/// <param name="pointIndices">The indices of the points to be affected, corresponding to the 
		/// index of the values passed in</param>
		/// <param name="normalize">Specifies whether the values are used directly or divided by the Result normalising value.</param>
		/// <param name="normalizingValue">The Result normalising value.</param>
		public void SetData(double[] values, int[] pointIndices, bool normalize, double normalizingValue)
		{
			// Unlike AddData, there is no Matrix null check here and the current Variable and
			// MarkerValue are reused, so AddData must have set them first.
			using (Transaction t = Transaction.On(Matrix))
			{
				int count = Math.Min(pointIndices.Length, values.Length);
				for (int i = 0; i < count; i++)
				{
					double newValue = normalize ? (values[i] / normalizingValue) * 100.0 : values[i];
					Matrix.SetValue(Variable, pointIndices[i], newValue, FromExperiment.No);
					Matrix.SetValue(MarkerVariable, pointIndices[i], MarkerValue, FromExperiment.Yes);
				}

				Present = true;
			}
		}

		/// <summary>
		/// Replaces the contents in place rather than the list reference, so existing holders of
		/// NonDataVariables see the change.
		/// </summary>
		public void SetNonDataVariables(List<Guid> variables)
		{
			NonDataVariables.Clear();
			NonDataVariables.AddRange(variables);
		}

		#region Serialization

		/// <summary>
		/// IWritable.Write implementation.
		/// </summary>
		/// <param name="writer">The IWriter to write to.</param>
		/// <param name="context">Caller-supplied context.</param>
		/// <param name="entityIdToUse">Caller-supplied value to be used for the written object's EntityId.
		/// If a value is supplied, it must be unique within the current file scope.
		/// If null is supplied, then the next available EntityId from writer will be used.</param>
		/// <param name="elementKeyword">Caller-supplied string to serve as an XML element name.
		/// If null is supplied, then the system will use the of entity name instead.</param>
		/// <returns>The EntityId actually used for the written object.</returns>
		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

			return entityId;
		}

		/// <summary>
		/// ILegacyFormatReadable.Read implementation.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		/// <param name="log">Log to record log entries in.</param>
		/// <param name="o">The dictionary of read objects.</param>
		/// <returns>True if object successfully read, false otherwise.</returns>
		public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// Do pre-read, which also moves the binary reader to where fields actually being.
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

			bool result = helper.PreRead(out byte thisVersion, out _);
			if (result)
			{
				FastReadContent(reader, log, thisVersion, o);

				// Do post-read to make sure that moved to the proper position after reading
				helper.PostRead();
			}
			return result;
		}

		/// <summary>
		/// The version currently written.
		/// </summary>
		private byte Version => 2;

		// Returns the 2-byte AdditionalInputZoneData type unique id.
		private short ObjectTypeId => 12078;

		// Called by helper class to write current version of object's fields
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			writer.WriteField(entityId, Fields.Present, Present);
			writer.WriteField(entityId, Fields.VariableId, Variable);
			writer.WriteField(entityId, Fields.MarkerVariableId, MarkerVariable);
			writer.WriteField(entityId, Fields.MarkerValue, MarkerValue);
			// The count is written before the list, and FastReadContent reads it back before the
			// Guids.
			writer.WriteField(entityId, Fields.CountInt32, NonDataVariables.Count);
			// A fresh random key is used for the external data on every write.
			writer.WriteExternalDataField(entityId, Fields.NonDataVariables, Guid.NewGuid().ToString("n"), NonDataVariables,
				(List<Guid> s, BinaryWriter w) =>
				{
					foreach (Guid item in s)
					{
						// Each Guid takes 16 bytes, matching the ReadBytes(16) calls in
						// FastReadContent.
						w.Write(item.ToByteArray());
					}
				});
		}

		// Called by helper class to read content where version required is the same as current version.
		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			// The matrix reference is not stored, so the caller must set Matrix again after
			// reading before RemoveData or AddData can act.
			Matrix = null;   // Can't read this but needed in calling code.
			Present = reader.ReadBoolean();
			Variable = new Guid(reader.ReadBytes(16));
			MarkerVariable = new Guid(reader.ReadBytes(16));
			MarkerValue = reader.ReadInt32();
			// The list is cleared for every version, so a version 1 file leaves it empty.
			NonDataVariables.Clear();
			// Version 1 did not save this list.
			if (thisVersion >= 2)
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					NonDataVariables.Add(new Guid(reader.ReadBytes(16)));
				}
			}
		}
		#endregion
	}
}
