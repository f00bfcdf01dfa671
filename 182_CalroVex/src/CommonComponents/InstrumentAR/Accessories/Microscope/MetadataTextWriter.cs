/*
 * Writes microscope recording settings out as metadata, reading every value from SettingsProvider,
 * which must be set before any call. StoreMetadata writes two files for an image: a tab-separated
 * numeric "log" file and a Unicode "txt" file of key=value lines. GetMetadata returns the same
 * key=value text as a string. Both key=value outputs come from MakeMetaDataFileText, which writes
 * through a MetadataTarget, so one sequence of entries can go to either a TextWriter or a
 * StringBuilder. File errors of the caught types come back as message text instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.RheologyGeneral;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.ConeAndPlate;
using CalroVex.CommonComponents.ResultsHandler;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	internal class MetadataTextWriter : IMicroscopeMetadata
	{
		public IMicroscopeSettingsProvider SettingsProvider { get; set; }

		/// <summary>
		/// Passes empty lists, so a 3D-stack log gets a position count of 0 and no per-position
		/// rows.
		/// </summary>
		public string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex)
		{
			return StoreMetadata(imageFileName, additionalFileNameText, fileIndex, new System.Collections.Generic.List<double>(), new System.Collections.Generic.List<int>());
		}

		public string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex, System.Collections.Generic.List<double> piezoPositions, System.Collections.Generic.List<int> frameCounts)
		{
			// Both files are attempted even when the first fails, so a failure in one still leaves
			// the other written.
			string analysisMessage = CreateAnalysisMetaDataFile(imageFileName, additionalFileNameText, piezoPositions, frameCounts);
			string metaMessage = CreateMetaDataFileText(imageFileName, additionalFileNameText, fileIndex);
			// An empty string means success; when both fail the messages are joined with one
			// space, as "msgA msgB".
			if (string.IsNullOrEmpty(analysisMessage))
			{
				return metaMessage;
			}
			if (!string.IsNullOrEmpty(metaMessage))
			{
				return analysisMessage + " " + metaMessage;
			}
			return analysisMessage;
		}

		/// <summary>
		/// Catches every exception type, so the result may hold the entries added before the
		/// failure, with errorMessage set.
		/// </summary>
		public string GetMetadata(int fileIndex, out string errorMessage)
		{
			errorMessage = string.Empty;
			var builder = new StringBuilder();
			try
			{
				var target = new StringTarget(builder);
				MakeMetaDataFileText(target, fileIndex);
			}
			catch(Exception ex)
			{
				errorMessage = ex.Message;
			}
			return builder.ToString();
		}

		private string CreateAnalysisMetaDataFile(string resultsFileName, string additionalFileNameText, IReadOnlyList<double> piezoPositions, IReadOnlyList<int> frameCounts)
		{
			// The log file uses the "log" extension; the key=value file uses "txt" with the same
			// base name.
			string metadataFileName = ImageFileManager.MakeMetadataFileName(resultsFileName, "log", additionalFileNameText);
			string errorMessage = string.Empty;
			TextWriter writer = null;
			try
			{
				// The writer is also closed in the finally block, so the file is released even
				// when an exception is caught.
				writer = new StreamWriter(metadataFileName);
				double angle, diameter, gap;
				// The out parameters are in the order diameter, angle, gap, unlike the local
				// declaration order.
				SettingsProvider.GetGeometrySettings(out diameter, out angle, out gap);
				AddMetadata(angle / 3600.0, 0, 1, writer);
				AddShearRateMetadata(writer);
				// Half the diameter times 1000, so a diameter of 0.04 gives 20.000 in the first
				// column.
				AddMetadata(diameter * 1000 / 2, 0, 0, writer);
				AddMetadata(SettingsProvider.FrameRate, 0, 0, writer);
				double objectiveCalibrationValue = SettingsProvider.ObjectiveCalibrationValue;
				// The calibration value is repeated in the first two columns of this row.
				AddMetadata(objectiveCalibrationValue, objectiveCalibrationValue, 0, writer);
				// Only 3D stacks add rows: a header row with the position count and step size,
				// then one row per position.
				if (MicroscopeVideoRecordingType.ThreeDStack == SettingsProvider.RecordingType)
				{
					double focusFactor = SettingsProvider.ThreeDStackStepSize;
					AddMetadata(piezoPositions.Count, focusFactor, 0, writer);
					for (int i = 0; i < piezoPositions.Count; i++)
					{
						// Each row holds the index, the position and a frame count. When
						// frameCounts is shorter, StoredFrameCount fills in, so with 3 positions
						// and 2 counts the third row uses StoredFrameCount.
						AddMetadata(i, piezoPositions[i], (i < frameCounts.Count) ? frameCounts[i] : SettingsProvider.StoredFrameCount, writer);
					}
				}
				writer.Close();
			}
			catch (UnauthorizedAccessException exUnauthorized)
			{
				errorMessage = exUnauthorized.Message;
			}
			catch (IOException exIO)
			{
				errorMessage = exIO.Message;
			}
			catch (System.ArgumentException exArg)
			{
				errorMessage = exArg.Message;
			}
			finally
			{
				if (writer != null)
				{
					writer.Dispose();
				}
			}
			// Stays empty on success.
			return errorMessage;
		}

		private void AddShearRateMetadata(TextWriter writer)
		{
			AddMetadata(SettingsProvider.CounterRotateShearRate, SettingsProvider.DhrShearRate, 0, writer);
		}

		/// <summary>
		/// Invariant culture keeps '.' as the decimal separator in any locale, and F3 rounds to
		/// three places, so 1.5 becomes "1.500".
		/// </summary>
		private static void AddMetadata(double value1, double value2, double value3, TextWriter writer)
		{
			string metadataText = string.Format(CultureInfo.InvariantCulture, "{0:F3}\t{1:F3}\t{2:F3}", value1, value2, value3);
			writer.WriteLine(metadataText);
		}

		private string CreateMetaDataFileText(string resultsFileName, string additionalFileNameText, int fileIndex)
		{
			string metadataFileName = ImageFileManager.MakeMetadataFileName(resultsFileName, "txt", additionalFileNameText);
			string errorMessage = string.Empty;
			TextWriter writer = null;
			try
			{
				// false overwrites any existing file, and Encoding.Unicode writes UTF-16 text.
				writer = new StreamWriter(metadataFileName, false, Encoding.Unicode);
				var target = new TextWriterTarget(writer);
				MakeMetaDataFileText(target, fileIndex);
				writer.Close();
			}
			catch (UnauthorizedAccessException exUnauthorized)
			{
				errorMessage = exUnauthorized.Message;
			}
			catch (IOException exIO)
			{
				errorMessage = exIO.Message;
			}
			catch (System.ArgumentException exArg)
			{
				errorMessage = exArg.Message;
			}
			finally
			{
				if (writer != null)
				{
					writer.Dispose();
				}
			}
			return errorMessage;
		}

		/// <summary>
		/// Entries go in a fixed order: optics, illumination, geometry, timing, recording mode,
		/// then entries that depend on the mode. A mode outside the three cases adds nothing after
		/// RecordingMode.
		/// </summary>
		private void MakeMetaDataFileText(MetadataTarget target, int fileIndex)
		{
			WriteOpticsMetadata(target);
			target.AddMetadata("LightSourceIntensity", SettingsProvider.Illumination, ARScalarIds.ArMicroscopeIllumination);
			AddGeometryMetadata(target);
			target.AddMetadata("FrameRate", SettingsProvider.FrameRate, ARScalarIds.ArProcedureMicroscopeFrameRate);
			target.AddMetadata("ExposureTime", SettingsProvider.ExposureTime, ARScalarIds.ArProcedureMicroscopeExposureTime);
			target.AddMetadata("DelayTime", SettingsProvider.DelayTime, ARScalarIds.ArMicroscopeRecordingDelayTime);
			var recordingType = SettingsProvider.RecordingType;
			// The enum is written as its numeric value through the scalar formatter.
			target.AddMetadata("RecordingMode", (double)recordingType, ARScalarIds.ArMicroscopeRecordingType);
			switch (recordingType)
			{
				case MicroscopeVideoRecordingType.SingleVideo:
					target.AddMetadata("RecordingLength", SettingsProvider.RecordingLength, ARScalarIds.ArMicroscopeRecordingLength);
					break;
				case MicroscopeVideoRecordingType.TimeLapseVideo:
					target.AddMetadata("RecordingLength", SettingsProvider.RecordingLength, ARScalarIds.ArMicroscopeRecordingLength);
					target.AddMetadata("TimeLapse", SettingsProvider.TimeBetweenImages, ARScalarIds.ArMicroscopeRecordingTimeLapse);
					if(!SettingsProvider.TimeLapseRecordingVideo)
					{
						// Only time-lapse stills get an image number, and it is 1-based: fileIndex
						// 0 is written as ImageNumber=1.
						target.AddMetadata("ImageNumber", (fileIndex + 1).ToString(CultureInfo.CurrentCulture));
					}
					break;
				case MicroscopeVideoRecordingType.ThreeDStack:
					target.AddMetadata("RecordingLength", SettingsProvider.ThreeDStackStepRecordingLength, ARScalarIds.ArMicroscope3dStackStepRecordingLength);
					// Writes "TimeLapse=" with no value, so 3D-stack output still has a TimeLapse
					// key.
					target.AddMetadata("TimeLapse", string.Empty);
					target.AddMetadata("InitialStackPosition", SettingsProvider.ThreeDStackInitialLocation, ARScalarIds.ArMicroscope3dStackInitialLocation);
					target.AddMetadata("FinalStackPosition", SettingsProvider.ThreeDStackFinalLocation, ARScalarIds.ArMicroscope3dStackFinalLocation);
					target.AddMetadata("StackStepSize", SettingsProvider.ThreeDStackStepSize, ARScalarIds.ArMicroscope3dStackStepSize);
					target.AddMetadata("StackNumber", (fileIndex + 1).ToString(CultureInfo.CurrentCulture));
					break;
			}
		}

		/// <summary>
		/// Lets MakeMetaDataFileText write the same entries to a file or to a string. The double
		/// overload formats with units and the string overload writes the raw text.
		/// </summary>
		private abstract class MetadataTarget
		{
			public abstract void AddMetadata(string metadataType, double value, Guid scalarId);
			public abstract void AddMetadata(string metadataType, string value);
		}

		private class TextWriterTarget : MetadataTarget
		{
			private TextWriter Writer
			{ get; set; }

			public TextWriterTarget(TextWriter writer)
			{
				Writer = writer;
			}

			public override void AddMetadata(string metadataType, double value, Guid scalarId)
			{
				string units;
				// Units are appended straight after the value text with no separator.
				string valueText = MicroscopeVideoRecorder.FormatValueAndUnitsFromScalar(value, scalarId, out units);
				AddMetadata(metadataType, valueText + units);
			}

			public override void AddMetadata(string metadataType, string value)
			{
				string metadataText = metadataType + "=" + value;
				// WriteLine ends every entry with a newline, including the last.
				Writer.WriteLine(metadataText);
			}
		}

		private class StringTarget : MetadataTarget
		{
			private StringBuilder Builder
			{ get; set; }

			public StringTarget(StringBuilder builder)
			{
				Builder = builder;
			}

			public override void AddMetadata(string metadataType, double value, Guid scalarId)
			{
				string units;
				string valueText = MicroscopeVideoRecorder.FormatValueAndUnitsFromScalar(value, scalarId, out units);
				AddMetadata(metadataType, valueText + units);
			}

			public override void AddMetadata(string metadataType, string value)
			{
				string metadataText = metadataType + "=" + value;
				// A separator goes only between entries, so the string has no leading or trailing
				// CRLF.
				if (Builder.Length > 0)
				{
					Builder.Append("\r\n");
				}
				Builder.Append(metadataText);
			}
		}

		private void WriteOpticsMetadata(MetadataTarget target)
		{
			double objectiveCalibrationValue = SettingsProvider.ObjectiveCalibrationValue;
			target.AddMetadata("ObjectiveCalibrationValue", objectiveCalibrationValue, ARScalarIds.ArMicroscopeObjectiveCalibration);
			target.AddMetadata("ObjectivePosition", SettingsProvider.ObjectiveRadialPosition, ARScalarIds.ArMicroscopeObjectiveRadialPosition);
			target.AddMetadata("FocusCorrectionFactor", SettingsProvider.FocusCorrectionFactor, ARScalarIds.ArMicroscopeFocusCorrectionFactor);
			target.AddMetadata("InitialPiezoOffset", SettingsProvider.InitialLocationOffset, ARScalarIds.ArMicroscopeInitialLocationOffset);
			// Polarization is written as plain "Yes" or "No", not through a scalar.
			target.AddMetadata("Polarization", SettingsProvider.PolarizationOn ? "Yes" : "No");
			target.AddMetadata("Filter", (double)SettingsProvider.Filter, ARScalarIds.ArMicroscopeFilter);
		}

		private void AddGeometryMetadata(MetadataTarget target)
		{
			double diameter, angle, gap;
			var geometryType = SettingsProvider.GetGeometrySettings(out diameter, out angle, out gap);

			// Cone-and-plate adds a diameter and cone angle, parallel plate adds a diameter and
			// gap, and any other type writes only "Geometry=Other".
			if (geometryType == InstrumentGeneral.GeometryType.ConeAndPlate)
			{
				target.AddMetadata("Geometry", "Cone and plate");
				target.AddMetadata("Diameter", diameter, DiameterDimension.ScalarId);
				target.AddMetadata("ConeAngle", angle, AngleDimension.ScalarId);
			}
			else if (geometryType == InstrumentGeneral.GeometryType.ParallelPlate)
			{
				target.AddMetadata("Geometry", "Parallel plate");
				target.AddMetadata("Diameter", diameter, DiameterDimension.ScalarId);
				target.AddMetadata("Gap", gap, GapDimension.ScalarId);
			}
			else
			{
				target.AddMetadata("Geometry", "Other");
			}
		}
	}
}
