using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// Data class for an intelligent analysis calculation that checks that a value is either inside or outside a certain range.
	/// </summary>
	internal class AnalysisPassFailResult : IWritable, ILegacyFormatReadable
	{
		// All the variables are for a Pass/Fail calculation that has either Pass or Fail, but not both.

		/// <summary>
		/// Whether to display the those PassedText if the calculation passes
		/// </summary>
		public bool Passed { get; private set; }
		/// <summary>
		/// The item to check (numerical calculated Scalar or static Analysis Parameter).
		/// </summary>
		public IAnalysisParameterBase Parameter { get; private set; }
		/// <summary>
		/// The specification to compare with.
		/// </summary>
		public AnalysisPassFailDefinition Definition { get; private set; }
		/// <summary>
		/// The text to display if the parameter passes the test.
		/// </summary>
		public string PassedText { get; private set; }
		/// <summary>
		/// The value calculated for Parameter, for debugging purposes.
		/// </summary>
		public double Value { get; private set; }
		/// <summary>
		/// Constructor from parameters - there is no default constructor.
		/// </summary>
		/// <param name="passed">Whether to display the passedText if the calculation passes</param>
		/// <param name="scalar">The item to check (numerical calculated Scalar or static Analysis Parameter).</param>
		/// <param name="definition">The specification to compare with.</param>
		/// <param name="passedText">The text to display if the parameter passes the test.</param>
		/// <param name="value">The value of Parameter</param>
		public AnalysisPassFailResult(bool passed, IAnalysisParameterBase scalar, AnalysisPassFailDefinition definition, string passedText, double value)
		{
			// The checks run before any property is set.
			CheckParameter.ForNull(scalar);
			CheckParameter.ForNull(definition);
			CheckParameter.ForNullOrEmpty(passedText);
			Value = value;

			Passed = passed;
			Parameter = scalar;
			Definition = definition;
			PassedText = passedText;
			Value = value;
		}

		#region ILegacyFormatReadable

		/// <summary>
		/// Fast Serialization read constructor.
		/// </summary>
		/// <param name="reader">Passed to Read() method</param>
		/// <param name="log">Passed to Read() method</param>
		/// <param name="context">Passed to Read() method</param>
		public AnalysisPassFailResult(BinaryReader reader, IFastSerializationLog log, object context)
		{
			// Any PreRead failure is reported by throwing, so no partly unset object is returned.
			if (!Read(reader, log, context))
			{
				throw new InvalidDataException("AnalysisPassFailResult could not be read.");
			}
		}

		#endregion

		#region ILegacyFormatWritable

		// Serialized objectTypeId for this object. 

		// Caution: Changing this number will make older files unreadable.

		private const short _objectTypeId = 12089;

		// Serialized version for this object. This allows older files to be read.
		// If a new field is required, increase the version by one, and modify
		// the Read() method to do the right thing, including reading the version number.
		// Also update the FastSerializationReadHelper constructor and KnownFileObjects class
		// with the new version number. 

		private const int _version = 1;
		/// <summary>
		/// These numbers are written to files, so existing members must never be renumbered.
		/// </summary>
		private enum ParameterType
		{
			AnalysisCalculatedParameter = 1,
			AnalysisParameter = 2,
		}

		// Implement IWritable.Write()
		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			// Most objects use this in their Write() methods.
			// Takes care of writing object type id and version and object header, and then calls the FastWriteContent
			// method below. To work, the type id and version number much match what is sent to the FastSerializationReadHelper2
			// in the Read() method below.
			FastSerializationWriteHelperV2.Write(writer, entityId, _objectTypeId, _version, FastWriteContent, context);

			return entityId;
		}

		// Delegate passed to FastSerializationWriteHelper2.Write in the Write() object above, to format a data object for writing.
		// When file is read in, the corresponding FastReadContent() is what actually reads data into the object.
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			writer.WriteField(entityId, Fields.AnalysisPassFailResultValue, Value);
			writer.WriteField(entityId, Fields.AnalysisPassFailResultPassed, Passed);
			// The type tag is written before the parameter itself so FastReadContent knows which
			// class to construct before reading it.
			switch (Parameter)
			{
				case AnalysisCalculatedParameter param:
					writer.WriteEnumField(entityId, Fields.AnalysisPassFailResultParameterType, typeof(ParameterType), typeof(AnalsisPassFailResultParameterType), (short)ParameterType.AnalysisCalculatedParameter);
					break;
				case AnalysisParameter param:
					writer.WriteEnumField(entityId, Fields.AnalysisPassFailResultParameterType, typeof(ParameterType), typeof(AnalsisPassFailResultParameterType), (short)ParameterType.AnalysisParameter);
					break;
				default:
					throw new System.NotSupportedException("Parameter type not supported");
			}
			// The nested parameter and definition are written as their own entities, and only
			// their ids are stored as fields of this object.
			EntityId? parameterEntityId = ((IWritable)Parameter).Write(writer, context);
			writer.WriteField(entityId, Fields.AnalysisPassFailResultParameter, parameterEntityId);
			EntityId? definitionEntityId = Definition.Write(writer, context);
			writer.WriteField(entityId, Fields.AnalysisPassFailResultDefinition, definitionEntityId);
			writer.WriteField(entityId, Fields.AnalysisPassFailResultPassedText, PassedText);

		}

		// Implement ILegacyFormatReadable.Read()
		public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
		{
			// 1. Pre-read: move to next object start by reading binary reader past current object header (type, version, etc.) so reader
			// will be positioned to start reading actual fields. More importantly, the FastSerializationReadHelper object will be set up with
			// the version of this object that was saved by Write() above, so that we read the fields properly in FastReadContent(), below.
			//
			// IMPORTANT: The _objectTypeId and _version must match what is passed in to FastSerializationWriteHelper2 in Write() above!

			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(_objectTypeId, _version, reader, log, this);
			// The stored version is not used, because only version 1 exists; reading a later
			// layout would need it.
			bool preReadSucceeded = helper.PreRead(out byte objectVersion, out int _);

			if (preReadSucceeded)
			{
				FastReadContent(reader, log, context);
				helper.PostRead();
			}

			return preReadSucceeded;
		}

		// Called by Read(). Does the actual reading of fields, versions must match current Write() and Read().
		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object context)
		{
			Value = reader.ReadDouble();
			Passed = reader.ReadBoolean();
			// The type is read as a 16-bit value, matching the short written by WriteEnumField.
			int parameterTypeInt = reader.ReadInt16();
			if ((ParameterType)parameterTypeInt == ParameterType.AnalysisCalculatedParameter)
			{
				// Any tag other than 1 is read as an AnalysisParameter.
				Parameter = new AnalysisCalculatedParameter();
			}
			else
			{
				Parameter = new AnalysisParameter();
			}
			((ILegacyFormatReadable)Parameter).Read(reader, log, context);
			Definition = new AnalysisPassFailDefinition();
			Definition.Read(reader, log, context);
			PassedText = reader.ReadString();
		}
		#endregion
	}
}
