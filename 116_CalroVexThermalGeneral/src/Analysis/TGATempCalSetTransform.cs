using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Analysis
{
	/// <summary>
	/// Finds and generates a TGA Temperature Calibration file from a series of TGA Temperature Calibration Standard files.
	/// </summary>
	public class TGATempCalSetTransform : ResultsTransformation
	{
		private const string TGATempCalName = "TGA.CalibrationTypes.CuriePoint";

		/// <summary>
		/// For persistence. Do not change.
		/// </summary>
		[Localizable(false)]
		public static string TypeName { get { return "TGATempCalSetTransformation"; } }

		/// <summary>
		/// Persistence name of the transformation.
		/// </summary>
		public override string Type { get { return TypeName; } }

		/// <summary>
		/// Generated file name modifier
		/// </summary>
		public override string FileNameModifier
		{
			get { return Resources.FileNameModifierTGATempCalSet; }
		}

		/// <summary>
		/// Name of transformation user sees
		/// </summary>
		public override string TransformationName
		{
			get { return Resources.TransformationNameTGATempCalSet; }
		}

		/// <summary>
		/// Check if the results provided is able to transformed into a thermal temp cal set.
		/// </summary>
		/// <param name="results"></param>
		/// <returns></returns>
		public override bool CanTransform(List<IResultsFile> results)
		{
			return CanTransformStatic(results);
		}

		/// <summary>
		/// Check if the results provided is able to transformed into a thermal temp cal set. (Static Method)
		/// </summary>
		/// <param name="results">The results to check.</param>
		/// <returns>True if this can be transformed.</returns>
		public static bool CanTransformStatic(List<IResultsFile> results)
		{
			// An empty selection can never form a calibration set.
			if (results.Count == 0) return false;

			// Only MTGA Discovery instruments qualify; any other or missing thermal instrument
			// returns false.
			var thermalInstrument = MainApp.App is IHasInstrument ? (MainApp.App as IHasInstrument).Instrument as IThermalInstrument : null;

			if (thermalInstrument != null)
			{
				InstrumentType instrumentType = thermalInstrument.InstrumentType;

				if (instrumentType == InstrumentType.MtgaDiscovery)
				{
					// Check result files
					foreach (IResultsFile rf in results)
					{
						NGDataFileInfoPeeker rfi = new NGDataFileInfoPeeker(rf);
						// The last zone of each file is the one checked for calibration data.
						int zi = rf.Count - 1;
						// Every file must come from the Curie point calibration template; one
						// mismatch rejects the whole set.
						if (!(rfi.SampleTemplate == TGATempCalName))
							return false;
						if (!TZUtils.hasCalData(rfi, zi, 100))
							return false;
					}

					// Check permission
					if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting))
					{
						return false;
					}

					return true;
				}
			}

			return false;
		}

        // Special method for a command line version where all data is not loaded into memory
        public static bool CanBeTransformed(List<string> files)
        {
            if (files.Count == 0) return false;

			var thermalInstrument = MainApp.App is IHasInstrument ? (MainApp.App as IHasInstrument).Instrument as IThermalInstrument : null;

			if (thermalInstrument != null)
            {
				if (thermalInstrument.InstrumentType == InstrumentType.MtgaDiscovery)
                {
                    // Check result files
                    foreach (string fn in files)
                    {
                        // Reads file info from disk by name rather than from loaded results, and
                        // checks calibration data without a zone index.
                        NGDataFileInfoPeeker rfi = new NGDataFileInfoPeeker(new NGDataFileInfo(fn, true));
                        if (!(rfi.SampleTemplate == TGATempCalName))
                            return false;
                        else if (!TZUtils.hasCalData(rfi))
                            return false;
                    }

                    // Check permission
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting))
                    {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Check if this transformation can be performed.
		/// </summary>
		/// <param name="results">The results to transform.</param>
		/// <param name="stepIndices">The steps to transform. The steps already verified. Zone is in index 0.</param>
		/// <returns>True if this can be transformed.</returns>
		public override bool CanTransform(IResultsFile results, List<int> stepIndices)
		{
			// Never usable on single steps; this transformation only works on a set of files.
			return false;
		}

		public static List<itempCalTGA> LastCalSet { get; set; }

		/// <summary>
		/// Performs the transformation.
		/// </summary>
		/// <param name="results">The results files.</param>
		/// <param name="baseFileIndex">The index of the file to base the transformed file as.</param>
		/// <returns>A list containing the transformed results file and others.</returns>
		public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
		{
			List<IResultsFile> rfReturn = new List<IResultsFile>();
			baseFileIndex = 0;

			DictionarySr<string, SampleStandardItem> theStandards = null;
			if (MainApp.App is IHasInstrument)
			{
				var thermalInstrument = ((MainApp.App as IHasInstrument).Instrument as IThermalInstrument);
				if (thermalInstrument != null)
					theStandards = thermalInstrument.StandardsItems;
			}

			// All files must share one instrument serial number, and the instrument must supply
			// its standards list.
			if (CalFilesetChecker.CheckFiles(CalFilesetChecker.CalCheckType.InstrumentSerialNumber, ref results) && theStandards != null)
			{
				AutoCalAction aca = AutoCalThermalFactory.AutoAnalyisFromString(Parameter);
				TGATempCalSetFactory tcsf = new TGATempCalSetFactory(results, theStandards, aca);
				if (tcsf.CalSet != null)
				{
					rfReturn.Add(tcsf.CalSet);
					// Kept statically so the item list of the latest set can be reached after the
					// transform.
					LastCalSet = tcsf.TempCals;
					DateTime dt = DateTime.Now;
					string instSerialNum = ((IHasScalars)tcsf.CalSet).ScalarPool.MainBucket[ScalarIds.InstrumentSerialNumber].GetString();
					// Timestamp in year, month, day, hour, minute form, e.g. 20240305_0907.
					string newCalFileName = string.Format("{0}{1}{2}_{3}{4}", dt.Year, dt.Month.ToString("D2"), dt.Day.ToString("D2"), dt.Hour.ToString("D2"), dt.Minute.ToString("D2"));
					string fileName = string.Format(Resources.TempKCellCalFileNameTemplate, instSerialNum, newCalFileName);
					((IResultsFileEx)tcsf.CalSet).FullFileName = "[override]" + fileName;
				}
			}

			return rfReturn;
		}

		/// <summary>
		/// Default views of the transformation.
		/// </summary>
		public override ResultsDocDefaultViews DefaultViews
		{
			get
			{
				ResultsDocDefaultViews ddv = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.ZoneOptionsSolo);
				ddv.AdditionalViews.Add(AppViewType.ThermalTempCalWizardPage);
				return ddv;
			}
		}
	}
}
