/*
 * Exposes timing, frame count and an IIlluminationHelper, along with calls to create the file,
 * store the last image and complete the recording.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	internal interface ITimeLapseRecording
	{
		double RecordingLength { get; }

		double TimeBetweenImages { get; }

		IIlluminationHelper IlluminationHelper { get; }

		DateTime CaptureStartTime { get; }

		int StoredFrameCount { get; }

		void CreateRecordingFile();

		void StoreLastImage();

		void RecordingComplete();
	}
}
