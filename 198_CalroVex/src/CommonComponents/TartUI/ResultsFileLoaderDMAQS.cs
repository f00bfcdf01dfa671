using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.TartUI
{
	/// <summary>
	/// Loader for the older DMA data files: it reads the parameter header and the float signal
	/// columns, splits the data into zones at the marker rows, and then corrects force and stress
	/// for the static preload.
	/// </summary>
	public class ResultsFileLoaderDMAQS : ResultsFileLoaderThermal
	{
		/// <summary>
		/// Ramp type codes stored in each zone's RampType; the preload correction below picks its
		/// branch by these values.
		/// </summary>
		private const int RampStrainRate = 10;
		private const int RampControlledForce = 11;
		private const int RampStressRelaxation = 12;
		private const int RampCreep = 13;
		private const int RampFrequencySweep = 16;
		private const int RampTemperatureRamp = 17;
		private const int RampIsostress = 18;
		private const int RampStrainSweep = 20;
		private const int RampStressSweep = 21;
		private const int RampTempStepFreqSweep = 28;

		QSDataFileInfo fInfo;
		ResultsFileDMAQS resultsFile;
		int zoneNumber;

		protected override IResultsFile ResultsFile => resultsFile;

		/// <summary>
		/// The loader starts with one zone and a default sample because QSRead writes the procedure
		/// and ramp type into zone 0 before any data is read.
		/// </summary>
		public override IResultsFile LoadFile(string fileName, IFastSerializationLog log)
		{
			resultsFile = new ResultsFileDMAQS();
			resultsFile.AddZone();
			resultsFile.CreateDefaultSample();
			SetDefaultStepName();

			QSRead(fileName);

			for (int i3 = 0; i3 < resultsFile.Count; i3++)
			{
				resultsFile[i3].Matrix.AddAvailableCalculatedVariables();
				// Linear strain constant is dropped after the calculated variables are added, so
				// it never appears in the loaded zones.
				if (resultsFile[i3].Matrix.ContainsVariable(RheologyVariableConstants.LinearStrainConstant))
				{
					resultsFile[i3].Matrix.RemoveVariable(RheologyVariableConstants.LinearStrainConstant);
				}
			}

			return resultsFile;
		}

		private void QSRead(String fileName)
		{

			// Stream, reader and file info are created only when they are not already set, so any
			// the loader already holds are reused.
			if (fs == null)
				fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			if (reader == null)
				reader = new BinaryReader(fs);
			if (fInfo == null)
				fInfo = new QSDataFileInfo(fileName, false, true);

			Trace.WriteLine(fileName);

			bool isShearSandwich = true;
			bool isCompression = false;
			bool isOscillation = false;
			bool isCreep = false;
			string method = string.Empty;
			double staticF = 0.0;
			double geomFactor = 0.0;

			// Checks are in an else-if chain, so a value that contains "Frequency" or "Sandwich"
			// is never also read as Method, Clamp, Settings, Module or GeomFactor.
			foreach (KeyValuePair<string, string> parameter in fInfo.Parameters)
			{
				// Multi-line values are flattened with "; " so that each stored parameter takes a
				// single line.
				resultsFile.AddQSParameter(parameter.Key, parameter.Value.Replace(Environment.NewLine, "; "));
				if (parameter.Value.Contains("Frequency"))
				{
					isOscillation = true;
				}
				else if (parameter.Value.Contains("Sandwich"))
				{
					// When a parameter value mentions "Sandwich", the shear-sandwich geometry is
					// used; otherwise the three-point bending fixture is.
					isShearSandwich = false;
				}
				else if (parameter.Key == "Method")
				{
					method = parameter.Value;
				}
				else if (parameter.Key == "Clamp" && parameter.Value == "Compression")
				{
					isCompression = true;
				}
				else if (parameter.Key == "Settings")
				{
					// Reads the token after "StaticF" in the space-separated settings and strips
					// "N", so "StaticF 0.1N" gives 0.1. When the token is missing or fails to
					// parse, staticF is 0 and no preload correction is applied.
					string strStaticF = null;
					string[] settings = parameter.Value.Split(' ');
					for (int i3 = 0; i3 < settings.Length; i3++)
					{
						if (settings[i3] == "StaticF")
						{
							if (i3 < settings.Length - 1)
							{
								strStaticF = settings[i3 + 1];
							}
						}
					}
					if (strStaticF != null)
					{
						strStaticF = strStaticF.Replace("N", string.Empty);
						double.TryParse(strStaticF, NumberStyles.Float, CultureInfo.InvariantCulture, out staticF);
					}

				}
				else if (parameter.Key == "Module")
				{
					isCreep = parameter.Value.Contains("Creep");
				}
				else if (parameter.Key == "GeomFactor")
				{
					// Uses the fifth space-separated token and only when there are at least six
					// tokens; the value is scaled by 1e6, and an unparsable token gives 0, which
					// removes the stress offset.
					string[] geomFactorValues = parameter.Value.Split(' ');
					if (geomFactorValues.Length >= 6)
					{
						String geomFactorString = geomFactorValues[4];
						if (double.TryParse(geomFactorString, NumberStyles.Float, CultureInfo.InvariantCulture, out geomFactor))
						{
							geomFactor *= 1e6;
						}
						else
						{
							geomFactor = 0.0;
						}
					}
				}
				Trace.WriteLine(parameter.Key + "\t" + parameter.Value);
			}

			resultsFile[0].ProcedureType = isOscillation ? ProcedureType.DynamicFrequencySweep : ProcedureType.DynamicTemperatureRamp;
			resultsFile[0].RampType = GetRampType(isOscillation, method);

			// Both isShearSandwich and the geometry chosen here decide how signals are mapped to
			// variables and how points are read.
			resultsFile.SetGeometry(isShearSandwich ? (IGeometry)new ThreePointBendingFixture() : new ShearSandwich());

			zoneNumber = 0;
			// Zone 0 gets its variables before reading; every extra zone that ReadQSDataEx creates
			// calls SetVariables again for that zone.
			try
			{
				SetVariables(fInfo.Parameters, fInfo.NumOfColumns, isShearSandwich, isOscillation, isCompression, isCreep);

				/* Reposition the read head */
				reader.BaseStream.Position = fInfo.BinaryDataPosition;
				// Reader and stream are closed once reading ends.
				if (fInfo.NumOfDataPoints > numberOfRows)
				{
					numberOfRows = ReadQSDataEx(reader, resultsFile[0].Matrix, fInfo, numberOfRows
											   , fInfo.NumOfDataPoints, isShearSandwich, isOscillation, isCompression, isCreep);
				}
			}
			finally
			{
				reader.Close();
				fs.Close();
			}

			for (int i = 0; i < resultsFile.Count; i++)
			{
				var zone = resultsFile[i];
				if (zone.ProcedureType == ProcedureType.DynamicTemperatureRamp)
				{
					// calculate Total Force and Stress: is total Force nescessary because Strain 
					// and stress are calculeted from the total Force
					var matrix = zone.Matrix;
					int pointCount = matrix.PointCount;
					matrix.AddVariable(TartVariableConstants.DMATotalForce);
					matrix.AddVariable(TartVariableConstants.DMATotalStress);

					// Shear stress is used when the zone has it; otherwise extensional stress is.
					Guid tmpStressId = matrix.ContainsVariable(VariableConstants.ShearStress) ? VariableConstants.ShearStress : VariableConstants.ExtensionalStress;

					int transIndex = matrix.GetVariableIndex(TartVariableConstants.TransForceMagData);
					int forceIndex = matrix.GetVariableIndex(TartVariableConstants.DMATotalForce);
					int stressIndex = matrix.GetVariableIndex(tmpStressId);
					int totstressIndex = matrix.GetVariableIndex(TartVariableConstants.DMATotalStress);

					// Original force and stress are copied into the total columns first; each
					// branch below then overwrites either the measured column or the total column.
					var transForce = matrix.GetDoubles(TartVariableConstants.TransForceMagData, 0, pointCount);
					var stress = matrix.GetDoubles(tmpStressId, 0, pointCount);

					matrix.SetValues(matrix.GetVariableIndex(TartVariableConstants.DMATotalForce), 0, pointCount, transForce, FromExperiment.Yes);
					matrix.SetValues(matrix.GetVariableIndex(TartVariableConstants.DMATotalStress), 0, pointCount, stress, FromExperiment.Yes);


					// calculate total transForce to get total strain
					if (zone.RampType == RampCreep ||
						zone.RampType == RampStressRelaxation ||
						zone.RampType == RampControlledForce ||
						zone.RampType == RampStrainRate)
					{
						// Creep, stress relaxation, controlled force and strain rate: the preload
						// is subtracted from the measured force, and the total force keeps the raw
						// value. For example, a raw value of 1.2 N with a preload of 0.1 N stores
						// 1.1 N.
						for (int j = 0; j < pointCount; j++)
						{
							transForce[j] -= staticF;
						}
						matrix.SetValues(transIndex, 0, pointCount, transForce, FromExperiment.Yes);

					}
					else
					{
						// Every other ramp adds the preload to get the total force, and the
						// measured column stays as read.
						for (int j = 0; j < pointCount; j++)
						{
							transForce[j] += staticF;
						}
						matrix.SetValues(forceIndex, 0, pointCount, transForce, FromExperiment.Yes);
					}

					// calculate Total Stress to get total Strain
					double stressOffset = staticF * geomFactor;  // stress in Pa devide by cross area
					if (zone.RampType == RampControlledForce ||
						zone.RampType == RampStrainRate)
					{
						for (int j = 0; j < pointCount; j++)
						{
							stress[j] -= stressOffset;
						}
						matrix.SetValues(stressIndex, 0, pointCount, stress, FromExperiment.Yes);
					}
					else
					{
						for (int j = 0; j < pointCount; j++)
						{
							stress[j] += stressOffset;
						}
						matrix.SetValues(totstressIndex, 0, pointCount, stress, FromExperiment.Yes);
					}

				}
			}
		}

		/// <summary>
		/// Maps the method text, ignoring case, to a ramp code. Unknown text defaults to frequency
		/// sweep for oscillation and to stress relaxation otherwise.
		/// </summary>
		private int GetRampType(bool isOscillation, string rampTypeText)
		{
			int returnValue;
			if (isOscillation)
			{
				switch (rampTypeText.ToLowerInvariant())
				{
					case "stress relaxation":
						returnValue = RampTemperatureRamp;
						break;
					case "stress sweep":
						returnValue = RampStressSweep;
						break;
					case "strain sweep":
						returnValue = RampStrainSweep;
						break;
					case "frequency sweep":
						returnValue = RampFrequencySweep;
						break;
					case "temperature ramp":
						returnValue = RampTemperatureRamp;
						break;
					case "temp step / freq sweep":
						returnValue = RampTempStepFreqSweep;
						break;
					default:
						returnValue = RampFrequencySweep;
						break;
				}
			}
			else
			{
				switch (rampTypeText.ToLowerInvariant())
				{
					case "creep":
						returnValue = RampCreep;
						break;
					case "strain rate":
					case "displacement ramp":
						returnValue = RampStrainRate;
						break;
					case "controlled force":
					case "stress/strain":
						returnValue = RampControlledForce;
						break;
					case "isostrain":
						returnValue = RampTemperatureRamp;
						break;
					case "isostress":
					case "temperature ramp":
						returnValue = RampIsostress;
						break;
					case "stress relaxation":
						returnValue = RampStressRelaxation;
						break;
					default:
						returnValue = RampStressRelaxation;
						break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Read the Q series data from the file and push it to the matrix
		/// </summary>
		/// <param name="readerIn">read from file</param>
		/// <param name="matrix">result matrix</param>
		/// <param name="fInf">file data</param>
		/// <param name="pointToStart">points to starts</param>
		/// <param name="pointsToRead">number of points to read</param>
		/// <param name="isLinear">is Linear Viscoelastic (LVE)</param>
		/// <param name="isOscillation">Is oscillatory Rheology</param>
		/// <param name="isCompression">Is Compression (or bending) for DMA Rheology</param>
		/// <param name="isCreep">Is Creep Modus</param>
		/// <returns>Points read</returns>
		private int ReadQSDataEx(System.IO.BinaryReader readerIn, ResultsMatrix matrix, QSDataFileInfo fInf
						, int pointToStart, int pointsToRead, bool isLinear, bool isOscillation, bool isCompression, bool isCreep)
		{
			// get the current column numbers
			int colCount = fInf.NumOfColumns;
			int numPointsRead = matrix.PointCount; //number of datapoints in matrix
			int currentPercentRead = 0;
			bool isMethod = false;
			try
			{
				int readSize = pointsToRead < BufferSize ? pointsToRead : BufferSize;

				List<double[]> tmp = new List<double[]>();

				for (int i = 0; i < colCount; i++)
				{
					tmp.Add(new double[readSize]);
				}

				// Read a section of the file until MethodTag + Size information is found. Then stop
				// the reading (no more data is there); OR until number of lines is reached
				int currentPointRead = 0;

				// pointsToRead is the number of rows in the file (excluding the field and time scans)
				for (int i = 0; i < pointsToRead; i++)
				{
					// Progress is reported only when the whole percentage changes.
					var percentRead = ((double)i / (double)pointsToRead) * 100;
					if ((int)percentRead != currentPercentRead)
					{
						currentPercentRead = (int)percentRead;
						OnUpdateProgress(currentPercentRead);
					}

					bool hasField = false;
					bool nonUniqueTime = false;

					for (int col = 0; col < colCount; col++)
					{
						if (col == 0)
						{
							float t = readerIn.ReadSingle();
							//end of data sets & found MethodTag
							if (t == -100)
							{
								isMethod = true;

								int methodDataSize = (int)readerIn.ReadSingle();
								if (fInf.MethodLogRecordSize == 0)
									fInf.MethodLogRecordSize = methodDataSize;
								//jump to the position after the method data
								fInf.MethodLogPosition = (readerIn.BaseStream.Position) + ((colCount - 2) * 4);

								break;
							}
							else if (t == -2 || t == -1)
							{
								if (currentPointRead > 0)
								{
									//if this is not the first data set,
									//save the unread data in the tmp to the result matrix
									CopyDataToResults(tmp, numPointsRead, currentPointRead, matrix);
									numPointsRead = 0;
									currentPointRead = 0;
								}
								if (((i < pointsToRead - 1) && (resultsFile.Count == 0)) || resultsFile[resultsFile.Count - 1].Matrix.PointCount > 0)
								{
									using (Transaction tr = Transaction.On(resultsFile))
									{
										resultsFile.AddZone();
										SetDefaultStepName();
										++zoneNumber;
										resultsFile[zoneNumber].ProcedureType = resultsFile[0].ProcedureType;
										resultsFile[zoneNumber].RampType = resultsFile[0].RampType;
										SetVariables(fInf.Parameters, fInf.NumOfColumns, isLinear, isOscillation, isCompression, isCreep);
										matrix = resultsFile[zoneNumber].Matrix;
										numPointsRead = 0;  // restart counting points is first zone is not used
									}
								}
								hasField = true;
								nonUniqueTime = true;
							}
							else
							{
								if (IsValidTime(t))
								{
									// Rows with a negative valid time are skipped: they are not
									// stored and not counted.
									if (t >= 0)  // first point seem to always go in the next zone
									{
										tmp[col][currentPointRead] = t;
										nonUniqueTime = false;
									}
									else
									{
										nonUniqueTime = true;

									}
								}
								else
								{
									Trace.WriteLine("Invalid time found " + t.ToString());
									throw new ArgumentException(string.Format("Invalid time in results file {0}", t));
								}
							}
						}
						else
						{
							float value = readerIn.ReadSingle();
							// field or time scans: simple reading, no saving the these data.
							if (!hasField && !nonUniqueTime)
							{
								// Columns with a negative map entry are read to keep the row
								// alignment but are not stored.
								if (columnMap[col] >= 0)
								{
									// Column 1 is checked as a temperature; the other columns are
									// checked as plain values. An invalid value aborts the load.
									bool valid = col == 1 ? IsValidTemperature(value) : IsValidValue(value);

									if (valid)
									{
										tmp[col][currentPointRead] = value;
									}
									else
									{
										Trace.WriteLine("Invalid value found column " + col + " value " + value);
										throw new ArgumentException(string.Format("Invalid value found in results file {0} {1} {2}"
											, value, col, currentPointRead));
									}
								}
							}
						}
					}
					// after reading one row:
					// if data set is ended, break the loop
					if (isMethod)
						break;
					// if the row reading is valid, count the # of datapoints
					if (!nonUniqueTime)
					{
						currentPointRead += 1;

						if (currentPointRead == readSize)
						{
							CopyDataToResults(tmp, numPointsRead, readSize, matrix);
							currentPointRead = 0;
							numPointsRead += readSize;
						}
					}
				} // for (int i...
				// Remaining buffered rows are flushed so that a partly filled buffer is not lost.
				if (currentPointRead > 0)
				{
					CopyDataToResults(tmp, numPointsRead, currentPointRead, matrix);
					numPointsRead += currentPointRead;
				}

				if (resultsFile.Count > 0)
				{
					// A trailing zone with no points, left by a final marker row, is removed.
					if (resultsFile[resultsFile.Count - 1].Matrix.PointCount == 0)
					{
						resultsFile.RemoveZone(resultsFile.Count - 1);
					}
				}
			}
			catch (EndOfStreamException)
			{
				//end of data sets
			}

			OnUpdateProgress(100);
			return numPointsRead;
		}


		/// <summary>
		/// Signals are named by Sig1..SigN entries in the form "Name (unit)". A trailing '*' on the
		/// name marks a primary column. Nsig must equal the column count.
		/// </summary>
		private void SetVariables(Dictionary<string, string> parameters, int numOfColumns, bool isLinear, bool isOscillation, bool isCompression, bool isCreep)
		{
			string parametersSigCount = parameters["Nsig"];
			if (parametersSigCount == null || int.Parse(parametersSigCount) != numOfColumns)
				throw new InvalidDataException("@The number of data columns does not match the number of signals");

			//parameters of pairs,  data sets  number of dataset = columns
			string[] signalName = new string[numOfColumns];
			string[] unitName = new string[numOfColumns];
			unitsSettings = new ValueSettings[fInfo.NumOfColumns];
			variables = new IVariableDisplay[fInfo.NumOfColumns];

			List<int> primaryColumns = new List<int>();

			for (int i = 0; i < numOfColumns; ++i)
			{
				string label = string.Format("Sig{0}", i + 1);
				string value = parameters[label];
				if (string.IsNullOrEmpty(value))
				{
					throw new InvalidDataException("@The number of data columns does not match the number of signals");
				}
				// An entry with only one bracket makes the Substring calls throw.
				int unitStartIndex = value.LastIndexOf('(');
				int unitEndIndex = value.LastIndexOf(')');
				//set default unit string if '(' doesn't exist'
				if (unitStartIndex == unitEndIndex && unitStartIndex < 0)
				{
					signalName[i] = value;
					unitName[i] = "";
				}
				else
				{
					signalName[i] = value.Substring(0, unitStartIndex).Trim();
					unitName[i] = value.Substring(unitStartIndex + 1, unitEndIndex - unitStartIndex - 1);
				}

				if (signalName[i].Length > 0)
				{
					if (signalName[i][signalName[i].Length - 1] == '*')
					{
						primaryColumns.Add(i);
						signalName[i] = signalName[i].Substring(0, signalName[i].Length - 1);
					}
				}
			}
			// convert signal names to variables

			AddVariablesToResultsZone(signalName, unitName, true, isLinear, isOscillation, isCompression, isCreep);

			var allVariables = Variables;
			foreach (int primaryColumnIndex in primaryColumns)
			{
				IVariableDisplay id = allVariables[primaryColumnIndex];
				if (id != null)
				{
					// We know that the matrix has been created as the above function will
					// check this, but it won't if the column is not created, so we must do this here.
					if (((IResultsFileMain)ResultsFile)[zoneNumber].Matrix.ContainsVariable(id.Id))
					{
						((IResultsFileMain)ResultsFile)[zoneNumber].Matrix.SetColumnFlag(((IResultsFileMain)ResultsFile)[zoneNumber].Matrix.GetVariableIndex(id.Id), ResultsColumnStoredFlags.IsPrimaryColumn);
					}
				}
			}
		}
	}
}
