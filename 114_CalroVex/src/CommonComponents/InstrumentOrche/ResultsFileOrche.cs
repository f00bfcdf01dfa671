using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.EAVDataFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using System.Collections.Generic;
using Immutable2;
using System.Text;

namespace CalroVex.CommonComponents.InstrumentOrche
{

	/// <summary>
	/// Result file built from an Orchestrator import or read back from the native format; it also
	/// supplies the matrix calculator for its zones.
	/// </summary>
	public class ResultsFileOrche : ResultsFile, IResultsMatrixCalculatorFactory
	{
		// Loader used to report load progress.
		readonly private ResultsFileOrcheFactory theLoader;

		/// <summary>
		/// Number of Int32 values in the import header; also reused as the progress percentage
		/// reported once loading starts.
		/// </summary>
		private const Int32 headerSize = 10;
		/// <summary>
		/// Number of geometry parameters read as singles; also reused as the final 100 percent
		/// progress value.
		/// </summary>
		private const Int32 paramSize = 100;
		/// <summary>
		/// Raw values whose magnitude is at or above this threshold are stored as NaN rather than scaled.
		/// </summary>
		private const float orcheNANStart = 1.1E+37f;

		/// <summary>
		/// Points per zone from the import header; zero means no split is pending.
		/// </summary>
		private Int32 ppz;

		public ResultsFileOrche() : base(false, false)
		{
			OrcheInstrDefinitions.Instance.EnsureLoaded();
		}

		// called from ResultsFileOrcheFactory
		public ResultsFileOrche(string fileName,
								ResultsFileOrcheFactory loader) : base(false, false)
		{
			// theLoader must be set before LoadFile, because the import reports progress through
			// it.
			OrcheInstrDefinitions.Instance.EnsureLoaded();
			theLoader = loader;
			InstrumentType = InstrumentType.Orche;
			Sample = new Sample();
			Sample.Operator = "Orchestrator";
			Sample.Notes = "Results imported from Orchestrator";
			OrcheProxy.Instance.LoadFile(fileName, this);
			theLoader.UpdateProgress(headerSize);
		}

		// File version 1 format
		// The geometry is not read through the general serializer, because that would use the
		// class's version rather than the geometry's version. A special Orche function
		// is used to read the geometry instead.

		// Called via LoadGeometry in ResultsFile.Read
		protected override IGeometry LoadGeometry(short objectTypeId,
					BinaryReader reader, IFastSerializationLog log,
					Object o)
		{
			IGeometry geomtry = new OrcheGeometryFactory().Create(objectTypeId);
			ILegacyFormatReadable lf = (ILegacyFormatReadable)geomtry;
			lf.Read(reader, log, o);
			return geomtry;
		}

		// called from Read in ResultsFile
		protected override void LoadProcedure(short objectTypeId, BinaryReader reader,
					IFastSerializationLog log, Object o)
		{
			CreateDefaultProcedure();
			((ILegacyFormatReadable)Procedure).Read(reader, log, o);
		}

		// called from Read in ResultsFile; the options are consumed and discarded
		protected override void LoadOptions(short objectTypeId, BinaryReader reader,
					IFastSerializationLog log, Object o)
		{
			nullRead(objectTypeId, reader, log, o);
		}

		// a null loader that just consumes data from the stream
		private void nullRead(short objectTypeId, BinaryReader reader,
					IFastSerializationLog log, Object o)
		{
			// Consumes one serialized block without interpreting it: an Int16, a byte, a
			// length-prefixed payload, then a trailing Int16. The field order must match the
			// stream or later reads go out of step.
			reader.ReadInt16();
			reader.ReadByte();
			Int32 count = reader.ReadInt32();
			reader.ReadBytes(count);
			reader.ReadInt16();
		}

		// API to read the temporary file and transform the output into a ResultsFileOrche.

