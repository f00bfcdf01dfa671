using System;

namespace CalroVex.Thermal.Discovery.ThermalGeneral
{
    /// <summary>
    /// This attribute is only applicable to module assemblies. Assemblies tagged with this attribute 
    /// must be named CalroVex.Thermal.&lt;Name_Of_Instrument_Type&gt;.dll e.g. CalroVex.Thermal.Discovery.dll
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class SupportedInstrumentTypeName : Attribute
    {
        /// <summary>
        /// Name of the instrument
        /// </summary>
        public string InstrumentTypeName {get; private set; }

        /// <summary>
        /// Default contructor
        /// </summary>
        /// <param name="instrumentTypeName">Name of the instrument</param>
        public SupportedInstrumentTypeName(string instrumentTypeName)
        {
            // The constructor stores the name without checking it.
            InstrumentTypeName = instrumentTypeName;
        }
    }
}
