/*
 * Kinds of attachment as integer codes. Some names are aliases that share a value:
 * LogDataAttachment and PointData both equal Data, which is 7.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public enum AttachmentType : int
	{
		None = 0, 
		ResultsMatrix = 1,
		Image = 2,
		TextDocument = 3,
		WordDocument = 4,
		Native = 5,
		Video = 6,
		Data = 7,
		Waveform = 8,
		LogDataAttachment = Data,
		PointData = Data,
		JpegAttachment = Image,
		Png = Image,
		Matrix = 9,
		RawData = 10,
		TextFile = 11,
		IMAGE = 12,
		RampWaveform = 13,
		WAVEFORM = 14,
		Curve = 15,
		Button = 16,
	}
}