		public bool ParseOrcheImport(String fileName)
		{
			theLoader.UpdateProgress(20);
			// The stream is read strictly in order: header, geometry parameters, operator, notes,
			// geometry note, an unused string, variable ids, then one column of npts singles per
			// variable.
			using (FileStream inFile = new FileStream(fileName, FileMode.Open))
			using (BinaryReader binReader = new BinaryReader(inFile, Encoding.Unicode))
			using (Transaction.On(this))
			{
				// header data
				Int32[] headVec = new Int32[headerSize];
				for (Int32 i = 0; i < headerSize; i++)
					headVec[i] = binReader.ReadInt32();
				Int32 npts = headVec[3];
				Int32 nPP = headVec[4];
				Int32 iProc = headVec[5];
				Int32 iGeom = headVec[6];
				ppz = headVec[7];

				// Order of these blocks is important, I/O state depends on it.
				// Also correct order needed for proper name assignment.
				ProcedureType procType;
				Int32 rampType;
				OrcheTestDict.GetProcRampType(iProc, iGeom, out procType, out rampType);
				// The single zone is created first and named with suffix 1; SplitZones later
				// numbers the other zones from 2.
				IResultsZone rz = AddZone(procType, false, false, false, false);
				(rz as IResultsZoneMain).RampType = rampType;
				(rz as IResultsZoneMain).Name = String.Format("{0} - {1}", ProcedureFactoryGeneral
						.GetSubTypeNameStatic(procType, rampType), 1);

				float[] gparm = new float[paramSize];
				for (Int32 i = 0; i < paramSize; i++)
					gparm[i] = binReader.ReadSingle();

				Int32 len = binReader.ReadInt32();
				Char[] chars = binReader.ReadChars(len);
				string opr = new string(chars);
				// Strings of two characters or fewer leave the default operator in place.
				if (opr.Length > 2)
				{
					if (Sample != null)
						Sample.Operator = opr;
				}
	      
				len = binReader.ReadInt32();
				chars = binReader.ReadChars(len);					
				string notes = new string(chars);
				if (notes.Length > 2)
				{
					if (Sample != null)
						Sample.Notes = notes;
				}
	      
				len = binReader.ReadInt32();
				chars = binReader.ReadChars(len);
				string geNote = new string(chars);
	
				SetGeometry(OrcheGeometryFactory.BuildOrcheGeom(iGeom, gparm));
				Geometry.Notes = geNote;

				// This string is read only to advance the stream; its contents are not used.
				len = binReader.ReadInt32();
				chars = binReader.ReadChars(len);
				
				// Variable ids
				Int32[] variableIDs = new Int32[nPP];
				for (Int32 i = 0; i < nPP; i++ )
					variableIDs[i] = binReader.ReadInt32();

				// Variable data
				Int32 dataIncr = checked(npts * 4);

				// generate a set of the variableIds we have corresponding orchevarids for
				// This is the set of data we can pull from the matrix file correctly
				Dictionary<Int32, Guid> exptdSet = new Dictionary<Int32,Guid>();
				for (Int32 i = 0; i < nPP; i++)
				{
					// A repeated id is set to 0 so that only its first column is stored; this
					// assumes 0 never maps to a known variable.
					if (exptdSet.ContainsKey(variableIDs[i]))
						variableIDs[i] = 0;	// this forces it to forever be skipped.
					else
					{
						Guid gId = OrcheVarDict.FindVarId(variableIDs[i], procType);
						if (gId != Guid.Empty)
						{
							// resultsMatrix capacity will be increased based on the pointCount independently derived below
							(rz as IResultsZoneMain).Matrix.AddVariable(gId);
							exptdSet.Add(variableIDs[i], gId);
						}
					}
				}
				(rz as IResultsZoneMain).Matrix.PointCount = npts;
				(rz as IResultsZoneMain).Matrix.Capacity = npts;

				// Allocate a data column. We'll use single precision to read in the orche data,
				// converting to double on the way in.
				Double[] dataCol = new Double[npts];
				Int32 iVar = 0;
				// iVar advances only for stored columns, so matrix indices follow the order of
				// AddVariable above. Every column is still read so the stream stays aligned.
				for (Int32 iSrc = 0; iSrc < nPP; iSrc++)
				{
					byte[] varRaw = binReader.ReadBytes(dataIncr);
					// A short read means the file is truncated; failing here prevents reading past
					// the data that actually arrived.
					if (varRaw.Length < dataIncr)
						throw new EndOfStreamException();
					if (exptdSet.ContainsKey(variableIDs[iSrc]))	// Missing means ignore it
					{
						Double tconv = OrcheVarDict.FindScaleFac(variableIDs[iSrc], procType);
						// varRaw contains Single data, which is aliased directly as floats.
						unsafe	// must enable /unsafe compiler option
						{
							fixed (byte* pFS = varRaw)
							{
								float* pF = (float*)pFS;
								for (Int32 i = 0; i < npts; i++)
								{
									// On older Orche, we saw -1.1e+37 values in real data. The proper
									// value should be NaN to be consistent with Ares V4 and Chinook
									dataCol[i] = Math.Abs(pF[i]) >= orcheNANStart ? Double.NaN : pF[i] * tconv;
								}
								(rz as IResultsZoneMain).Matrix.SetValues(iVar++, 0, npts, dataCol,
																FromExperiment.Yes);
							}
						}
					}
				}
			}
			theLoader.UpdateProgress(paramSize);
			return true;
		}

