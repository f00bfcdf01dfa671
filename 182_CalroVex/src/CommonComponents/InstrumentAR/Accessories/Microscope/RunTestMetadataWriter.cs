/*
 * Stores microscope recording settings as scalars in a results zone instead of writing files, and
 * does nothing when the zone is null. StoreMetadata sets the common settings and then the ones for
 * the current recording type, all inside one Transaction.On scope. When stack positions are given,
 * each call appends that stack's positions and frame counts to array scalars, so repeated calls
 * build up data for several stacks. It always returns an empty string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	internal class RunTestMetadataWriter : IMicroscopeMetadata
	{
		/// <summary>
		/// May be null; StoreMetadata then skips every write.
		/// </summary>
		private IResultsZone Zone
		{ get; set; }

		public RunTestMetadataWriter(IResultsZone zone)
		{
			Zone = zone;
		}

		public IMicroscopeSettingsProvider SettingsProvider { get; set; }

		public string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex)
		{
			// Passes empty lists, so no stack arrays are appended.
			return StoreMetadata(imageFileName, additionalFileNameText, fileIndex, new System.Collections.Generic.List<double>(), new System.Collections.Generic.List<int>());
		}

		public string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex, System.Collections.Generic.List<double> piezoPositions, System.Collections.Generic.List<int> frameCounts)
		{
			if (Zone != null)
			{
				// All scalar writes for one call happen inside this scope, which is disposed after
				// the last write.
				using (Transaction.On(Zone))
				{
					Zone.ScalarPool[ARScalarIds.ArMicroscopeDhrSpeed].SetValue(SettingsProvider.DhrSpeed);
					Zone.ScalarPool[ARScalarIds.ArMicroscopeCounterRotateSpeed].SetValue(SettingsProvider.CounterRotateSpeed);
					Zone.ScalarPool[RheologyScalarIds.Gap].SetValue(SettingsProvider.Gap);
					Zone.ScalarPool[ARScalarIds.ArMicroscopeInitialLocationOffset].SetValue(SettingsProvider.InitialLocationOffset);
					Zone.ScalarPool[ARScalarIds.ArMicroscopeFrameCount].SetValue(SettingsProvider.StoredFrameCount);
					Zone.ScalarPool[ARScalarIds.ArMicroscopeRecordingDelayTime].SetValue(SettingsProvider.DelayTime);
					Zone.ScalarPool[ARScalarIds.ArMicroscopeRecordingLength].SetValue(SettingsProvider.RecordingLength);
					Zone.ScalarPool[ARScalarIds.ArMicroscopeRecordingType].SetValue((int)SettingsProvider.RecordingType);
					switch (SettingsProvider.RecordingType)
					{
						case MicroscopeVideoRecordingType.SingleVideo:
							break;
						case MicroscopeVideoRecordingType.TimeLapseVideo:
							Zone.ScalarPool[ARScalarIds.ArMicroscopeRecordingTimeLapse].SetValue(SettingsProvider.TimeBetweenImages);
							Zone.ScalarPool[ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo].SetValue(SettingsProvider.TimeLapseRecordingVideo);
							break;
						case MicroscopeVideoRecordingType.ThreeDStack:
							Zone.ScalarPool[ARScalarIds.ArMicroscope3dStackStepSize].SetValue(SettingsProvider.ThreeDStackStepSize);
							Zone.ScalarPool[ARScalarIds.ArMicroscope3dStackStepRecordingLength].SetValue(SettingsProvider.ThreeDStackStepRecordingLength);
							Zone.ScalarPool[ARScalarIds.ArMicroscope3dStackInitialLocation].SetValue(SettingsProvider.ThreeDStackInitialLocation);
							Zone.ScalarPool[ARScalarIds.ArMicroscope3dStackFinalLocation].SetValue(SettingsProvider.ThreeDStackFinalLocation);
							break;
					}
					// Depends only on whether positions were passed, not on RecordingType.
					if (piezoPositions.Count > 0)
					{
						Store3DStackSettings(piezoPositions, frameCounts);
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Each call adds one stack. The stack count goes from 0 (or its stored value) up by one,
		/// and the positions-per-stack array grows to match. For example, a second stack of 5
		/// positions sets the count to 2 and entry 1 to 5.
		/// </summary>
		private void Store3DStackSettings(System.Collections.Generic.List<double> piezoPositions, System.Collections.Generic.List<int> frameCounts)
		{
			int stacks = 0;
			// A missing scalar is created before use, and the count then starts from 0.
			if (!Zone.ScalarPool.ContainsScalar(ARScalarIds.ArMicroscope3dStackCount))
			{
				Zone.ScalarPool.MainBucket.Add(ARScalarIds.ArMicroscope3dStackCount);
			}
			else
			{
				stacks = Zone.ScalarPool.MainBucket[ARScalarIds.ArMicroscope3dStackCount].GetInt();
			}
			stacks++;
			Zone.ScalarPool.MainBucket[ARScalarIds.ArMicroscope3dStackCount].SetValue(stacks);
			if (!Zone.ScalarPool.ContainsScalar(ARScalarIds.ArMicroscopeStackPositionsCounts))
			{
				Zone.ScalarPool.MainBucket.Add(ARScalarIds.ArMicroscopeStackPositionsCounts);
			}
			// Count is set before the value, so index stacks - 1 exists for SetValue.
			Zone.ScalarPool.MainBucket[ARScalarIds.ArMicroscopeStackPositionsCounts].Count = stacks;
			Zone.ScalarPool.MainBucket[ARScalarIds.ArMicroscopeStackPositionsCounts].SetValue(stacks - 1, piezoPositions.Count);
			AppendArrayValuesToScalar(piezoPositions, ARScalarIds.ArMicroscopePiezoPositions);
			AppendArrayValuesToScalar(frameCounts, ARScalarIds.ArMicroscopeFrameCounts);
		}

		/// <summary>
		/// Appends after the values already stored: with 4 existing values and 3 new ones, Count
		/// becomes 7 and indices 4 to 6 are written.
		/// </summary>
		private void AppendArrayValuesToScalar(System.Collections.Generic.IReadOnlyList<double> values, Guid id)
		{
			int startIndex = 0;
			if (!Zone.ScalarPool.ContainsScalar(id))
			{
				Zone.ScalarPool.MainBucket.Add(id);
			}
			else
			{
				startIndex = Zone.ScalarPool.MainBucket[id].Count;
			}
			Zone.ScalarPool[id].Count = values.Count + startIndex;
			for (int i = 0; i < values.Count; i++)
			{
				Zone.ScalarPool[id].SetValue(i + startIndex, values[i]);
			}
		}

		/// <summary>
		/// Same append as the double overload, for integer frame counts.
		/// </summary>
		private void AppendArrayValuesToScalar(System.Collections.Generic.IReadOnlyList<int> values, Guid id)
		{
			int startIndex = 0;
			if (!Zone.ScalarPool.ContainsScalar(id))
			{
				Zone.ScalarPool.MainBucket.Add(id);
			}
			else
			{
				startIndex = Zone.ScalarPool.MainBucket[id].Count;
			}
			Zone.ScalarPool[id].Count = values.Count + startIndex;
			for (int i = 0; i < values.Count; i++)
			{
				Zone.ScalarPool[id].SetValue(i + startIndex, values[i]);
			}
		}
	}
}
