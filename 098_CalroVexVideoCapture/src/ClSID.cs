namespace CalroVex.VideoCapture
{
using System;

/// <summary>DirectSHowLib.VMRClsId is a static class that provides ClassID for the VMR allocator and Presneter</summary>
	public class VMRClsId
	{
		/// <summary>
		/// VMR Allocator presenter CLSID.
		/// </summary>
		public static readonly Guid AllocPresenter = new Guid(0x99d54f63, 0x1a69, 0x41ae, 0xAA, 0x4D, 0xC9, 0x76, 0xEb, 0x3F, 0x7, 0x13);
		/// <summary>
		/// VMR Allocator presenter for DirectDraw independent Device CLSID.
		/// </summary>
		public static readonly Guid AllocPresenterDDXclMode = new Guid(0x4444ac9e, 0x242E, 0x471b, 0xA3, 0xC7, 0x45, 0xdc, 0xD4, 0x63, 0x52, 0xbc);
	}

/// <summary>DirectShowLib.TVEClsId is a static class that provides Class ID for the TV Encoder</summary>
	public class TVEClsId
	{
		/// <summary>
		/// Class ID for the DShow TVE DShowTVEFilter object.
		/// </summary>
		public static readonly Guid DShowTVEFilter = new Guid(0x05500280, 0xFAA5, 0x4DF9, 0x82, 0x46, 0xBF, 0xC2, 0x3A, 0xC5, 0xCE, 0xA8);
		/// <summary>
		/// Class ID for the TVE Tuner Properties (this is a COM ISpecifyPropertyPages from the TVE).
		/// </summary>
		public static readonly Guid TVEFilterTuneProperties = new Guid(0x05500281, 0xFAA5, 0x4DF9, 0x82, 0x46, 0xBF, 0xC2, 0x3A, 0xC5, 0xCE, 0xA8);
		/// <summary>
		/// Class ID for the TVE Crosspoint Properties (this is a COM ISpecifyPropertyPages from the TVE).
		/// </summary>
		public static readonly Guid TVEFilterCCProperties = new Guid(0x05500282, 0xFAA5, 0x4DF9, 0x82, 0x46, 0xBF, 0xC2, 0x3A, 0xC5, 0xCE, 0xA8);
		/// <summary>
		/// Class ID for the TVE Statistics Properties (this is a COM ISpecifyPropertyPages from the TVE).
		/// </summary>
		public static readonly Guid TVEFilterStatsProperties = new Guid(0x05500283, 0xFAA5, 0x4DF9, 0x82, 0x46, 0xBF, 0xC2, 0x3A, 0xC5, 0xCE, 0xA8);
	}

/// <summary>DirectShowLib.ENCAPIClsId is a static class that provides Class for CodecAPI and VideoEncoder initiation</summary>
	public class ENCAPIClsId
	{
		/// <summary>
		/// Class ID for the VideoEncoder object.
		/// </summary>
		public static readonly Guid IVideoEncoderProxy = new Guid(0xB43C4EEC, 0x8C32, 0x4791, 0x91, 0x02, 0x50, 0x8A, 0xDA, 0x5E, 0xE8, 0xe7);
		/// <summary>
		/// Class ID for the CodecAPI object.
		/// </summary>
		public static readonly Guid ICodecAPIProxy = new Guid(0x7FF0997A, 0x1999, 0x4286, 0xa7, 0x3c, 0x62, 0x2b, 0x88, 0x14, 0xe7, 0xeb);
		/// <summary>
		/// Class ID for the VideoEncoder Proxy object.
		/// </summary>
		public static readonly Guid IVideoEncoderCodecAPIProxy = new Guid(0xB05DABD9, 0x56E5, 0x4FDC, 0xaf, 0xa4, 0x8A, 0x47, 0xE9, 0x1F, 0x1C, 0x9C);
	}

/// <summary>DirectShowLib.PropSetID is a static class that provides property set IDs</summary>
	public class PropSetID
	{
		/// <summary>
		/// Guid has no constant form, so static readonly is used. A first field above 0x7FFFFFFF,
		/// as here, is a uint literal and picks the uint, ushort, ushort, eight-byte constructor.
		/// This value's last eight bytes equal those of the FindDirection values, so only the first
		/// three fields tell them apart.
		/// </summary>
		public static readonly Guid Pin = new Guid(0x9b00f101, 0x1567, 0x11d1, 0xB3, 0xF1, 0x00, 0xaa, 0x00, 0x37, 0x61, 0xc5);
		/// <summary>
		/// This value shares its last eight bytes with the CrossbarFilterPropertyPage run in
		/// PropertyPages. Only the leading fields separate them, so edit those with care.
		/// </summary>
		public static readonly Guid DroppedFrames = new Guid(0xc6e13344, 0x30ac, 0x11d0, 0xa1, 0x8c, 0x00, 0xa0, 0xc9, 0x11, 0x89, 0x56);
		public static readonly Guid ENCAPIPARAM_BitRate = new Guid(0x49cc4c43, 0xca83, 0x4ad4, 0xa9, 0xaf, 0xf3, 0x69, 0x6a, 0xf6, 0x66, 0xdf);
		public static readonly Guid ENCAPIPARAM_PeakBitRate = new Guid(0x703f16a9, 0x3d48, 0x44a1, 0xb0, 0x77, 0x01, 0x8D, 0xFF, 0x91, 0x5D, 0x19);
		public static readonly Guid ENCAPIPARAM_BitRateMode = new Guid(0xEE5FB25C, 0xc713, 0x40d1, 0x9D, 0x58, 0xc0, 0xD7, 0x24, 0x1E, 0x25, 0x0f);
		public static readonly Guid CODECAPI_ChangeLists = new Guid(0x62B12ACF, 0xF6B0, 0x47D9, 0x94, 0x56, 0x96, 0xF2, 0x2C, 0x4E, 0x0B, 0x9D);
		public static readonly Guid CODECAPI_VideoEncoder = new Guid(0x7112E8E1, 0x3D03, 0x47EF, 0x8E, 0x60, 0x03, 0xF1, 0xCF, 0x53, 0x73, 0x01);
		public static readonly Guid CODECAPI_AudioEncoder = new Guid(0xB9D19A3E, 0xF897, 0x429C, 0xBC, 0x46, 0x81, 0x38, 0xB7, 0x27, 0x2B, 0x2D);
		public static readonly Guid CODECAPI_SetAllDefaults = new Guid(0x6C5E6A7C, 0xACF8, 0x4F55, 0xA9, 0x99, 0x1A, 0x62, 0x81, 0x09, 0x05, 0x1B);
		public static readonly Guid CODECAPI_AllSettings = new Guid(0x6A577E92, 0x83E1, 0x4113, 0xAD, 0xC2, 0x4F, 0xCE, 0xC3, 0x2F, 0x83, 0xA1);
		public static readonly Guid CODECAPI_SupportsEvents = new Guid(0x0581AF97, 0x7693, 0x4DBD, 0x9D, 0xCA, 0x3F, 0x9E, 0xBD, 0x65, 0x85, 0xA1);
		public static readonly Guid CODECAPI_CurrentChangeList = new Guid(0x1CB14E83, 0x7D72, 0x4657, 0x83, 0xFD, 0x47, 0xA2, 0xC5, 0xB9, 0xD1, 0x3D);
	}

/// <summary>DirectShowLib.FindDirection is a static class that provides input direction parameter for IKsPropertySet's Get property</summary>
/// <remarks>for more information about IKsPropertySet get property, please see this MSDN document: http://msdn.microsoft.com/en-us/library/dd772988(VS.85).aspx </remarks>
	public class FindDirection
	{
		/// <summary>Finds an upstream pin</summary>
		public static readonly Guid UpstreamOnly = new Guid(0xac798be0, 0x98e3, 0x11d1, 0xb3, 0xf1, 0x00, 0xaa, 0x00, 0x37, 0x61, 0xc5);
		/// <summary>Finds a downstream pin</summary>
		public static readonly Guid DownstreamOnly = new Guid(0xac798be1, 0x98e3, 0x11d1, 0xb3, 0xf1, 0x00, 0xaa, 0x00, 0x37, 0x61, 0xc5);
	}

/// <summary>DirectShowLib.TimeFormat is a static class that provides formatting time parameter for IMediaSeeking's SetTimeFormat method</summary>
/// <remarks>for more information about IMediaSeeking methods, please see this MSDN document: http://msdn.microsoft.com/en-us/library/dd895113(VS.85).aspx </remarks>
	public class TimeFormat
	{
		/// <summary>Unsupported time format</summary>
		/// <see cref="TimeFormat"/>
		public static readonly Guid None = new Guid();
		/// <summary>Frame time format</summary>
		public static readonly Guid Frame = new Guid(0x7b785570, 0x8c82, 0x11cf, 0xbc, 0x0c, 0x00, 0xaa, 0x00, 0xac, 0x74, 0xf6);
		/// <summary>Stream position</summary>
		public static readonly Guid Byte = new Guid(0x7b785571, 0x8c82, 0x11cf, 0xbc, 0x0c, 0x00, 0xaa, 0x00, 0xac, 0x74, 0xf6);
		/// <summary>Sample time format</summary>
		public static readonly Guid Sample = new Guid(0x7b785572, 0x8c82, 0x11cf, 0xbc, 0x0c, 0x00, 0xaa, 0x00, 0xac, 0x74, 0xf6);
		/// <summary>Stream position</summary>
		public static readonly Guid Field = new Guid(0x7b785573, 0x8c82, 0x11cf, 0xbc, 0x0c, 0x00, 0xaa, 0x00, 0xac, 0x74, 0xf6);
		/// <summary>Media time format</summary>
		public static readonly Guid MediaTime = new Guid(0x7b785574, 0x8c82, 0x11cf, 0xbc, 0x0c, 0x00, 0xaa, 0x00, 0xac, 0x74, 0xf6);
	}
	
	/// <summary>
	/// Class IDs of property pages.
	/// </summary>
	/// <remarks>Source DXMut.h</remarks>
	public class PropertyPages
	{
		/// <summary>
		/// A Guid matches only when all sixteen bytes are equal, so one changed digit yields a
		/// different identifier. This entry, 660 and 653 to 656 differ only in their first field.
		/// </summary>
		public static readonly Guid CrossbarFilterPropertyPage           = new Guid(0x71F96461, 0x78F3, 0x11D0, 0xa1, 0x8c, 0x00,0xa0, 0xc9, 0x11, 0x89, 0x56);
        public static readonly Guid AudioInputMixer                      = new Guid(0x2ca8ca52, 0x3c3f, 0x11d2, 0xb7, 0x3d, 0x00, 0xc0, 0x4f, 0xb6, 0xbd, 0x3d);
        public static readonly Guid AudioProperties                      = new Guid(0x05589faf, 0xc356, 0x11ce, 0xbf, 0x01, 0x00, 0xaa, 0x00, 0x55, 0x59, 0x5a);
        public static readonly Guid AudioRendererAdvancedProperties      = new Guid(0x37e92a92, 0xd9aa, 0x11d2, 0xbf, 0x84, 0x8e, 0xf2, 0xb1, 0x55, 0x5a, 0xed);
        /// <summary>
        /// AviMux and AviMux1 are separate identifiers with different first fields. Both share
        /// their last six bytes.
        /// </summary>
        public static readonly Guid AviMux                               = new Guid(0xc647b5c0, 0x157c, 0x11d0, 0xbd, 0x23, 0x00, 0xa0, 0xc9, 0x11, 0xce, 0x86);
        public static readonly Guid AviMux1                               = new Guid(0x0a9ae910, 0x85c0, 0x11d0, 0xbd, 0x42, 0x00, 0xa0, 0xc9, 0x11, 0xce, 0x86);
        public static readonly Guid DVDec                                = new Guid(0x101193c0, 0x0bfe, 0x11d0, 0xaf, 0x91, 0x00, 0xaa, 0x00, 0xb6, 0x7a, 0x42);
        public static readonly Guid DVEnc                                = new Guid(0x4150f050, 0xbb6f, 0x11d0, 0xaf, 0xb9, 0x00, 0xaa, 0x00, 0xb6, 0x7a, 0x42);
        public static readonly Guid Modex                                = new Guid(0x0618aa30, 0x6bc4, 0x11cf, 0xbf, 0x36, 0x00, 0xaa, 0x00, 0x55, 0x59, 0x5a);
        public static readonly Guid Capture                              = new Guid(0x1B544C22, 0xFD0B, 0x11ce, 0x8C, 0x63, 0x00, 0xaa, 0x00, 0x44, 0xb5, 0x1f);
        public static readonly Guid WstDecoder                           = new Guid(0x04E27F80, 0x91E4, 0x11d3, 0xa1, 0x84, 0x00, 0x10, 0x5a, 0xef, 0x9f, 0x33);
        /// <summary>
        /// DVMux and DVEnc share their last eight bytes, so the first three fields alone separate
        /// them.
        /// </summary>
        public static readonly Guid DVMux                                = new Guid(0x4DB880E0, 0xC10D, 0x11d0, 0xAF, 0xB9, 0x00, 0xaa, 0x00, 0xb6, 0x7a, 0x42);

        /// <summary>
        /// The four entries below count up by one in the first field, 0x71F96464 to 0x71F96467,
        /// with all other fields identical. Each name is tied to its own value, so the first fields
        /// must not be swapped between lines.
        /// </summary>
        public static readonly Guid VideoProcAmpPropertyPage             = new Guid(0x71F96464, 0x78F3, 0x11D0, 0xA1, 0x8C, 0x00,0xA0, 0xC9, 0x11, 0x89, 0x56);
        public static readonly Guid CameraControlPropertyPage           = new Guid(0x71F96465, 0x78F3, 0x11D0, 0xA1, 0x8C, 0x00,0xA0, 0xC9, 0x11, 0x89, 0x56);
        public static readonly Guid AnalogVideoDecoderPropertyPage       = new Guid(0x71F96466, 0x78F3, 0x11D0, 0xA1, 0x8C, 0x00,0xA0, 0xC9, 0x11, 0x89, 0x56);
        public static readonly Guid VideoStreamConfigPropertyPage        = new Guid(0x71F96467, 0x78F3, 0x11D0, 0xA1, 0x8C, 0x00,0xA0, 0xC9, 0x11, 0x89, 0x56);

        /// <summary>
        /// This value and TVTunerFilterPropertyPage share no trailing bytes with any other entry in
        /// this class.
        /// </summary>
        public static readonly Guid ATSCNetworkPropertyPage              = new Guid(0xE3444D16, 0x5AC4, 0x4386, 0x88, 0xDF, 0x13, 0xFD, 0x23, 0x0E, 0x1D, 0xDA);
        public static readonly Guid TVTunerFilterPropertyPage            = new Guid(0x266EEE41, 0x6C63, 0x11CF, 0x8A, 0x03, 0x00, 0xaa, 0x00, 0x6E, 0xCB, 0x65);
        /// <summary>
        /// Its first field, 0x71F96463, belongs to the same numbered run as the crossbar page and
        /// the four entries above, with the same trailing bytes.
        /// </summary>
        public static readonly Guid TVAudioFilterPropertyPage            = new Guid(0x71F96463, 0x78F3, 0x11D0, 0xA1, 0x8C, 0x00, 0xA0, 0xC9, 0x11, 0x89, 0x56);
	}	
}
