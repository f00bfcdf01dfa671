/*
 * Stores a map's parallel stiffness and damping lists and slot number, and turns the map into
 * serialized fields, back from a binary stream, into display text, or into a copy of another map.
 * Write hands FastWriteContent to Functions.WriteObject with the type id and version. Read lets a
 * helper check the header first and only then calls FastReadContent. FastReadContent reads the
 * scalar fields in the order FastWriteContent writes them, then a count followed by interleaved
 * point pairs fed through AppendValues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	partial class OscillatoryMap
	{

		/// <summary>
		/// Parallel lists: entry i of each is the stiffness and damping of one point, kept aligned
		/// because AppendValues adds to both together.
		/// </summary>
		private List<double> _stiffnessValues = new List<double>();
		private List<double> _dampingValues = new List<double>();

		#region Fast Serialization

		private int _slotNumber;

		/// <summary>
		/// Type id passed both to the read helper and to Functions.WriteObject, so reading and
		/// writing tag the object the same way.
		/// </summary>
		public short ObjectTypeId
		{
			get { return 10784; }
		}

		public void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			// The enum is written as its int value together with both enum types, and marked for
			// both the EAV data set and the Tri format.
			writer.WriteEnumField(
				entityId,
				Fields.OscillatoryMapTestType,
				typeof(MapTestType),
				typeof(OscillatoryMapTestType),
				(int)_testType,
				TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);

			writer.WriteField(
				entityId, Fields.ConstantValue, _constantValue, TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);

			writer.WriteField(
				entityId, Fields.StartValue, _startValue, TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);

			writer.WriteField(
				entityId, Fields.EndValue, _endValue, TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);

			writer.WriteField(
				entityId, Fields.NumberOfPoints, _numberOfPoints, TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);

			writer.WriteField(
				entityId, Fields.SlotNumber, _slotNumber, TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);

			// To reduce complexity we'll write the stiffness and damping values as two serparate sets.
			var stiffArray = _stiffnessValues;
			var dampArray = _dampingValues;

			int count = stiffArray.Count;

			// The point count goes to the legacy format only; the EAV form instead links each
			// point entity back to this one below.
			writer.WriteLegacyFormatOnly(count);
			for (int i = 0; i < count; i++)
			{
				// Each point gets its own entity carrying its stiffness and damping;
				// PositionInParent, written for the EAV data set only, holds the index i so the
				// point order can be recovered.
				EntityId newId = writer.GetNextEntityId();

				writer.WriteField(newId, Fields.StiffnessValue, stiffArray[i], TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);

				writer.WriteField(newId, Fields.DampingValue, dampArray[i], TargetFormatFlags.EAVDataSet | TargetFormatFlags.Tri);
				writer.WriteField(newId, Fields.PositionInParent, i, TargetFormatFlags.EAVDataSet);

				// Links the point entity to this map's entity, one link per point, so a map with
				// three points gets three OscillatoryMapEntity fields.
				writer.WriteField(entityId, Fields.OscillatoryMapEntity, newId);
			}
		}

		public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			// Fields are assigned directly, so the minimum-of-1 check in the NumberOfPoints setter
			// does not run here.
			_testType = (MapTestType)reader.ReadInt32();
			_constantValue = reader.ReadDouble();
			_startValue = reader.ReadDouble();
			_endValue = reader.ReadDouble();
			_numberOfPoints = reader.ReadInt32();
			_slotNumber = reader.ReadInt32();

			// Add the values from the array to the list.
			int arrayLength = reader.ReadInt32();

			// Clearing first means reading into an existing map replaces its points rather than
			// appending to them.
			_stiffnessValues.Clear();
			_dampingValues.Clear();

			for (int i = 0; i < arrayLength; i++)
			{
				// Each point is stored as a stiffness followed by its damping, so an arrayLength
				// of 2 means four doubles.
				double stiffness = reader.ReadDouble();
				double damping = reader.ReadDouble();

				AppendValues(stiffness, damping);
			}

			return true;
		}

		public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte version;
			int byteCount;
			// PreRead supplies the stored version and byte count; when it fails, the content is
			// left unread and false is returned.
			bool goodSoFar = helper.PreRead(out version, out byteCount);
			if (goodSoFar)
			{
				FastReadContent(reader, log, version, byteCount, o);
				helper.PostRead();
			}
			return goodSoFar;
		}

		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
			Keyword elementKeyword = null)
		{
			return Functions.WriteObject(writer,
				context,
				entityIdToUse,
				ObjectTypeId,
				Version,
				FastWriteContent);
		}

		public byte Version
		{
			// Written with every object and handed to the read helper on read.
			get { return 1; }
		}
		#endregion

		public override string ToString()
		{
			string format;
			IVariableDisplay constantVar;
			string constantVal, constantUnits;
			IVariableDisplay changingVar;
			string startVal, endVal, changingUnits;

			IVariablePreferences varPrefs = ApplicationHelper.VariablePreferences;

			// Constant amplitude holds displacement fixed and sweeps frequency; any other test
			// type, Undefined included, is shown as constant frequency with a swept displacement.
			if (_testType == MapTestType.ConstantAmplitude)
			{
				format = Resources.OscMapConstantAmplitude;
				constantVar = ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.OscMapStartDisplacement); 
				constantVal = constantVar.Format(_constantValue, varPrefs);
				constantUnits = constantVar.GetCurrentUnits(varPrefs);

				changingVar = ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.OscMapStartFrequency);
				startVal = changingVar.Format(_startValue, varPrefs);
				endVal = changingVar.Format(_endValue, varPrefs);
				changingUnits = changingVar.GetCurrentUnits(varPrefs);
			}
			else
			{
				format = Resources.OscMapConstantFrequency;
				constantVar = ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.OscMapStartFrequency);
				constantVal = constantVar.Format(_constantValue, varPrefs);
				constantUnits = constantVar.GetCurrentUnits(varPrefs);

				changingVar = ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.OscMapStartDisplacement);
				startVal = changingVar.Format(_startValue, varPrefs);
				endVal = changingVar.Format(_endValue, varPrefs);
				changingUnits = changingVar.GetCurrentUnits(varPrefs);
			}

			// Arguments fill the resource format as {0} constant value, {1} its units, {2} start,
			// {3} end, {4} swept units and {5} number of points, all in the current culture.
			return string.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				format,
				constantVal, constantUnits,
				startVal, endVal, changingUnits,
				_numberOfPoints.ToString(System.Globalization.CultureInfo.CurrentCulture));

		}

		#region IDeepCopyableFrom Members

		/// <summary>
		/// Make a copy of this object's data.
		/// </summary>
		/// <param name="o">The object to copy.</param>
		public void CopyFrom(object o)
		{
			// A non-OscillatoryMap argument gives null here, which is handed to
			// CheckParameter.ForAsFailure before the null guard skips the copy.
			OscillatoryMap readOnlyValue = o as OscillatoryMap;
			CheckParameter.ForAsFailure(readOnlyValue);

			if (readOnlyValue != null)
			{
				_testType = readOnlyValue.TestType;
				_constantValue = readOnlyValue.ConstantValue;
				_startValue = readOnlyValue.StartValue;
				_endValue = readOnlyValue.EndValue;
				_numberOfPoints = readOnlyValue.NumberOfPoints;
				_slotNumber = readOnlyValue.SlotNumber;

				// New lists are built from a copied array so this map never shares its point lists
				// with the source; the one array serves both copies.
				var tempStorageArray = new double[readOnlyValue._stiffnessValues.Count];

				readOnlyValue._stiffnessValues.CopyTo(tempStorageArray);
				_stiffnessValues = new List<double>(tempStorageArray);

				readOnlyValue._dampingValues.CopyTo(tempStorageArray);
				_dampingValues = new List<double>(tempStorageArray);
			}
		}

		#endregion IDeepCopyableFrom Members
	}
}
