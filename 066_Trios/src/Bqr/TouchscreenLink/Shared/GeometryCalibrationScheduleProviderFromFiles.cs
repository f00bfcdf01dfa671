/*
 * Keeps a geometry calibration schedule in a JSON file whose path BqrSettings derives from the
 * preferences. It reads the schedule for callers and rewrites it when a zero-gap calibration date
 * changes. Both public methods start from the same lazy reader, which deserializes the whole file
 * and throws FileNotFoundException when the file is absent. An update reads the current schedule
 * and builds a new model that differs only in its zero-gap record, then writes the whole model
 * back through a save that is retried on I/O errors. The path is resolved on every read and write.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Utils;

namespace Trios.Bqr.TouchscreenLink.Shared;

public sealed class GeometryCalibrationScheduleProviderFromFiles : IGeometryCalibrationScheduleProvider
{
	private readonly IFileProvider _fileProvider;

	private readonly IPreferences _preferences;

	private readonly IDcrLogger _dcrLogger;

	public GeometryCalibrationScheduleProviderFromFiles(IFileProvider fileProvider, IPreferences? preferences, IDcrLogger dcrLogger)
	{
		// Only the file provider is checked; preferences may be null and are handed unchanged to
		// BqrSettings for path resolution.
		_fileProvider = ObjectExtensions.ThrowIfNull(fileProvider, "fileProvider");
		_preferences = preferences;
		_dcrLogger = dcrLogger;
	}

	/// <summary>
	/// Completes synchronously: the file is read on the calling thread and the result is wrapped in
	/// an already finished ValueTask, so a missing file throws here instead of faulting the task.
	/// </summary>
	public ValueTask<GeometrySchedulerModel> GetGeometryCalibrationScheduleAsync(int timeoutMs, CancellationToken cancellationToken)
	{
		_dcrLogger.Info(() => $"Fetching geometry calibration schedule with timeout: {timeoutMs}ms");
		return new ValueTask<GeometrySchedulerModel>(GetGeometryCalibrationScheduler().FirstOrDefault());
	}

	public (bool Success, ErrorCodeDetails Error) UpdateZeroGapLastCalibrationDate(DateTime dateTime, string instrumentSerialNumber, string geometrySerialNumber)
	{
		_dcrLogger.Info(() => $"Updating ZeroGapLastCalibrationDate for instrument: {instrumentSerialNumber}, geometry: {geometrySerialNumber}, date: {dateTime}");
		GeometrySchedulerModel currentSchedule = GetGeometryCalibrationScheduler().FirstOrDefault();
		// The record maps geometry serial number to a map of instrument serial number to last
		// calibration date.
		Immutable2.IImmutableDictionary<string, Immutable2.IImmutableDictionary<string, DateTime>> zeroGapLastCalibrationRecord = currentSchedule.ZeroGapLastCalibrationRecord;
		// Copies the other four schedule parts unchanged and replaces only the inner entry,
		// starting from an empty inner map when the geometry is new. Example: with {G1:{I1:d0}},
		// setting I2 on G1 to d1 gives {G1:{I1:d0, I2:d1}}, while setting I1 on G2 adds G2:{I1:d1}
		// beside G1.
		GeometrySchedulerModel updatedSchedule = new GeometrySchedulerModel(currentSchedule.Inertia, currentSchedule.Friction, currentSchedule.RotationalMapping, currentSchedule.ZeroGap, ((Immutable2.IAssociative<string, Immutable2.IImmutableDictionary<string, DateTime>, Immutable2.IImmutableDictionary<string, Immutable2.IImmutableDictionary<string, DateTime>>>)zeroGapLastCalibrationRecord).Associate(geometrySerialNumber, ((Immutable2.IAssociative<string, DateTime, Immutable2.IImmutableDictionary<string, DateTime>>)((Immutable2.ILookupValueStronglyTyped<string, Immutable2.IImmutableDictionary<string, DateTime>>)zeroGapLastCalibrationRecord).Get(geometrySerialNumber, Immutable2.ImmutableDictionary<string, DateTime>.Empty)).Associate(instrumentSerialNumber, dateTime)));
		if (SaveGeometryCalibrationSchedulerWithRetry(updatedSchedule))
		{
			_dcrLogger.Info(() => $"Successfully updated ZeroGapLastCalibrationDate for instrument: {instrumentSerialNumber}, geometry: {geometrySerialNumber}");
			return (Success: true, Error: null);
		}
		_dcrLogger.Error(() => $"Failed to update ZeroGapLastCalibrationDate for instrument: {instrumentSerialNumber}, geometry: {geometrySerialNumber}");
		return (Success: false, ErrorCodes.FailedToUpdateZeroGapCalibrationDate);
	}

	private bool SaveGeometryCalibrationSchedulerWithRetry(GeometrySchedulerModel newGeometrySchedulerModel)
	{
		// Makes at most three attempts with no delay between them, and only IOException leads to
		// another try. Two IOExceptions followed by a success return true on attempt 3, and a
		// third IOException returns false. Any other exception returns false at once.
		int retryCount = 0;
		while (retryCount < 3)
		{
			try
			{
				SaveGeometryCalibrationScheduler(newGeometrySchedulerModel);
				_dcrLogger.Info(() => $"Successfully saved geometry calibration scheduler on attempt {retryCount + 1}");
				return true;
			}
			catch (IOException ex)
			{
				retryCount++;
				_dcrLogger.Error(() => $"Failed to save geometry calibration scheduler, attempt {retryCount}: {ex}");
				if (retryCount >= 3)
				{
					_dcrLogger.Error(() => $"Exceeded maximum retry attempts ({3}) for saving geometry calibration scheduler");
					break;
				}
			}
			catch (Exception ex)
			{
				_dcrLogger.Error(() => $"Unexpected error while saving geometry calibration scheduler: {ex}");
				return false;
			}
		}
		return false;
	}

	private void SaveGeometryCalibrationScheduler(GeometrySchedulerModel newGeometrySchedulerModel)
	{
		string geometrySchedulerFullFilePath = BqrSettings.GetGeometrySchedulerFullFilePath(_preferences);
		_dcrLogger.Info(() => $"Saving geometry calibration scheduler to file: {geometrySchedulerFullFilePath}");
		// StreamWriter with a path creates the file or truncates an existing one, so the whole
		// schedule is rewritten each time. This write goes to the file system directly rather than
		// through the injected file provider.
		using (StreamWriter textWriter = new StreamWriter(geometrySchedulerFullFilePath))
		{
			JsonSerializer jsonSerializer = new JsonSerializer();
			jsonSerializer.Converters.Add(new ImmutableDictionaryJsonConverter());
			jsonSerializer.Formatting = Formatting.Indented;
			jsonSerializer.Serialize(textWriter, newGeometrySchedulerModel);
		}
		_dcrLogger.Info(() => $"Successfully saved geometry calibration scheduler to file: {geometrySchedulerFullFilePath}");
	}

	/// <summary>
	/// An iterator: nothing runs, not even the existence check, until the callers' FirstOrDefault
	/// enumerates it. It yields at most one schedule and disposes the stream and readers when
	/// enumeration ends.
	/// </summary>
	private IEnumerable<GeometrySchedulerModel> GetGeometryCalibrationScheduler()
	{
		JsonSerializer jsonSerializer = new JsonSerializer();
		jsonSerializer.Converters.Add(new ImmutableDictionaryJsonConverter());
		string geometrySchedulerFullFilePath = BqrSettings.GetGeometrySchedulerFullFilePath(_preferences);
		if (File.Exists(geometrySchedulerFullFilePath))
		{
			using Stream stream = _fileProvider.CreateFileStream(geometrySchedulerFullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, FileOptions.SequentialScan);
			using StreamReader textReader = new StreamReader(stream);
			using JsonTextReader reader = new JsonTextReader(textReader);
			_dcrLogger.Info(() => $"Successfully fetched geometry calibration scheduler from file: {geometrySchedulerFullFilePath}");
			yield return jsonSerializer.Deserialize<GeometrySchedulerModel>(reader);
			yield break;
		}
		_dcrLogger.Error(() => $"Geometry calibration scheduler file not found: {geometrySchedulerFullFilePath}");
		// The path becomes the exception message, and the exception escapes uncaught to both
		// public callers.
		throw new FileNotFoundException(geometrySchedulerFullFilePath);
	}
}
