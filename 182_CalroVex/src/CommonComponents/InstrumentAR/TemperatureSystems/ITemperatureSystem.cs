using R4Data = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems {

    /// <summary>
    /// Provides interface for a Temperature System.
    /// </summary>
    public interface ITemperatureSystem {

        /// <summary>
        /// True if this temperatureSystem permits usage of geometryType.
        /// </summary>
        /// <param name="geometryType"> geometryType to permit. </param>
        /// <returns>
        /// True if this temperatureSystem permits usage of geometryType.
        /// </returns>
        bool IsGeometryTypeSupported(R4Data.GeometryType geometryType);

        /// <summary>
        /// True if this temperatureSystem permits usage of the geometry.
        /// </summary>
        /// <param name="geometry"> geometry. </param>
        /// <returns>
        /// True if this temperatureSystem permits usage of the geometry.
        /// </returns>
        bool IsGeometrySupported(R4Data.IGeometry geometry);

        /// <summary>
        /// Gets the temperature system enumerated constant.
        /// </summary>
        /// <value>
        /// The type of the temperature system.
        /// </value>
        TemperatureSystem TemperatureSystem { get; }
    }
}
