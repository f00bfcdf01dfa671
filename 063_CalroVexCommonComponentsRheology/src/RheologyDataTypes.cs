using System;
namespace CalroVex.CommonComponents.RheologyGeneral
{
	/// <summary>
	/// This class lists rheology data type unique ids
	/// </summary>
    public static class RheologyDataTypes
	{
        /// <summary>
        /// DataType - Unknown
        /// </summary>
        public static readonly Guid Unknown = Guid.Empty;
        /// <summary>
        /// DataType - OscillationShear
        /// </summary>
        public static readonly Guid OscillationShear = new Guid("{5F00C571-BDF6-42ed-AF5E-0E99F64D22C7}");
        /// <summary>
        /// DataType - OscillationLinear
        /// </summary>
        public static readonly Guid OscillationLinear = new Guid("{079EA8D4-29F6-4625-A4CA-B0FF4DD13426}");
        /// <summary>
        /// DataType - Flow
        /// </summary>
        public static readonly Guid Flow = new Guid("{FEA6DB68-EC52-4fad-9F1E-C1D940BC44F3}");
        /// <summary>
        /// DataType - Creep
        /// </summary>
        public static readonly Guid Creep = new Guid("{9CC7A837-BD6F-48ec-898C-10FB5E1963A6}");
        /// <summary>
        /// DataType - StressRelaxation
        /// </summary>
        public static readonly Guid StressRelaxation = new Guid("{53AE8109-C5A6-408c-8BC6-5ECF73869547}");
        /// <summary>
        /// DataType - StressGrowth
        /// </summary>
        public static readonly Guid StressGrowth = new Guid("{126EBA2C-C776-4ad4-8581-07D656CA69C1}");
		/// <summary>
		/// DataType - Axial
		/// </summary>
		public static readonly Guid Axial = new Guid("{B8D4A8DC-D6BF-43ba-AE51-F5ED4CB66569}");
		/// <summary>
		/// DataType - Extensional
		/// </summary>
		public static readonly Guid Extensional = new Guid("{07156AAB-970A-4dc1-AE80-ADE500E72437}");
	}
}
