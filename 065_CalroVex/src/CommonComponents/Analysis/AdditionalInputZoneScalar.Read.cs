using System;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// Mechanism by which results from an intelligent analysis can be brought into the current analysis
	/// </summary>
	public class AdditionalInputZoneScalar : IWritable, ILegacyFormatReadable
	{
		/// <summary>
		/// True if the selected input scalar has been added to the matrix.
		/// </summary>
		public bool Present { get; set; }

		/// <summary>
		/// True if the selected input scalar is awaiting another trigger before being added to the matrix specification.
		/// </summary>
		public bool Registered { get; set; }

		/// <summary>
		/// Reference to the results matrix in the current analysis that will receive the additional data.
		/// </summary>
		public ResultsMatrix Matrix { get; set; }

		/// <summary>
		/// If the input scalars has been added to the matrix, this holds the ScalarId and the value to be added.
		/// </summary>
		public Guid ScalarId { get; set; }

		/// <summary>
		/// If the input scalars has been added to the matrix, this holds the ScalarId and the value to be added.
		/// </summary>
		public double Value { get; set; }

		/// <summary>
		/// Checks through the files in the matrix. If associated scalar is present in any, it sets the value to NaN.
		/// </summary>
		public void RemoveData()
		{
			if (Matrix != null)
			{
				if (Present)
				{
					using (Transaction t = Transaction.On(Matrix))
					{
						// The scalar is reset in every entry of the zone's results file, not only
						// the one it was added to.
						IResultsFile rFile = Matrix.Zone.File;

						if (rFile != null)
						{
							for (int r = 0; r < rFile.Count; r++)
							{
								// Entries without the scalar are skipped, so no entry gets it
								// added just to be cleared.
								if (rFile[r].ScalarPool.ContainsScalar(ScalarId))
								{
									rFile[r].ScalarPool[ScalarId].SetValue(double.NaN);
								}
							}
						}

						Present = false;
						Registered = false;
					}
				}
			}
		}

		/// <summary>
		/// Marks the Scalar as selected but does not add it to the Matrix. AddData() must be called later.
		/// </summary>
		/// <param name="scalarId">The Guid of the ScalarDefinition tp add</param>
		/// <param name="value">The value from the source curve for setting into the target data curve.</param>
		public void RegisterData(Guid scalarId, double value)
		{
			// With no Matrix the call does nothing, so AddData later does nothing as well.
			if (Matrix != null)
			{
				ScalarId = scalarId;
				Value = value;

				Registered = true;
			}
		}

		/// <summary>
		/// Adds the data as previouslu stored in Value into the scalar specified by ScalarId in all results files.
		/// </summary>
		public void AddData()
		{
			if (Matrix != null)
			{
				// Only data that has been registered is applied; calling AddData twice without
				// registering again is a no-op.
				if (Registered)
				{
					using (Transaction t = Transaction.On(Matrix))
					{
						IResultsFile rFile = Matrix.Zone.File;

						if (rFile != null)
						{
							for (int r = 0; r < rFile.Count; r++)
							{
								// There is no ContainsScalar check here, unlike RemoveData, so
								// every entry is assumed to hold ScalarId.
								rFile[r].ScalarPool[ScalarId].SetValue(Value);
							}
						}

						Present = true;
						Registered = false;
					}
				}
			}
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
		private byte Version => 1;

		// Returns the 2-byte AdditionalInputZoneScalar type unique id.
		private short ObjectTypeId => 12078;

		// Called by helper class to write current version of object's fields
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			writer.WriteField(entityId, Fields.Present, Present);
			writer.WriteField(entityId, Fields.Registered, Registered);
			writer.WriteField(entityId, Fields.ScalarId, ScalarId);
			writer.WriteField(entityId, Fields.DoubleValue, Value);
		}

		// Called by helper class to read content where version required is the same as current version.
		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			// The matrix reference is not stored and must be set again by the caller.
			Matrix = null;   // Can't read this but needed in calling code.
			Present = reader.ReadBoolean();
			Registered = reader.ReadBoolean();
			ScalarId = new Guid(reader.ReadBytes(16));
			Value = reader.ReadDouble();
		}
		#endregion
	}
}
