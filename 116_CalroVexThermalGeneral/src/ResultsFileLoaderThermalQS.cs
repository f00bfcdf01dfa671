/*
 * Loads a binary thermal data file into a results file with one zone per program step, and keeps
 * appending to it while the instrument is still writing. LoadFile calls QSRead, which opens the
 * stream, builds the first zone from the header in fInfo and passes control to ReadQSDataEx.
 * ReadQSDataEx decodes fixed-size records of 4-byte floats, starts a new zone at each separator
 * time value and stops at a method log marker. For an active file a FileSystemWatcher calls
 * QSFileSizeChanged on size changes, which uses GetNumberOfPointsToRead to count new whole records
 * and reads them into the last zone. The fields fInfo and zoneNumber, plus the inherited stream,
 * reader and row count, carry state between these calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;

using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Legacy;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral {
    public class ResultsFileLoaderThermalQS : ResultsFileLoaderThermal
    {
        /// <summary>
        /// Header and position bookkeeping for the open file, created once in QSRead; the reading
        /// code updates its method log position, data length and point count, so later watcher
        /// notifications know where earlier reads ended.
        /// </summary>
        QSDataFileInfo fInfo;
        ResultsFileThermalQS resultsFile;
        /// <summary>
        /// Index of the zone whose matrix SetVariables flags; set to 0 in QSRead and incremented
        /// with each zone added in ReadQSDataEx, so it has to stay equal to resultsFile.Count - 1.
        /// </summary>
        int zoneNumber;
        
        protected override IResultsFile ResultsFile
        {
			get { return resultsFile; }
        }
        /// <summary>
        /// Calculated variables are added to each zone only after QSRead has filled all zones. Each
        /// header value is copied only when it was present (not MinValue, not Unknown, not empty),
        /// so the results file's own defaults are kept otherwise.
        /// </summary>
        public override IResultsFile LoadFile(string fileName, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log)
        {
            resultsFile = new ResultsFileThermalQS();
            QSRead(fileName);

            for (int i = 0; i < resultsFile.Count; i++)
            {
                resultsFile[i].Matrix.AddAvailableCalculatedVariables();
            }

            resultsFile.AssignDataFileInfo(fInfo);
            if (fInfo.ExperimentStartTime != DateTime.MinValue)
            {
                resultsFile.RunDateTime = fInfo.ExperimentStartTime;
            }

            if (fInfo.InstType != CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Unknown)
            {
                resultsFile.InstrumentType = fInfo.InstType;
            }

            if (!string.IsNullOrEmpty(fInfo.InstrumentTypeString))
            {
                resultsFile.ScalarPool[ScalarIds.InstrumentTypeName].SetValue(fInfo.InstrumentTypeString);
            }

            if (!string.IsNullOrEmpty(fInfo.InstrumentSerialNo))
            {
                resultsFile.InstrumentSerialNumber = fInfo.InstrumentSerialNo;
            }

            if (!string.IsNullOrEmpty(fInfo.MethodName))
            {
                resultsFile.ScalarPool[ScalarIds.GraphLegendMethodName].SetValue(fInfo.MethodName);
            }
                                   

            return resultsFile;
        }

        /// <summary>
        /// The stream, reader and fInfo are created only when not already set, so existing ones are
        /// reused; FileShare.ReadWrite lets another process keep writing the file while it is read.
        /// </summary>
        void QSRead(string fileName)
        {
            if (fs == null)
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            if (reader == null)
                reader = new BinaryReader(fs);

            if (fInfo == null)
                fInfo = new QSDataFileInfo(fileName, false);

            resultsFile.CreateDefaultSample();
            SampleThermal sample = resultsFile.Sample as SampleThermal;
            if (sample != null)
            {
                SampleThermalHelper.CopyFromDataFileInfoToSample(fInfo, sample);
            }
            
            // The first zone needs its procedure type and variables before any data is read,
            // because ReadQSDataEx writes into resultsFile[0] and adds further zones only at
            // separators.
            resultsFile.AddZone();
            SetDefaultStepName();
            SetProcedureAndRampType(0, fInfo);
            zoneNumber = 0;            
            SetVariables(fInfo.Parameters, fInfo.NumOfColumns);

            // Skips the header so the reader sits on the first data record.
            reader.BaseStream.Position = fInfo.BinaryDataPosition;

            // Reading starts from the row count already recorded, and the returned value becomes
            // the new running total.
            if (fInfo.NumOfDataPoints > numberOfRows)
            {
                numberOfRows =
                    ReadQSDataEx(
                        reader,
                        resultsFile[0].Matrix,
                        fInfo,
                        numberOfRows,
                        fInfo.NumOfDataPoints);

                // While the instrument is still writing, the stream stays open for
                // QSFileSizeChanged and a watcher reports size changes; the FileWatching flag
                // keeps a second watcher from being attached.
                if (fInfo.IsFileActive)
                {
                    if (!resultsFile.FileWatching)
                    {
                        resultsFile.FileWatching = true;
                        resultsFile.QSFileWatcher = new FileSystemWatcher
                        {
                            Path = System.IO.Path.GetDirectoryName(fileName),
                            Filter = System.IO.Path.GetFileName(fileName),
                            NotifyFilter = NotifyFilters.Size,
                            IncludeSubdirectories = false,
                            EnableRaisingEvents = true
                        };

                        resultsFile.QSFileWatcher.Changed += QSFileSizeChanged;                        
                    }
                    
                }
                else
                {
                    // A finished file needs no further reads, so its handles are closed here.
                    reader.Close();
                    fs.Close();

                    if (resultsFile.FileWatching)
                    {
                        resultsFile.FileWatching = false;
                        resultsFile.QSFileWatcher.Changed -= QSFileSizeChanged;
                    }
                }
            }
        }        
        /// <summary>
        /// Builds a key from the instrument type name with every "NG" removed (Replace strips all
        /// occurrences, not just the leading one) plus the sample's instrument mode, then converts
        /// it to the zone's procedure type. For example, a type named NGX with an empty mode gives
        /// "X.InstrumentMode.Standard". Old TMA files get TMA_Old whatever the key. Without a
        /// thermal sample no mode suffix is added and the ramp type is left unset.
        /// </summary>
        [Localizable(false)]
		private void SetProcedureAndRampType( int zoneIndex, QSDataFileInfo fInf )
		{
			SampleThermal sample = resultsFile.Sample as SampleThermal;

			string procedureTypeString = fInf.InstType.ToString();
			if (procedureTypeString.StartsWith("NG")) // Strip NG completely from the instrument...
			{
				procedureTypeString = procedureTypeString.Replace( "NG", string.Empty );
			}

			if (sample != null && string.IsNullOrEmpty(sample.InstrumentMode))
			{
				procedureTypeString += ".InstrumentMode.Standard";
			}
			else if (sample != null)
			{
				procedureTypeString += ".InstrumentMode." + sample.InstrumentMode;
			}

            bool isTMAOld = fInf.IsQSeriesTmaFile;
            if (isTMAOld)
            {
                resultsFile[zoneIndex].ProcedureType = ProcedureType.TMA_Old;
            }
            else
                resultsFile[zoneIndex].ProcedureType = ResultsFileThermalTypeConverter.GetProcedureType(procedureTypeString, fInf.InstType);

            if (sample != null)
                resultsFile[zoneIndex].RampType = ResultsFileThermalTypeConverter.GetRampType(sample.SampleTemplate);
        }

        /// <summary>
        /// Each record is NumOfColumns floats of 4 bytes, with time first. Rows are buffered per
        /// column in arrays of up to BufferSize entries. The buffer is copied into the current
        /// matrix whenever it fills, at a zone boundary, and at the end. count is the write offset
        /// in the matrix and starts at its existing point count, so later calls append. Returns
        /// pointToStart plus the rows actually stored; separator and discarded records are not
        /// counted.
        /// </summary>
        int ReadQSDataEx(BinaryReader readerIn, ResultsMatrix matrix, QSDataFileInfo fInf, int pointToStart, int pointsToRead)
        {
            int columnsCount = fInf.NumOfColumns;
            int count = matrix.PointCount;

            int previousPercent = 0;
            bool methodLogStarts = false;
            int storedRows = 0;

            try
            {
                int readSize = (pointsToRead < BufferSize) ? pointsToRead : BufferSize;
                List<double[]> resultsData = new List<double[]>();
                for (int i = 0; i < columnsCount; i++)
                {
                    resultsData.Add(new double[readSize]);
                }

                int pos = 0;                
                for (int row = 0; row < pointsToRead; row++)
                {
                    // Progress is reported only when the whole percent changes; with 200 points,
                    // rows 0 and 1 give 0 and row 2 reports 1.
                    double varPercent = (double)row / (double)pointsToRead * 100;

                    if ((int)varPercent != previousPercent)
                    {
                        previousPercent = (int)varPercent;
                        OnUpdateProgress(previousPercent);
                    }

                    bool newZoneStarted = false;
                    bool discardedRecord = false;

                    for (int col = 0; col < columnsCount; col++)
                    {
                        if (col == 0)
                        {
                            float rawVal = readerIn.ReadSingle(); // time

                            // A time of -100 marks the method log. The next float is the log's
                            // record size, and skipping the remaining columnsCount - 2 floats of
                            // this record gives the log's start; with 6 columns that is 16 bytes
                            // past the record-size float. Both loops stop here.
                            if (Object.Equals(rawVal, -100f))
                            {
                                methodLogStarts = true;
                                int methodRecordSize = (int)readerIn.ReadSingle();
                                // A record size already found by the watcher scan is kept.
                                if (fInf.MethodLogRecordSize == 0)
                                    fInf.MethodLogRecordSize = methodRecordSize;
                                fInf.MethodLogPosition = readerIn.BaseStream.Position + (columnsCount - 2) * 4;
                                                                                                
                                break;
                            }

                            // -1 or -2 separates program steps; buffered rows belong to the old
                            // zone, so they are flushed into its matrix before the matrix is
                            // switched.
                            if (Object.Equals(rawVal, -2f) || Object.Equals(rawVal, -1f))
                            {
                                // check empty zone... (in case of error recovery from method abort, that's what we can get...)
                                if (pos > 0) // we have some data accumulated in the zone and we are going to create a new one or ignore this value...
                                {
                                    // we need to process results before with new matrix...                                        
                                    CopyDataToResults(resultsData, count, pos, matrix);
                                    storedRows += pos;

                                    count = 0;
                                    pos = 0;
                                }

                                // add zone only if previous is valid...
                                if ((row < (pointsToRead - 1) && resultsFile.Count == 0) ||
                                    resultsFile[resultsFile.Count - 1].Matrix.PointCount > 0)
                                {
                                    // A zone is added when the latest zone already holds points
                                    // (or, before the last row, when no zone exists), so
                                    // back-to-back separators leave no empty zones. zoneNumber is
                                    // incremented before SetVariables, which flags columns on
                                    // resultsFile[zoneNumber]. The matrix is then switched to the
                                    // new zone and its write offset reset.
                                    using (Transaction.On(resultsFile))
                                    {
                                        resultsFile.AddZone();
                                        SetDefaultStepName();
                                        SetProcedureAndRampType(resultsFile.Count - 1, fInf);
                                        zoneNumber++;
                                        SetVariables(fInf.Parameters, fInf.NumOfColumns);
                                        matrix = resultsFile[zoneNumber].Matrix;
                                        count = 0;
                                    }// transaction end
                                }

                                // The rest of the separator record is still read below, which
                                // keeps the stream on record boundaries, but none of it is stored.
                                newZoneStarted = true;
                                discardedRecord = true;
                            }
                            else // valid time value
                            {
                                // A time that fails IsValidTime aborts the load with an
                                // ArgumentException. A negative time discards the whole record:
                                // its other columns are read but not stored, and pos does not
                                // advance.
                                if (IsValidTime(rawVal))
                                {
                                    if (rawVal >= 0) // ignore time less zero
                                    {
                                        resultsData[col][pos] = rawVal;
                                        discardedRecord = false;
                                    }
                                    else
                                    {
                                        discardedRecord = true;
                                    }
                                }
                                else
                                {
                                    System.Diagnostics.Trace.WriteLine("Invalid time found " + rawVal.ToString());
                                    throw new ArgumentException(string.Format(Resources.InvalidTimeValueFound, rawVal));
                                }
                            }
                        }
                        else // other columns
                        {
                            // Every column is read, even when unused, so the next record starts at
                            // the right byte.
                            float rawVal = readerIn.ReadSingle();

                            if (!newZoneStarted && !discardedRecord)
                            {
                                // Columns with a negative columnMap entry are skipped. Column 1 is
                                // checked as a temperature and the others as general values; an
                                // invalid value aborts the load.
                                if (columnMap[col] >= 0)
                                {
                                    bool isValid = (col == 1) ? IsValidTemperature(rawVal) : IsValidValue(rawVal);
                                    if (isValid)
                                        resultsData[col][pos] = rawVal;
                                    else
                                    {
                                        System.Diagnostics.Trace.WriteLine("Invalid value found column " + col.ToString() + " value " + rawVal.ToString());
                                        throw new ArgumentException(string.Format(Resources.InvalidValueFound, rawVal, col, pos));
                                    }
                                }
                            }
                        }
                    } // for : columns

                    if (methodLogStarts)
                        break;

                    if (!discardedRecord)
                    {
                        ++pos;

                        // A full buffer is copied at offset count and then refilled from the
                        // start; for a 1000-entry buffer and 2500 kept rows, flushes happen after
                        // rows 1000 and 2000, and the last 500 go in the final flush.
                        if (pos == readSize)
                        {
                            CopyDataToResults(resultsData, count, readSize, matrix);

                            pos = 0;
                            count += readSize;
                            storedRows += readSize;
                        }
                    }
                } // for : rows

                if (pos > 0)
                {
                    CopyDataToResults(resultsData, count, pos, matrix);
                    count += pos;
                    storedRows += pos;
                }

                // A separator on the last record leaves an empty last zone, which is removed here.
                if (resultsFile.Count > 0)
                {
                    if (resultsFile[resultsFile.Count - 1].Matrix.PointCount == 0)
                    {
                        resultsFile.RemoveZone(resultsFile.Count - 1);
                    }
                }

            }
            catch (EndOfStreamException)
            {
                // OK
            }
            catch (FieldAccessException)
            {
                throw;
            }           
            
            // A file that ends mid-record leaves the loop through EndOfStreamException without an
            // error, and progress is reported as complete in both cases.
            OnUpdateProgress(100);

            // Returns the total row count read so far, across all steps of the file.
            return pointToStart + storedRows;
        }
                
		/// <summary>
		/// Each Sig1..SigN parameter holds a name with optional units in its last parentheses. For
		/// "Weight* (mg)" the name is "Weight*" and the units are "mg"; a trailing asterisk, which
		/// must come before the parentheses, marks the column as stored in the last run and is
		/// stripped. A missing Nsig, or one that differs from the column count, fails the load.
		/// Marked columns are flagged StoredLastRun on zone zoneNumber's matrix.
		/// </summary>
		void SetVariables( Dictionary<string, string> parameters, int numOfColumns )
		{
			string nsigValue = parameters["Nsig"];

			//read number of signals
			if (nsigValue == null || int.Parse( nsigValue ) != numOfColumns)
				throw new InvalidDataException( Resources.ResultsFileLoaderThermalQS_SetVariables_The_number_of_data_columns_does_not_matches_the_number_of_signals );

			string[] sigNames = new string[numOfColumns];
			string[] unitsNames = new string[numOfColumns];

			unitsSettings = new ValueSettings[fInfo.NumOfColumns];
			variables= new IVariableDisplay[fInfo.NumOfColumns];

			List<int> columnsToStore = new List<int>();

			//read all variables in order
			for (int i = 0; i < numOfColumns; i++)
			{
				//read name of signal
				string sigName = String.Format( "Sig{0}", (i + 1) );
				string sigNameAndUnits = parameters[sigName];

				if (String.IsNullOrEmpty( sigNameAndUnits ))
					throw new InvalidDataException( Resources.ResultsFileLoaderThermalQS_SetVariables_The_number_of_data_columns_does_not_matches_the_number_of_signals );

				int indexStartUnits = sigNameAndUnits.LastIndexOf( '(' );
				int indexEndUnits = sigNameAndUnits.LastIndexOf( ')' );

				// With no parentheses the whole text is the name and the units are empty.
				if (indexStartUnits == indexEndUnits && indexStartUnits < 0) //there are no parathenses around units
				{
					sigNames[i] = sigNameAndUnits;
					unitsNames[i] = "";
				}
				else
				{
					sigNames[i] = sigNameAndUnits.Substring( 0, indexStartUnits ).Trim();
					unitsNames[i] = sigNameAndUnits.Substring( indexStartUnits + 1, indexEndUnits - indexStartUnits - 1 );
				}

				if (sigNames[i].Length > 0)
				{
					if (sigNames[i][sigNames[i].Length - 1] == '*')
					{
						columnsToStore.Add( i );
						sigNames[i] =  sigNames[i].Substring( 0, sigNames[i].Length - 1 );
					}
				}
			}

			for (int i = 0; i < sigNames.Length; i++)
			{
                // Names containing Dimension, and the listed mechanical quantities, get an
                // "Instrument " prefix, so "Strain" becomes "Instrument Strain".
                if (sigNames[i].Contains("Dimension") || sigNames[i] == "Strain" || sigNames[i] == "Stress" || sigNames[i] == "Relaxation Modulus" || sigNames[i] == "Loss Modulus" || sigNames[i] == "Storage Modulus" || sigNames[i] == "Creep Compliance")
                {
                    sigNames[i] = "Instrument " + sigNames[i];
                }
            }

			AddVariablesToResultsZone( sigNames, unitsNames, true );

			List<IVariableDisplay> vars = Variables;

			// Variables is indexed by column, so a stored column maps straight to its variable; a
			// null entry, or a variable absent from the zone's matrix, is skipped.
			foreach (int column in columnsToStore)
			{
				IVariableDisplay iVarDisplay = vars[column];

				if (iVarDisplay != null)
				{
					if (ResultsFile[zoneNumber].Matrix.ContainsVariable( iVarDisplay.Id ))
					{
						ResultsFile[zoneNumber].Matrix.SetColumnFlag( ResultsFile[zoneNumber].Matrix.GetVariableIndex( iVarDisplay.Id ), ResultsColumnStoredFlags.StoredLastRun );
					}
				}
			}
		}

        /// <summary>
        /// Appends newly written records to the last zone on each size notification. It does
        /// nothing when the path differs (compared case-insensitively), when the stream has been
        /// closed, or when the length equals the length already consumed, which filters duplicate
        /// notifications.
        /// </summary>
        public void QSFileSizeChanged(object fileWatcher, FileSystemEventArgs e)
        {
            if (fInfo == null)
                return;

            if (fInfo.DataFileName.ToUpper() != e.FullPath.ToUpper())
                return;

            if (fs == null || reader == null)
                return; // Not opened by any viewer  

            if (reader.BaseStream.Length == fInfo.DataFileLength)
                return; // we received an extra update we don't need

            // Read the rest of the records in the existing Results file
            int methodRecordSize;
            long methodLogPos;
            // Records are fixed size, 4 bytes per column.
            int recordSize = fInfo.NumOfColumns * 4;
            int actualReadSize = GetNumberOfPointsToRead(
                reader, fInfo, recordSize,
                out methodLogPos, out methodRecordSize);

            //See if we have more data to read in this program step
            if (actualReadSize > 0 && fInfo.MethodLogPosition == 0)
            {
                // New records, with no method log seen yet, are read from where the reader last
                // stopped; DataFileLength then moves to the reader's position so the next scan
                // starts after them.
                numberOfRows =
                    ReadQSDataEx(
                    reader,
                    resultsFile[resultsFile.Count - 1].Matrix,
                    fInfo,
                    numberOfRows,
                    actualReadSize);

                fInfo.NumOfDataPoints = numberOfRows;
                fInfo.DataFileLength = reader.BaseStream.Position;
            }
            else if (actualReadSize == 0 && fInfo.MethodLogPosition > 0)
            {
                // No new records and a known method log mean the run has ended. The watcher is
                // detached and disposed, and the stream and reader are closed and cleared, so
                // later notifications return at the null check.
                fInfo.DataFileLength = reader.BaseStream.Length;
                resultsFile.QSFileWatcher.Changed -= QSFileSizeChanged;
                resultsFile.QSFileWatcher.Dispose();
                resultsFile.FileWatching = false;
                reader.Close();
                fs.Close();
                reader = null;
                fs = null;
            }

            // Remember where the method log record starts for the next watcher notification.
            if (methodLogPos > 0 && fInfo.MethodLogPosition == 0)
            {
                // Set only once; at the next notification with no new records, the branch above
                // closes the file.
                fInfo.MethodLogPosition = methodLogPos;
                fInfo.MethodLogRecordSize = methodRecordSize;
            }            
        }
        /// <summary>
        /// Counts the whole records appended since DataFileLength by checking the first float of
        /// each new record, from the newest back to DataFileLength, for the -100 method log marker.
        /// Without a marker the count is readPos, which leaves the newest record for a later
        /// notification.
        /// </summary>
        private static int GetNumberOfPointsToRead(BinaryReader reader, QSDataFileInfo fInfo, int recordSize, out long methodLogPos, out int methodRecordSize)
        {
            int actualReadSize = 0;
            long currentPosition = reader.BaseStream.Position;
            methodLogPos = 0;
            methodRecordSize = 0;

            long previousPosition = fInfo.DataFileLength;
            // readPos is the index of the last complete new record; with 16-byte records,
            // DataFileLength 1000 and a length of 1160, it is 160 / 16 - 1 = 9, so the scan starts
            // at byte 1144.
            long readPos = (reader.BaseStream.Length - previousPosition) / recordSize - 1;  // For 0 offset, we have to subtract 1 extra record here.

            reader.BaseStream.Position = (previousPosition + readPos * recordSize);

            // Back track from the end towards the previous position and see if a MethodLog record follows.
            while (reader.BaseStream.Position >= previousPosition)
            {
                float methodSeparator = reader.ReadSingle();
                if (Object.Equals(methodSeparator, -100f))
                {
                    methodRecordSize = (int)reader.ReadSingle();
                    // The position is now 4 bytes past the marker float, so subtracting 4 gives
                    // the marker's start, and dividing by the record size counts the records
                    // before it. methodLogPos skips the remaining NumOfColumns - 2 floats to reach
                    // the end of the marker record.
                    actualReadSize = (int)((reader.BaseStream.Position - 4) - previousPosition) / recordSize;
                    methodLogPos = (reader.BaseStream.Position + (fInfo.NumOfColumns - 2) * 4);
                }
                reader.BaseStream.Position -= recordSize + 4;
            }

            //Sometimes there is no MethodLog yet (not sure why)
            if (actualReadSize == 0)
                actualReadSize = (int)readPos;

            //move position back to the previous position so changes do not
            //disrupt the controller
            reader.BaseStream.Position = currentPosition;
            // A count of 0, including a marker on the first new record, was replaced by readPos
            // above; with less than one new record readPos is -1, which the caller ignores. The
            // position was restored, so the next read resumes where the previous one stopped.
            return actualReadSize;
        }
    }
}