		// Called from ResultsFileOrcheFactory.LoadResultsFile.
		// Not quite a post read operation since it's also called during orche import.
		internal bool SplitZones()
		{
			// Returns false when no split is pending. ppz is cleared afterwards, so a second call
			// does nothing.
			if (ppz != 0)
			{
				Int32 dcount = (this[0] as IResultsZoneMain).Matrix.PointCount;
				if (dcount > ppz)
				{
					using (Transaction.On(this))
					{
						// Example: dcount 2500 and ppz 1000 give 3 zones holding 1000, 1000 and
						// 500 points.
						Int32 znCount = (dcount + ppz - 1) / ppz;	// includes the partial part
						IResultsZone progRZ = this[0];
						ResultsMatrix progCol = (progRZ as IResultsZoneMain).Matrix;
						List<Guid> varIds = progCol.GetVariables();

						for (Int32 i = 1; i < znCount; i++)	// 0 done
						{
							IResultsZone newRZ = AddZone((progRZ as IResultsZoneMain).ProcedureType, false, false,
													 false, false);
							(newRZ as IResultsZoneMain).RampType = (progRZ as IResultsZoneMain).RampType;
							(newRZ as IResultsZoneMain).Name = String.Format("{0} - {1}", ProcedureFactoryGeneral
												.GetSubTypeNameStatic((progRZ as IResultsZoneMain).ProcedureType,
												(progRZ as IResultsZoneMain).RampType), i + 1);

							ResultsMatrix newCol = (newRZ as IResultsZoneMain).Matrix;
							newCol.CopyFromNoData(progCol);	// special - doesn't set Count

							// source range
							Int32 srcB = ppz * i;
							Int32 srcE = srcB + ppz;
							if (srcE > dcount)
								srcE = dcount;
							Int32 srcCnt = srcE - srcB;		// this is number of points we copy
							Int32 sDest = 0;
							newCol.PointCount = srcCnt;
							for (Int32 s = srcB; s < srcE; s++)
								newCol.CopyPointFrom(progCol, s, sDest++, varIds);
						}
						// The tail is trimmed from zone 0 only after every copy, because the
						// copies read from it.
						progCol.RemovePoint(ppz, dcount - ppz);
					}
				}
				ppz = 0;
				return true;
			}
			return false;
		}

		// Called after SplitZones. Adds zone time derived from the experiment time,
		// since the data mechanism and viewer rely on preprocessed zone time.
		internal void AddStepTime()
		{
			for (Int32 z = 0; z < Count; z++)
			{
				ResultsMatrix rm = (this[z] as IResultsZoneMain).Matrix;
				if (rm.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
				{
					using (Transaction.On(rm))	// cheap
					{
						Int32 eIdx = rm.GetVariableIndex(VariableConstants.ExperimentTimeSeconds);
						Int32 zIdx = rm.AddVariable(VariableConstants.ZoneTimeSeconds);
						Int32 pc = rm.PointCount;
						Double t0 = rm.GetDouble(eIdx, 0);
						for (Int32 i = 0; i < pc; i++)
						{
							Double tc = rm.GetDouble(eIdx, i) - t0;
							rm.SetValue(zIdx, i, tc, FromExperiment.No);
						}
					}
				}
			}
		}

		#region interface for ParentResultsMatrix when it wants a matrix calculator
		ResultsMatrixCalculator IResultsMatrixCalculatorFactory.CreateCalculator(ResultsMatrix matrix)
		{
			return new ResultsMatrixCalcOrche(matrix);
		}
		#endregion

		#region IEntityWritable Members
		
		public override EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			// Write, Read and procedure creation all lock Key so they serialize against each
			// other.
			lock (Key)
			{
				return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId,
							Version, FastWriteContent);
			}
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
		{
			base.Write(writer, context, entityId);
		}

		#endregion

		#region ILegacyWriteReadable Members

		private byte Version { get { return 1; } }
		private short ObjectTypeId { get { return ((short)ObjectTypeIds.ResultsFileOrche); } }
		
		public override bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
		{
			lock (Key)
			{
				FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				Byte subVersion;
				Int32 bodyLength;
				Boolean goodRead = readHelper.PreRead(out subVersion, out bodyLength);
				if (goodRead)
				{
					// The base body is read only when the header checks succeed. PostRead is
					// skipped on failure.
					goodRead = base.Read(reader, log, o);
					readHelper.PostRead();
				}
				return goodRead;
			}
		}
		#endregion

		#region Procedure Support
		
		public override void CreateDefaultProcedure()
		{
			lock (Key)
			{
				// LoadProcedure depends on this being an OrcheProc, which it then reads in the
				// legacy format.
				SetProcedure(new OrcheProc());
			}
		}
		#endregion

		#region InstrumentSpecific
		public override InstrumentRange InstrumentRange
		{ get { return InstrumentRange.Ares; } }
		#endregion
	}
}
