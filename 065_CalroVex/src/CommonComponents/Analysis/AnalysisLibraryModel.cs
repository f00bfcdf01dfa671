/*
 * Holds one library entry: an AnalysisModel with notes, a fixed-limits flag and its text, and an
 * optional fixed list of input variable ids, and reads and writes it in the legacy binary format.
 * Write hands FastWriteContent to a helper that adds a header with ObjectTypeId and Version. Read
 * checks that header and passes the file's version to FastReadContent, which reads the fields in
 * the same order and skips those newer than the file. The entry's name lives on the wrapped model,
 * not in a field here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisLibraryModel : IWritable, ILegacyFormatReadable
	{
		#region Fields

		private string _notes;
		private bool _fixedLimits;
		private bool _fixedVariables;
		private string _fixedLimitsDescription;
		private AnalysisModel _model;
		private List<Guid> _variables = new List<Guid>();

        #endregion Fields

        #region Constructors & Destructors

        public AnalysisLibraryModel(BinaryReader reader, out bool ok)
		{
			CheckParameter.ForNull(reader);
			// ok is false when the header or content could not be read, and the manager drops the
			// object then.
			ok = Read(reader, null, null);
		}

		public AnalysisLibraryModel(string name, string notes, bool fixedLimits, string fixedLimitsDescription, bool fixedVariables, List<Guid> variables, AnalysisModel model)
		{
			CheckParameter.ForNull(model);
			_notes = notes;
			_fixedLimits = fixedLimits;
			_fixedVariables = fixedVariables;
			// The given ids are copied into this entry's own list; null leaves it empty.
			if (variables != null)
			{
				_variables.AddRange(variables);
			}

			_model = model;
			_fixedLimitsDescription = fixedLimitsDescription;
			// Setting Name renames the given model itself.
			Name = name;
		}

		#endregion Constructors & Destructors

		#region Properties

		public bool FixedLimits
		{
			get { return _fixedLimits; }
			set { _fixedLimits = value; }
		}

		public string FixedLimitsDescription
		{
			get { return _fixedLimitsDescription; }
			set { _fixedLimitsDescription = value; }
		}

		public bool FixedVariables
		{
			get { return _fixedVariables; }
			set { _fixedVariables = value; }
		}

		public List<Guid> Variables
		{
			get { return _variables; }
		}

		public string Name
		{
			get { return _model.Name; }
			set { _model.Name = value; }
		}

		public string Notes
		{
			get { return _notes; }
			set { _notes = value; }
		}

		public AnalysisModel Model
		{
			get { return _model; }
		}

		#endregion Properties

		#region IWritable Members

		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

			return entityId;
		}

		#endregion

		#region ILegacyFormatReadable Members

		public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 h = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte thisVersion;
			int entityId;
			// PostRead runs only after the header was accepted.
			bool returnValue = h.PreRead(out thisVersion, out entityId);
			if (returnValue)
			{
				returnValue = FastReadContent(reader, log, thisVersion, o);
				h.PostRead();
			}
			return returnValue;
		}

		#endregion

		#region Private Methods

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			// Order must match FastReadContent: name, notes, fixed limits, model, description,
			// fixed variables, count, then the ids.
			writer.WriteField(entityId, Fields.Name, Name, TargetFormatFlags.Legacy);
			writer.WriteField(entityId, Fields.Notes, _notes, TargetFormatFlags.Legacy);
			writer.WriteField(entityId, Fields.FixedLimits, _fixedLimits, TargetFormatFlags.Legacy);

			AnalysisManager.Instance.WriteModel(_model, writer, entityId, context);

			writer.WriteField(entityId, Fields.FixedLimitsDescription, _fixedLimitsDescription, TargetFormatFlags.Legacy);

			writer.WriteField(entityId, Fields.FixedVariables, _fixedVariables, TargetFormatFlags.Legacy);
			writer.WriteField(entityId, Fields.CountInt32, _variables.Count, TargetFormatFlags.Legacy);
			writer.WriteExternalDataField<Field<IImmutableValueTypeList<Guid>>, List<Guid>>(entityId, Fields.VariableIds, Guid.NewGuid().ToString("n"), _variables,
				delegate(List<Guid> s, BinaryWriter w)
				{
					foreach (Guid guid in s)
					{
						// Each id is written as 16 raw bytes, which FastReadContent reads back
						// with ReadBytes(16).
						w.Write(guid.ToByteArray());
					}
				}, TargetFormatFlags.Legacy);
		}

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			string name = reader.ReadString();
			_notes = reader.ReadString();
			_fixedLimits = reader.ReadBoolean();

			// The model read here replaces _model, so the name read first is applied to it at the
			// end.
			_model = AnalysisManager.Instance.ReadModel(reader, log, o);
			if (thisVersion > 1)
				FixedLimitsDescription = reader.ReadString();
			_fixedVariables = false;
			// Files of version 2 or lower keep fixedVariables false and the empty id list.
			if (thisVersion > 2)
			{
				_fixedVariables = reader.ReadBoolean();
				_variables = new List<Guid>();
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					_variables.Add(new Guid(reader.ReadBytes(16)));
				}
			}

			if (_model != null)
			{
				_model.Name = name;
			}

			// A null model makes the whole read fail.
			return _model != null;
		}

		/// <summary>
		/// Written into each file, and reads accept the description only above 1 and the variable
		/// fields only above 2. A new field needs a higher value and a matching check.
		/// </summary>
		private byte Version => 3;

		private short ObjectTypeId => 12077;

		#endregion
	}
}
