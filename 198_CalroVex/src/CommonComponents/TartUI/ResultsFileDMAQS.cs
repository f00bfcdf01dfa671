/*
 * Stores the parameters of a Q-series result as one flat string list in the scalar pool, with
 * names at even indexes and values at odd ones. Pair-building methods read this list back as
 * name/value entries for parameter listings. Binary reading and writing wrap the base class's
 * content in this class's own object type id and version. Cloning builds a fresh instance and
 * copies data into it. Public members take the lock on Key.
 */
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartInstrDefinitions = CalroVex.CommonComponents.InstrumentAresG2.TartInstrDefinitions;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
	public class ResultsFileDMAQS : ResultsFile
	{
		/// <summary>
		/// Loads the shared instrument definitions before the instrument type is set in
		/// CreateDefault.
		/// </summary>
		public ResultsFileDMAQS() : base(isThermalFile: false, isFromNativeFileFormat: false)
		{
			TartInstrDefinitions.Instance.EnsureLoaded();
			CreateDefault();
		}

		public override bool IsFromQSeriesInstrument { get; } = true;

		public bool ContainsQSParameters
		{
			get
			{
				lock (Key)
				{
					return ScalarPool.ContainsScalar(ScalarIds.QSParameters);
				}
			}
		}

		/// <summary>
		/// Returns a new list on each call, or an empty list when no parameters were stored.
		/// </summary>
		public List<string> QSParameters
		{
			get
			{
				lock (Key)
				{
					List<string> parameters = new List<string>();

					if (ContainsQSParameters)
					{
						int length = ((ValueList)ScalarPool[ScalarIds.QSParameters]).Count;
						
						for (int i = 0; i < length; i++)
						{
							parameters.Add(((ValueList)ScalarPool[ScalarIds.QSParameters]).GetString(i));
						}
					}

					return parameters;
				}
			}
		}

		/// <summary>
		/// Builds one entry per name/value pair. For example, four stored strings give two entries,
		/// and an odd trailing string is dropped by the integer halving.
		/// </summary>
		public IParameterInformationList GetQSParametersAsPairs(ParameterInformationExportMode exportModes)
		{
			lock (Key)
			{
				ParameterInformationList lst = new ParameterInformationList(exportModes);
				List<string> arr = QSParameters;

				if (arr != null)
				{
					int count2 = arr.Count / 2;

					for (int i = 0; i < count2; i++)
					{
						// The value at the odd index goes first and the name at the even index
						// goes third.
						lst.Add(ParameterInformation.CreateString(
							arr[i * 2 + 1], 
							null, 
							arr[i * 2]));
					}
				}

				return lst;
			}
		}

		public override InstrumentRange InstrumentRange => InstrumentRange.TAMPA;

		public void CreateDefault()
		{
			lock (Key)
			{
				InstrumentType = InstrumentType.AresG2;
			}
		}

		/// <summary>
		/// Appends the name and then the value, so each pair stays aligned for the pair readers.
		/// </summary>
		public void AddQSParameter(string name, string value)
		{
			((ValueList)ScalarPool[ScalarIds.QSParameters]).Add(name);
			((ValueList)ScalarPool[ScalarIds.QSParameters]).Add(value);
		}

		/// <summary>
		/// Lists only the stored parameter pairs; the document and the excluded sections are not
		/// used.
		/// </summary>
		public override IParameterInformationList GetListOfParameters(IAppDoc doc, ParameterInformationExportMode exportModes

			, HashSet<ResultsParameterSection> excludedSections = null)
		{
			return this.GetQSParametersAsPairs(exportModes);
		}
		
		/// <summary>
		/// Builds the same pairs as GetQSParametersAsPairs, but takes the lock only around reading
		/// the list.
		/// </summary>
		public override IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes
			, HashSet<ResultsParameterSection> excludedSections = null)
		{
			ParameterInformationList list = new ParameterInformationList(exportModes);
			lock (Key)
			{
				List<string> Par = QSParameters;

				if (Par != null)
				{
					int count2 = Par.Count / 2;
					for (int i = 0; i < count2; i++)
					{
						list.Add(
							ParameterInformation.CreateString(
							Par[i * 2 + 1]
							, null
							, Par[i * 2]
							));

					}
				}
			}
			return list;
		}

		public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
		{
			return new ResultsMatrixCalculatorRheologyGeneral(matrix);
		}
		
		/// <summary>
		/// The factory picks the geometry class from the object type id, then that geometry reads
		/// its own legacy data.
		/// </summary>
		protected override IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
		{
			IGeometry tmpGeom = new GeometryAresG2Factory().Create(objectTypeId);
			((ILegacyFormatReadable)tmpGeom).Read(reader, log, o);

			return tmpGeom;
		}

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (Key)
			{
				FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				// If PreRead fails, no content is read and PostRead is skipped.
				bool returnValue = helper.PreRead(out var thisVersion, out var thisByteCount);

				if (returnValue)
				{
					// A failed content read still reaches PostRead, but Read then returns false.
					bool content = FastReadContent(reader, log, thisVersion, thisByteCount, o);

					if (!content)
					{
						returnValue = false;
					}

					helper.PostRead();
				}

				return returnValue;
			}
		}

		/// <summary>
		/// WriteObject calls FastWriteContent with the entity id, and that writes the base class's
		/// data.
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (Key)
			{
				return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
			}
		}

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			return base.Read(reader, log, o);
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}

		/// <summary>
		/// This id and Version go to both the read helper and the writer, so changing one affects
		/// reading files written with the other.
		/// </summary>
		private short ObjectTypeId => 11069;

		private byte Version => 1;

		public override object Clone()
		{
			lock (Key)
			{
				IResultsFile newResults = new ResultsFileDMAQS();
				
				newResults.CopyFrom(this);

				return newResults;
			}
		}

		/// <summary>
		/// Copies only the zones at the given indexes into a new instance.
		/// </summary>
		public override object CloneSelectedZones(List<int> zoneIndices)
		{
			lock (Key)
			{
				ResultsFileDMAQS newData = new ResultsFileDMAQS();
				newData.CopyFromSelectedZones(this, zoneIndices);

				return newData;
			}
		}
		
	}
}
