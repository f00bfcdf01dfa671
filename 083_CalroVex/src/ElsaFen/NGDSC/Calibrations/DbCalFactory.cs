using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;

using CalroVex.ThermalGeneral.Analysis;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

using CalroVex.Utils;

using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ElsaFen.NGDSC.Calibrations 
{
	/// <summary>
	/// Handles the validation and copying of calibration
	/// scalar data from the active results file to the
	/// corresponding calibration factor structures.
	/// </summary>
	public class DbCalFactory 
	{
		#region class variables
		private const double secPerMin  = 60.0;

		private const double toMicro    = 1000000.0;
		private const double toMGrams   = 1000000.0;

		private readonly IResultsFile rf;           // results file
		private readonly IResultsZone rz;           // results zone 
		private readonly ScalarBucket sb;           // scalar bucket
        
		//
        // drop-down menu data strings
		//
		private readonly string nameStr;
		private readonly string descStr;

		private readonly string calId;
		private readonly string tzeroId;
		private readonly string expId;

        //
        // used to build the calibration file folder
        //
        private const string calDirTemplate = @"CalroVex\TRIOS\{0}\CalibrationDocs\{1}";

        private const string dscName = @"Discovery DSC";
		#endregion

		/// <summary>
		/// construct the DbCalFactory object
		/// </summary>
		/// <param name="doc">active results document</param>
		/// <param name="nameStr">calibration file identifier</param>
		/// <param name="descStr">calibration file description</param>
		public DbCalFactory(IResultsDoc doc, string nameStr, string descStr) 
		{
			// 
			// save the name and description
			//
			this.nameStr = nameStr;
			// An empty description is replaced by the resource placeholder, so the record never
			// carries an empty description; a null descStr throws here.
			this.descStr = (descStr.Length > 0) ? descStr : Resources.CalFactory_Empty;

			if (doc != null) 
			{
				//
				// set the calibration data factory values
				//
				rf = doc.Results;
				// Only the first results zone is used; the heat capacity builders read rf[0] again
				// for the matrix.
				rz = rf[0];                     // only interested in 1st results zone
				sb = rf.ScalarPool.MainBucket;  // main scalar bucket
                //
                // validate versus Discovery DSC
                //
                IsValid = setDSC();
                //
				// generate the calibration GUID and recover the
				// t-zero calibration and experiment IDs from the scalar data
				//
				calId   = System.Guid.NewGuid().ToString("D");
				tzeroId = getString(ThermalScalarIds.TZereoCalId);
				expId   = getString(ThermalScalarIds.ExperimentId);
			} else IsValid = false;
		}

        /// <summary>
        /// check if the currently open instrument is Discovery DSC
        /// </summary>
        /// <returns>true if Discovery DSC</returns>
        private bool setDSC() 
        {
            // The factory is only valid when the running application exposes an instrument of the
            // DiscoveryDSC type; any other host makes every Build method return null.
            IHasInstrument hi = Utils.MainApp.App as IHasInstrument;

            if ((hi != null) && 
                (hi.Instrument.InstrumentType == InstrumentType.DiscoveryDSC)) 
                return true;

            return false;
        }

        /// <summary>
		/// results file instance is valid
		/// </summary>
		public bool IsValid 
		{
            // Has a public setter, so callers can force the Build methods to return null or to
            // run.
            get; set;
		}

        /// <summary>
        /// dump the CalFactory scalar bucket to "Output" window for debug.
        /// </summary>
		[Localizable(false)]
		public void DumpScalars() 
		{
            if (IsValid) {
                Trace.WriteLine(@"DbCalFactory.DumpScalars(): " + sb.Count);
                foreach (Scalar s in sb)
                    Trace.WriteLine("   " + s);
            }
        }

        /// <summary>
        /// dump the calibration data common to all cal v-structs
        /// </summary>
        /// <param name="baseCal">calibration v-struct</param>
        [Localizable(false)] 
		private void dumpBaseCal(dbBaseTCalData baseCal) 
		{
			Trace.WriteLine("Name      : " + baseCal.name);
			Trace.WriteLine("Desc      : " + baseCal.description);
			Trace.WriteLine("CalType   : " + baseCal.calibrationType);
			Trace.WriteLine("CellSerial: " + baseCal.cellSerialNumber);
			Trace.WriteLine("Cooler    : " + baseCal.coolerType);
			Trace.WriteLine("GasType   : " + baseCal.purgeGas);
			Trace.WriteLine("HeatRate  : " + baseCal.heatingRate);
			Trace.WriteLine("");
			Trace.WriteLine("TZeroId  : " + baseCal.tzeroguid);
			Trace.WriteLine("ExpId    : " + baseCal.experimentGuid);
			Trace.WriteLine("CalId    : " + baseCal.calibrationGuid);
		}

		/// <summary>
		/// dump the temperature calibration data for debug
		/// </summary>
		/// <param name="tempCal">temp calibration v-struct</param>
		[Localizable(false)] 
		public void DumpTempCal(dbTempCalData tempCal) 
		{
			dumpBaseCal(tempCal);

			// Dimension 0 is the heat-flow type and dimension 1 the standard, so the outer loop
			// runs over standards and the inner over heat flows, indexing as [j, i].
			int numStandards = tempCal.temperatureTable.standardNames.GetLength(1);
			int numHeatFlows = tempCal.temperatureTable.standardNames.GetLength(0);

			Trace.WriteLine("Standards: " + numStandards + " HeatFlows: " + numHeatFlows);
			for (int i = 0; i < numStandards; i += 1) 
			{                
				for (int j = 0; j < numHeatFlows; j += 1) 
				{
					Trace.WriteLine("[" + i + "," + j + "] String: " + tempCal.temperatureTable.standardNames[j, i]);
					// Third index 0 holds the reference melt temperature and 1 the measured one,
					// matching the layout written by fillTempStruct.
					Trace.Write(" Ref: "  + tempCal.temperatureTable.tempValues[j, i, 0]);
					Trace.Write(" Meas: " + tempCal.temperatureTable.tempValues[j, i, 1]);
					Trace.WriteLine("");
				}
			}
		}

		/// <summary>
		/// dump the cell constant calibration data for debug
		/// </summary>
		/// <param name="kCellCal">cell constant calibration v-struct</param>
		[Localizable(false)] 
		public void DumpKCellCal(dbKCellCalData kCellCal) 
		{
			dumpBaseCal(kCellCal);

			for (int row = 0; row < 3; row++) 
			{
				Trace.WriteLine(row + " : " + kCellCal.cellConstant[row]);
			}
		}

		/// <summary>
		/// fill the dbTZeroCalData structure from the active results doc
		/// </summary>
		public dbTZeroCalData BuildTZeroCalibration() 
		{
			// Every Build method returns null when IsValid is false, so callers must check for
			// null.
			dbTZeroCalData calData = null;

			if (IsValid) 
			{
				calData = new dbTZeroCalData(calId);
				updateBaseTCal(calData);

				// Fixed heat flow type for the t-zero record; the other records take theirs from
				// the data.
				calData.heatFlowType = "T4P";

				//
				// t-zero specific information
				//
				calData.lowerTemp = getFloat(ThermalScalarIds.LowerTempLimit);
				calData.upperTemp = getFloat(ThermalScalarIds.UpperTempLimit);
				//
				// slope and offsets for H, R and D
				//
				calData.deltaT_Slope  = getFloat(ThermalScalarIds.DeltaTCalSlope	, toMicro);
				calData.deltaT_Offset = getFloat(ThermalScalarIds.DeltaTCalOffset	, toMicro);

				calData.deltaT0_Slope  = getFloat(ThermalScalarIds.DeltaTZeroCalSlope	, toMicro);
				calData.deltaT0_Offset = getFloat(ThermalScalarIds.DeltaTZeroCalOffset	, toMicro);
				//
				// material and mass
				//
				calData.material = getString(ScalarIds.Material);
				// Sample size is multiplied by a million, the same scale used for every mass in
				// these records.
				calData.mass     = getFloat	(ScalarIds.ThermalSampleSize, toMicro);
				//
				// more t-zero specific stuff
				//
				calData.csrs = TZeroCalResultsFactory.TZeroBlob(rf);
			}

			return calData;
		}
        
		/// <summary>
		/// fill the dbKCellCalData structure from the active results doc and the current calCol
		/// </summary>
		/// <param name="tciSet">list of temperature calibration data</param>
		/// <param name="usedCnt">number of entries used in calibrating</param>
		public dbKCellCalData BuildKCellCalibration(
			List<tempCalItem> tciSet, out int usedCnt) 
		{
			dbKCellCalData calData = null;
			usedCnt = 0;

			if (IsValid) 
			{
				// Cell-constant, temperature and heat-capacity records are keyed by the t-zero
				// calibration ID read from the scalars, while the t-zero record itself is keyed by
				// the new calId.
				calData = new dbKCellCalData(tzeroId);
                // updateBase also sets calibrationGuid to calId, so the next assignment must come
                // after it to replace that value.
                updateBase(calData);                        // copy base attributes
                //
				// use experiment calibration ID as cellConstant's ID
				//
				calData.calibrationGuid = getString(ThermalScalarIds.AltCalibrationId);
				//
				// build the cell constant matrix from the cal set data
				//
				double[] sums = new double[3] { 0.0, 0.0, 0.0 };
				int[] counts = new int[3] { 0, 0, 0 };
				
				TempCalType ttt = TempCalType.HeatFlow;
				double sum = 0.0;
				foreach (tempCalItem tci in tciSet) 
				{
					if (tci.UseKCell) 
					{
						usedCnt++;

						for (int col = 0; col < 3; col++) 
						{
							// Columns 0 to 2 map to TempCalType values 1 to 3, so the enum values
							// must stay contiguous from 1; after the loop ttt is the type for
							// column 2, which becomes heatFlowType.
							ttt = (TempCalType)(col + 1);
							// A NaN factor is skipped and not counted, so each column averages
							// only the items that produced a value for that heat-flow type.
							double k = tci.GetKCell(ttt);
							if(!Double.IsNaN(k)) 
							{
								sums[col] += k;
								counts[col]++;
							}
						}
						// Mass is summed once per used item, even when all three of its factors
						// are NaN, so the mass average divides by usedCnt and not by the column
						// counts.
						sum += tci.SampleMass;
					}
				}
                //
                // average, or 1.0 if [col] count is 0
                // 
                float[] vals = new float[3];
                // A column with no valid factor defaults to 1.0; for example two used items with
                // factors 1.02 and 0.98 in a column give 1.00.
                for (int ii = 0; ii < 3; ii++)
                    vals[ii] = (counts[ii] > 0) ? (float)(sums[ii] / counts[ii]) : 1.0f;

                calData.cellConstant = vals;
				// If no item has UseKCell, ttt keeps its initial HeatFlow value.
				calData.heatFlowType = ttt.ToString();
				//
				// material and mass
				//
				calData.material = getString(ScalarIds.Material);
				// Sample mass is averaged over used items and scaled by a million; two items of
				// 0.004 and 0.006 give 5000. With no used items the mass is 0, not NaN.
				calData.mass     = (usedCnt > 0) ? (float)((sum / usedCnt) * toMicro) : 0.0f;
			}

			return calData;
		}

		/// <summary>
		/// fill the dbTempCalData structure from the active results doc and the current calCol
		/// </summary>
		/// <param name="tciSet">list of temperature calibration data</param>
		/// <param name="usedCnt">number of entries used in calibrating</param>
		public dbTempCalData BuildTempCellConstCalibration(
			List<tempCalItem> tciSet, out int usedCnt) 
        {
			dbTempCalData calData = null;
			usedCnt = 0;

			if (IsValid) 
			{
				calData = new dbTempCalData(tzeroId);
                updateBase(calData);                        // copy base attributes
				//
				// build the temperature calibration
				//
				usedCnt = fillTempStruct(calData, tciSet);
				//
				// type of heat flow
				//
				calData.heatFlowType = (tciSet.Count > 0) ? tciSet[0].MyHf.ToString() : TempCalType.HeatFlow.ToString();
				//
				// material
				//
				calData.material = getString(ScalarIds.Material);
			}

			return calData;
		}

        /// <summary>
        /// fill the temperature calibration matrix in the dbTempCalData vstruct
        /// </summary>
        /// <param name="tempCal">temp calibration vstruct</param>
        /// <param name="calSet">list of temperature calibration data</param>
        /// <returns>number of used entries from calSet</returns>
        private int fillTempStruct(dbTempCalData tempCal, List<tempCalItem> calSet) 
        {
			int mib = 5;
			int calCnt = calSet.Count;
			// Only the first five standards are read, even if later ones are flagged for use; the
			// table is assumed to have room for five columns.
			calCnt = (calCnt > mib) ? mib : calCnt;           // max of 5 temp cal standards
			int usedCnt = 0;

			double sampleMass = 0.0;
			dbTempCalData.tempTableStruct temp = tempCal.temperatureTable;

			for (int ii = 0; ii < calCnt; ii++) 
			{
				tempCalItem tci = calSet[ii];

				// Columns for unused standards are left as they were in the table, so a used
				// standard keeps its list position and the table can contain gaps.
				if (tci.UseTemp) 
				{
					usedCnt++;                          // used count
					
					for (int jj = 0; jj < 3; jj++) 
					{
						TempCalType ttt = (TempCalType)(jj + 1);

						string name = tci.Name;         // temp cal standard name
                        // 
                        // do not translate this string!
                        //
						temp.standardNames[jj, ii] = name;

						double tRef = tci.TMeltRef;     // temp cal standard ref value
						double tMeas = tci.GetTm(ttt);  // temp cal standard meas value
						temp.tempValues[jj, ii, 0] = (float)tRef;
						// A NaN measured temperature is replaced by the reference value, so that
						// point carries no correction.
						temp.tempValues[jj, ii, 1] = (float)((double.IsNaN(tMeas)) ? tRef : tMeas);
					}

					sampleMass += tci.SampleMass;
				}
			}
            //
            // average, or 0.0 if usedCnt is 0
            //
            tempCal.mass = (usedCnt > 0) ? (float)((sampleMass / usedCnt) * toMicro) : 0.0f;

			return usedCnt;
		}

		/// <summary>
		/// fill the dbStdHCCalData structure from the active results doc
		/// </summary>
		public dbStdHCCalData BuildStdHeatCapCalibration() {
			dbStdHCCalData calData = null;

			if(IsValid) 
			{
				calData = new dbStdHCCalData(tzeroId);
                updateBase(calData);                        // copy base attributes
                //
				// material for the current sample
				//
				calData.material = getString(ScalarIds.Material);
				//
				// heat flow type
				//
				calData.heatFlowType = getString(ThermalScalarIds.SelectHeatFlow);
				//
				// sample mass in ug
				//
				calData.mass = getFloat(ScalarIds.ThermalSampleSize, toMicro);
				//
				// build the heat capacity array
				//
				calData.directHeatCapacity = buildCpArray();
			}

			return calData;
		}

		/// <summary>
		/// build an array of float from the results data (not scalars)
		/// </summary>
		/// <returns>array of floats</returns>
		private float[,] buildCpArray() 
		{
			Guid cpCalId = ThermalVariableConstants.HeatCapacityCalFactor;

			if (IsValid) {
				// Real data is returned only for a modulated procedure with ramp type 2; every
				// other case falls through to the one-row default.
				if ( (rz.ProcedureType == ProcedureType.TemperatureProgrammedModulated) && 
					 (rz.RampType == 2)) 
				{
					ResultsMatrix rmat = rf[0].Matrix;          // v-test to speed up result handling
					if (rmat.ContainsVariable(cpCalId) ) 
					{
						// PointCount is taken once, so rows added after this point are not copied.
						int row = rmat.PointCount;               // number of rows in the results so far
						float[,] crvData = new float[row,2];
						for(int ii = 0; ii < row; ii++) 
						{
							// Column 0 is read by variable index 0, unlike buildRevCpArray, which
							// looks up the temperature index explicitly.
							crvData[ii, 0] = (float)rmat.GetDouble(0, ii);
							crvData[ii, 1] = (float)rmat.GetDouble(cpCalId, ii);
						}
						return crvData;                        // one variable          
					}
				}
			}
			//
			// use default values of slope 0.0 and intercept of 1.0
			//
			float[,] defaultCp = new float[1,2] { {0.0f, 1.0f} };
			return defaultCp;
		}

		/// <summary>
		/// fill the dbRevHCCalData structure from the active results doc
		/// </summary>
		public dbRevHCCalData BuildRevHeatCapCalibration() 
		{
			dbRevHCCalData calData = null;

			if(IsValid) 
			{
				calData = new dbRevHCCalData(tzeroId);
                updateBase(calData);                        // copy base attributes
                //
				// material for the current sample
				//
				calData.material = getString(ScalarIds.Material);
				//
				// heat flow type
				//
				calData.heatFlowType = getString(ThermalScalarIds.SelectHeatFlow);
				//
				// sample mass in ug
				//
				calData.mass = getFloat(ScalarIds.ThermalSampleSize, toMicro);
				//
				// build the reverse heat capacity array
				//
				calData.reversingHeatCapacity = buildRevCpArray();
			}

			return calData;
		}

		/// <summary>
		/// build an array of float from the results data (not scalars)
		/// </summary>
		/// <returns>array of floats</returns>
		private float[,] buildRevCpArray() 
		{
			Guid vTempId = VariableConstants.Temperature;
			Guid crvCpId = ThermalVariableConstants.HeatCapacityCalFactor;

			if (IsValid) 
			{
				if ( (rz.ProcedureType == ProcedureType.TemperatureProgrammedModulated) && 
					 (rz.RampType == 9)) 
				{
					ResultsMatrix rmat = rf[0].Matrix;          // v-test to speed up result handling
					if (rmat.ContainsVariable(vTempId) && rmat.ContainsVariable(crvCpId) ) 
					{
						int vTemp = rmat.GetVariableIndex(vTempId);
                        int row = rmat.PointCount;              // number of rows in the results so far
						float[,] crvData = new float[row,2];
						for(int ii = 0; ii < row; ii++) 
						{
							crvData[ii, 0] = (float)rmat.GetDouble(vTemp, ii);
							crvData[ii, 1] = (float)rmat.GetDouble(crvCpId, ii);
						}
						return crvData;          // one variable          
					}
				}
			}
			//
			// use default values of slope 0.0 and intercept of 1.0
			//
			float[,] defaultCp = new float[1,2] { {0.0f, 1.0f} };
			return defaultCp;
		}

        /// <summary>
        /// copy attributes held in results base scalars to calibration struct
        /// </summary>
        /// <param name="calBase">the calibration base struct (v-struct)</param>
        private void updateBase(dbBaseCalData calBase)
        {
            calBase.mass                 = getFloat	(ScalarIds.ThermalSampleSize            , toMicro);
            calBase.coolerType           = getString	(ThermalScalarIds.CoolerTypeId);
            calBase.cellSerialNumber     = getString	(ThermalScalarIds.CellSerialNumber);
            // The heating rate scalar is multiplied by 60, for example 0.5 becomes 30.
            calBase.heatingRate          = getFloat	(ScalarIds.HeatingRate                  , secPerMin);
            calBase.panType              = getString	(ThermalScalarIds.PanTypeId);
            calBase.purgeGas             = getString	(ThermalScalarIds.GasTypeId);
            //
            // GUIDs generated for this calibration process
            //
            calBase.experimentGuid       = expId;
            calBase.calibrationGuid      = calId;
            //
            // descriptive strings from project drop-down
            //
            calBase.name                 = nameStr;
            calBase.description          = descStr;
            //
            // instrument serial number
            //
            calBase.instrumentID         = InstStartupInfo.GetInstrumentTypeID(rf.InstrumentType.ToString());
            // Indexes the main bucket directly, without the Contains check that getString uses.
            calBase.instrumentSerialNumber = 
                rf.ScalarPool.MainBucket[ScalarIds.InstrumentSerialNumber].GetString();
        }

        /// <summary>
        /// copy attributes held in results base scalars to calibration struct
        /// </summary>
        /// <param name="calBase">the calibration base struct (v-struct)</param>
        private void updateBaseTCal(dbBaseTCalData calBase)
        {
            calBase.coolerType           = getString	(ThermalScalarIds.CoolerTypeId);
            calBase.cellSerialNumber     = getString	(ThermalScalarIds.CellSerialNumber);
            calBase.heatingRate          = getFloat	(ScalarIds.HeatingRate                  , secPerMin);
            calBase.panType              = getString	(ThermalScalarIds.PanTypeId);
            calBase.purgeGas             = getString	(ThermalScalarIds.GasTypeId);
            //
            // GUIDs generated for this calibration process
            //
            calBase.experimentGuid       = expId;
            calBase.calibrationGuid      = calId;
            //
            // descriptive strings from project drop-down
            //
            calBase.name                 = nameStr;
            calBase.description          = descStr;
            //
            // instrument serial number
            //
            calBase.instrumentID         = InstStartupInfo.GetInstrumentTypeID(rf.InstrumentType.ToString());
            calBase.instrumentSerialNumber = 
                rf.ScalarPool.MainBucket[ScalarIds.InstrumentSerialNumber].GetString();
        }

        /// <summary>
        /// copy string scalar data field to a structure
        /// </summary>
        /// <param name="id">guid identifying result file scalar</param>
        /// <returns>string from scalar or "reason"</returns>
        private string getString(Guid id) {

			if (sb.Contains(id)) 
			{
				string str = sb[id].GetString();
				// An empty scalar and a missing scalar yield two different resource strings, so
				// the record shows which case occurred; the result is never an empty string.
				return (str.Length > 0) ? str : Resources.CalFactory_Empty;
			}

			return Resources.CalFactory_Missing;
		}

		/// <summary>
		/// copy floating point scalar data field to a structure with scaling
		/// </summary>
		/// <param name="id">guid identifying result file scalar</param>
		/// <param name="factor">scaling factor</param>
		/// <returns>scaled float from scalar or NaN</returns>
		private float getFloat(Guid id, double factor) {

			if (sb.Contains(id)) 
			{
				return (float)(sb[id].GetDouble() * factor);
			}

			// A missing scalar gives NaN, not zero, so it stays distinguishable downstream.
			return float.NaN;
		}

		/// <summary>
		/// copy floating point scalar data field to a structure
		/// </summary>
		/// <param name="id">guid identifying result file scalar</param>
		/// <returns>float from scalar or NaN</returns>
		private float getFloat(Guid id) 
		{
			if (sb.Contains(id)) 
			{
				return (float)(sb[id].GetDouble());
			}

			return float.NaN;
		}

        #region File name validity and save cal file
        /// <summary>
        /// build the full calibration file path name and create its folder.
        /// </summary>
        /// <param name="dsc">the DSC instrument</param>
        /// <param name="fileName">post-update calibration file name</param>
        /// <param name="fullPathName">file name with folder path</param>
        /// <returns>true if the file name and path are valid</returns>
        public static bool BuildCalibrationFile(
            DSCInstrument dsc, string fileName, out string fullPathName)
        {
            //
            // prepare the full pathname
            //
            fullPathName = "";
            //
            // check for invalid file name characters
            //
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // The bare file name is checked before any folder is created, so a rejected name
            // leaves nothing on disk.
            if (fileName.IndexOfAny(invalidChars) >= 0) return false;
            //
            // paths must be absolute path + folder name
            //
            string combined = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The folder is built per instrument serial number under the shared application data
            // root.
            string calPath  = string.Format(calDirTemplate, dscName, dsc.SerialNumber);
            //
            // create the calibration folder
            //
            combined = Path.Combine(combined, calPath);
            // Creating the folder is done even if the later path check fails; CreateDirectory does
            // nothing if the folder already exists.
            Directory.CreateDirectory(combined);
            //
			// file path must be: root path + folder path (original) + file name
            //
            fullPathName = Path.Combine(combined, fileName);
            //
            // next check for the invalid characters regarding path names
            //
            invalidChars = Path.GetInvalidPathChars();
            return fullPathName.IndexOfAny(invalidChars) < 0;
        }

        /// <summary>
        /// save the calibration file in the calibration folder.
        /// </summary>
        /// <returns>true if the file was saved</returns>
        public static bool SaveCalibrationFile
            (DSCInstrument dsc, string fileNameNew, IResultsDoc doc, string calTypeStr)
        {
            bool ret = false;
            //
            // prepare the full pathname
            //
            string fullPathName;
            //
            // if name is valid the calibration folder is created
            //
            if (BuildCalibrationFile(dsc, fileNameNew, out fullPathName)){

                // Any extension the user typed is replaced with "tri".
                fullPathName = System.IO.Path.ChangeExtension(fullPathName, "tri");
                // The document takes the new file name before saving, so it keeps that name even
                // if the save fails.
                doc.FileName = fullPathName;
                //
                // save the calibration file now
                //
                if (doc.Save(null)) {
                    string saveOk = string.Format(Resources.CalFactory_SaveOk, calTypeStr, fullPathName);
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 10800, saveOk);
                    ret = true;
                } else {
                    string saveErr = string.Format(Resources.CalFactory_SaveFailed, calTypeStr, fullPathName);
                    MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10801, saveErr);
                }

            } else {

                // Reached when the name or path check fails; the file is not saved and false is
                // returned.
                string saveErr = string.Format(Resources.CalFactory_SaveException, calTypeStr);
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10801, saveErr);
            }
            return ret;
        }
        #endregion
    }
}
