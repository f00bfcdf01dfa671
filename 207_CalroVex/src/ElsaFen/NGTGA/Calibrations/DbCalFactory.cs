/*
 * Builds Curie-point temperature calibration records for the NGTGA instrument from the scalars of
 * a results document, and saves calibration documents under a folder named for the instrument
 * serial. The constructor captures the document's main scalar bucket and decides IsValid: a
 * document must be given and the running app's instrument must be NGTGA. It also creates one
 * calibration GUID for the factory's lifetime. BuildCuriePtCalibration fills the shared header
 * fields through updateBase, then copies the selected temperature entries through fillTempStruct.
 * The static SaveCalibrationFile resolves the path via BuildCalibrationFile, gives it a .tri
 * extension, saves the document and reports the outcome as a notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	public class DbCalFactory
	{
		#region PrivateMembers - NOP
		/// <summary>
		/// Multiplier updateBase applies to the heating-rate scalar, e.g. 0.5 becomes 30.0.
		/// </summary>
		const double secPerMin = 60.0;
		const double toMicro = 1e6, toMGrams = 1e6;
		//-----------------------------------
		readonly IResultsFile rf = null;
		readonly ScalarBucket sb;
		/// <summary>
		/// The constructor sets this, but the setter is public, so callers can override it.
		/// </summary>
		public bool IsValid { get; set; }
		readonly string nameStr;
		readonly string descStr;
		string missingStr = Resources.CalFactory_Missing;
		string emptyStr = Resources.CalFactory_Missing;
		/// <summary>
		/// Generated once per factory, so every calibration built by the same instance carries the
		/// same calibration GUID.
		/// </summary>
		readonly string calId;
		readonly string expId;
		//-------------File naming-------------------
		const string calDirTemplate = @"CalroVex\TRIOS\{0}\CalibrationDocs\{1}";
		const string tgaName = "Discovery TGA";
		#endregion

		#region Ctors/Dtors and Destroyers - public
		public DbCalFactory(IResultsDoc doc, string nameStr, string descStr)
		{
			this.nameStr = nameStr;
			// descStr must not be null; an empty description is replaced by the empty-value
			// resource text.
			this.descStr = descStr.Length>0 ? descStr : Resources.CalFactory_Empty;
			if (doc != null)
			{
				rf = doc.Results;
				sb = rf.ScalarPool.MainBucket;
				// Validity is decided before the ids are read, but the ids are filled for any
				// non-null document even when validity is false.
				IsValid = setTGA();
				// The "D" format gives 32 hex digits in hyphen-separated groups, 36 characters.
				calId = Guid.NewGuid().ToString("D");
				expId = getString(ThermalScalarIds.ExperimentId);
			}
			else
			{
				IsValid = false;
			}
			return;
		}

		private bool setTGA()
		{
			if (MainApp.App is IHasInstrument)
			{
				// Only this exact instrument type makes the factory valid; an app without an
				// instrument also yields false.
				if ((MainApp.App as IHasInstrument).Instrument.InstrumentType == InstrumentType.NGTGA)
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region PublicInterface
		[Localizable(false)] //extracting some data for debug purpose.
		public void DumpScalars()
		{
			// Writes nothing for an invalid factory, since sb may be null then.
			if (IsValid)
			{
				System.Diagnostics.Trace.WriteLine("DbCalFactory.DumpScalars(): " + sb.Count);
				foreach (var scalar in sb)
				{
					System.Diagnostics.Trace.WriteLine("   " + scalar);
				}
			}
			return;
		}
		[Localizable(false)] //extracting some data for debug purpose.
		private void dumpBaseCal(dbBaseTCalData baseCal)
		{
			System.Diagnostics.Trace.WriteLine("Name      : " + baseCal.name);
			System.Diagnostics.Trace.WriteLine("Desc      : " + baseCal.description);
			System.Diagnostics.Trace.WriteLine("CalType   : " + baseCal.calibrationType);
			System.Diagnostics.Trace.WriteLine("GasType   : " + baseCal.purgeGas);
			System.Diagnostics.Trace.WriteLine("HeatRate  : " + baseCal.heatingRate);
			System.Diagnostics.Trace.WriteLine("");
			System.Diagnostics.Trace.WriteLine("ExpId    : " + baseCal.experimentGuid);
			System.Diagnostics.Trace.WriteLine("CalId    : " + baseCal.calibrationGuid);
		}
		[Localizable(false)] //extracting some data for debug purpose.
		public void DumpTempCal(dbCuriePtCalData tempCal)
		{
			this.dumpBaseCal(tempCal);
			// Dump some standards and data.
			//-------------Table size information-------------------------
			var maxStandards = tempCal.temperatureTable.standardNames.GetLength(1);
			// Dimension 1 holds the standards and dimension 0 the heat-flow rows, so the element
			// is read as [i, n] while the label prints [n, i].
			var maxHeatFlows = tempCal.temperatureTable.standardNames.GetLength(0);
			//-------------standards information--------------------------
			System.Diagnostics.Trace.WriteLine("Standards: " + maxStandards + " HeatFlows: " + maxHeatFlows);
			for (var n = 0; n < maxStandards; n++)
			{
				for (var i = 0; i < maxHeatFlows; i++)
				{
					System.Diagnostics.Trace.WriteLine("[" + n + "," + i + "] String: " + tempCal.temperatureTable.standardNames[i, n]);
					// Write rather than WriteLine keeps Ref and Meas on one line after the name,
					// and the empty WriteLine below ends that line.
					System.Diagnostics.Trace.Write(" Ref: " + tempCal.temperatureTable.tempValues[i, n, 0]);
					System.Diagnostics.Trace.Write(" Meas: " + tempCal.temperatureTable.tempValues[i, n, 1]);

					System.Diagnostics.Trace.WriteLine("");
				}
			}
			return;
		}
		/// <summary>
		/// Build small calibration
		/// </summary>
		/// <param name="tciSet">Selected Temperature calibration data</param>
		/// <param name="usedCnt">Number of selected values</param>
		/// <param name="isTruncated">true if there are too many values to fit struture</param>
		/// <returns></returns>
		public dbCuriePtCalData BuildCuriePtCalibration(List<itempCalTGA> tciSet, out int usedCnt, out bool isTruncated)
		{
			dbCuriePtCalData outCal	= null;
			usedCnt = 0;
			isTruncated = false;
			// An invalid factory returns null with usedCnt 0 and isTruncated false, so callers
			// must check for null.
			if (this.IsValid)
			{
				outCal = new dbCuriePtCalData();
				// Header fields come first, then the table rows; the two steps touch different
				// parts of the record.
				updateBase(outCal);
				usedCnt = this.fillTempStruct(outCal, tciSet, out isTruncated);
			}
			return outCal;
		}
		#endregion

		#region PrivateMembers
		#region Fillers
		/// <summary>
		/// Walks calSet in order, skips entries with UseTemp false, and fills row 0 only. With a
		/// table width of 3 and UseTemp flags true, false, true, true, true, entries 0, 2 and 3
		/// land in slots 0 to 2. Entry 4 then sets isTruncated and stops the loop, and 3 is
		/// returned.
		/// </summary>
		private int fillTempStruct(dbCuriePtCalData tempCal, List<itempCalTGA> calSet, out bool isTruncated)
		{
			var tempTable = tempCal.temperatureTable;
			//-------------Table size checks------------------------------
			var maxStandards = tempTable.standardNames.GetLength(1);	//was (X,Y) now (Y,X)
			var calSetLength = calSet.Count;
			var usedTempSets = 0;		//precount - default maxStandards
			isTruncated = false;
			for (var t = 0; t < calSetLength; t++)
			{
				var tci = calSet[t];
				if (tci.UseTemp == false) continue;
				// The width check comes after the UseTemp check, so unused entries past a full
				// table do not mark it truncated.
				if (usedTempSets == maxStandards) {isTruncated = true;break;}
				var slot = usedTempSets ++;
				// Rows are written at the count of used entries, so skipped entries leave no gaps
				// and the slot always stays below the table width.
				tempTable.standardNames[0, slot]	= tci.Name;
				var TMeltRef	= (double)tci.TMeltRef;
				var TMelt		= (double)tci.TMelt;
				tempTable.tempValues[0, slot, 0]	= (float)TMeltRef;
				// A NaN measured value falls back to the reference, so that slot's reference and
				// measured values are equal.
				tempTable.tempValues[0, slot, 1]	= (float)(double.IsNaN(TMelt) ? TMeltRef : TMelt);
			}
			return usedTempSets;
		}


		#endregion

		#region Scalar Reading
		private void updateBase(dbBaseCalData calBase)
		{
			// Filling in the basic stuff
			calBase.heatingRate				= getFloat(ScalarIds.HeatingRate, secPerMin);
			calBase.panType					= getString(ThermalScalarIds.PanTypeId);
			calBase.purgeGas				= getString(ThermalScalarIds.GasTypeId);
			calBase.experimentGuid			= expId;
			calBase.calibrationGuid			= calId;
			calBase.name					= nameStr;
			calBase.description				= descStr;
			// The instrument type id is looked up from the results file's instrument type name.
			calBase.instrumentID 			= InstStartupInfo.GetInstrumentTypeID(rf.InstrumentType.ToString());
			// Read straight from the bucket rather than through getString, so it gets neither the
			// missing nor the empty substitute text.
			calBase.instrumentSerialNumber	= ((SuperValue)rf.ScalarPool.MainBucket[ScalarIds.InstrumentSerialNumber]).GetString();
		}


		/// <summary>
		/// Three outcomes: a present, non-empty scalar returns its text; a present but empty one
		/// returns the empty-value resource; an absent one returns the missing-value resource.
		/// </summary>
		private string getString(Guid id)
		{
			// cause of unknown value to be a blank field in the cal folder.
			if (sb.Contains(id))
			{
				var s = ((SuperValue)sb[id]).GetString();
				return s.Length>0 ? s : Resources.CalFactory_Empty;
			}
			return Resources.CalFactory_Missing;
		}
		/// <summary>
		/// Returns NaN for an absent scalar; otherwise the numeric value times factor, narrowed to
		/// float.
		/// </summary>
		private float getFloat(Guid id, double factor)
		{
			if (sb.Contains(id))
			{
				return (float)(((SuperValue)sb[id]).GetNumericValue() * factor);
			}
			return float.NaN;
		}
		private float getFloat(Guid id)
		{
			if (sb.Contains(id))
			{
				return (float)((SuperValue)sb[id]).GetNumericValue();
			}
			return float.NaN;
		}
		#endregion
		#endregion
		#region Static methods for building file.
		/// <summary>
		/// Returns false with an empty path when fileName has invalid file-name characters.
		/// Otherwise it creates the per-serial folder under common application data (a no-op if it
		/// exists) and combines the name into it. It fails again only if that full path has invalid
		/// path characters. On that late failure, fullPathName is already filled and the folder
		/// already exists.
		/// </summary>
		public static bool BuildCalibrationFile(TGAInstrument tga, string fileName, out string fullPathName)
		{
			fullPathName = "";

			//For filenames
			var invalidFilePathCharacters = new string(Path.GetInvalidFileNameChars());
			if (fileName.IndexOfAny(invalidFilePathCharacters.ToCharArray()) >= 0) return false;

			var myCalRoot = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			var subDir = string.Format(calDirTemplate, tgaName, tga.SerialNumber);
			myCalRoot = Path.Combine(myCalRoot, subDir);					//create sub-directory
			Directory.CreateDirectory(myCalRoot);
			//-------------------------------------------
			fullPathName = Path.Combine(myCalRoot, fileName);
			//For entire path, and can't know fullPath without building file name.
			invalidFilePathCharacters = new string(Path.GetInvalidPathChars());
			if (fullPathName.IndexOfAny(invalidFilePathCharacters.ToCharArray()) >= 0) return false;	//diagnostic message?
			return true;
		}
		public static bool SaveCalibrationFile(TGAInstrument tga, string fileNameNew, IResultsDoc doc, string calTypeStr)
		{
			var bOk = false;
			string fullPathName;
			string msg;
			if (BuildCalibrationFile(tga, fileNameNew, out fullPathName))
			{
				// ChangeExtension replaces any extension the caller gave, or adds one if there is
				// none.
				fullPathName = Path.ChangeExtension(fullPathName, "tri");
				// The name is set before Save so the document writes to the new path.
				doc.FileName = fullPathName;      //new so must set this
				//by switching the doc, we can set the Title etc.                        
				if (doc.Save(null))
				{
					msg = string.Format(Resources.CalFactory_SaveOk, calTypeStr, fullPathName);                  // "T Curie file was successfully saved to:\n\n{0}",
					// Success is reported without a dialog; both failure branches below open one,
					// at error or critical level.
					MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, 10900, msg, null);

					bOk = true;
				}
				else
				{
					msg = string.Format(Resources.CalFactory_SaveFailed, calTypeStr, fullPathName);            // "There was a problem saving the {0} Correction data.\n\nTarget file attempted:\n\n{1}" 
					MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10901, msg, null);
				}
			}
			else
			{
				msg = string.Format(Resources.CalFactory_SaveException, calTypeStr);                            // "There was an unexpected problem saving the {0} Correction file.\n\nSee event logs for 
				MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical, 10902, msg, null);
			}
			// True only when the path was valid and the document saved.
			return bOk;
		}
		#endregion
	}
}
